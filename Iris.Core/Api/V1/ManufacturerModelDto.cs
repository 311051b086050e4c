/*
 * Publishes a manufacturer's model with its description and optional physical dimensions, adding
 * them to the inherited Id and Name. It derives from ModelEntityDto rather than the
 * organization-scoped base, so it carries no OrgId or OrgName. The model constructor relies on the
 * base to copy Id and Name, then copies the measurements unchanged.
 */
namespace Iris.Core.Api.V1
{
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Iris.Core.Model;

    [DataContract(Name = "ManufacturerModel", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V1")]
    public class ManufacturerModelDto : ModelEntityDto
    {
        [DataMember(Order = 2)]
        public string Description { get; set; }

        /// <summary>
        /// The dimensions stay nullable so an unknown size travels as null instead of 0; units
        /// appear only in the display labels, feet for lengths and pounds for weight.
        /// </summary>
        [DataMember(Order = 3)]
        [Display(Name = "Length (ft)")]
        public decimal? Length { get; set; }

        [DataMember(Order = 4)]
        [Display(Name = "Width (ft)")]
        public decimal? Width { get; set; }

        [DataMember(Order = 5)]
        [Display(Name = "Height (ft)")]
        public decimal? Height { get; set; }

        [DataMember(Order = 6)]
        [Display(Name = "Weight (lbs)")]
        public decimal? Weight { get; set; }

        /// <summary>
        /// Constructes a <see cref="ManufacturerModelDto"/> object
        /// </summary>
        public ManufacturerModelDto()
        {

        }

        /// <summary>
        /// Constructes a <see cref="ManufacturerModel"/> object
        /// </summary>
        public ManufacturerModelDto(ManufacturerModel model) : base(model)
        {
            // A null model leaves every dimension null.
            if (model == null) return;

            this.Description = model.Description;
            this.Length = model.Length;
            this.Width = model.Width;
            this.Height = model.Height;
            this.Weight = model.Weight;
        }
    }
}
