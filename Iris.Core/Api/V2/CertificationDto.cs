/*
 * Flattens a Certification model into a serializable DTO with its description and one link DTO per
 * link entry.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{ 
    [DataContract(Name = "Certification", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class CertificationDto : ModelOrgEntityDto
    {
        #region Properties
        
        [DataMember(Order = 4)]
        public string Description { get; set; }

        [DataMember(Order = 5)]
        public List<LinkDto> Links { get; set; }

        #endregion

        #region Constructors

        public CertificationDto() : base() { }

        /// <summary>
        /// The base constructor receives the model before the null check, so it sees null as well;
        /// with a null model, Description and Links stay unset.
        /// </summary>
        public CertificationDto(Certification model) : base(model)
        {
            if (model == null) return;

            Description = model.Description;

            // Whenever a model is given, Links is an empty list rather than null, even if the
            // model has no links.
            Links = new List<LinkDto>();
            if (model.Links != null)
                Links.AddRange(model.Links.Select(m => new LinkDto(m.Link)));
        }

        #endregion
    }
}
