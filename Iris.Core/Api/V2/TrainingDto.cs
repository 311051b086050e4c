/*
 * Maps a Training model to a serializable DTO with its type, type name, description and link list.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Iris.Core.Model;

namespace Iris.Core.Api.V2
{ 
    [DataContract(Name = "Training", Namespace = "http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class TrainingDto : ModelOrgEntityDto
    {
        #region Properties

        /// <summary>
        /// Unlike ContactPhoneDto, Type and TypeName are both serialized here, as separate members.
        /// </summary>
        [DataMember(Order = 4)]
        public string Type { get; set; }

        [DataMember(Order = 5)]
        public string TypeName { get; set; }

        [DataMember(Order = 6)]
        public string Description { get; set; }

        [DataMember(Order = 7)]
        public List<LinkDto> Links { get; set; }

        #endregion

        #region Constructors

        public TrainingDto() : base() { }

        public TrainingDto(Training model) : base(model)
        {
            if (model == null) return;

            // Type is the string form of model.Type, while TypeName is copied as given.
            Type = model.Type.ToString();
            TypeName = model.TypeName;
            Description = model.Description;

            // For a non-null model, missing links become an empty list; a null model leaves Links
            // null.
            Links = new List<LinkDto>();
            if (model.Links != null)
                Links.AddRange(model.Links.Select(m => new LinkDto(m.Link)));
        }

        #endregion
    }
}
