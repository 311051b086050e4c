/*
 * Defines the person record stored in the Personnel table. It is an Asset whose home and present
 * locations are relabelled as duty station and deployed location, with a required contact, an
 * optional supervisor contact and several child collections. Mutual aid readiness builds on the
 * Asset checks and adds contact details plus at least one position; the deficiency list reports
 * those extra gaps by label. The two Copy methods pair up: the first creates an empty Person and
 * fills it through the second, which copies ids and, when deep, rebuilds each child collection.
 */
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Iris.Core.Model
{
    [Table("Personnel")]
    [DataContract]
    public class Person : Asset, IFiles<PersonFile>, ILinks<PersonLink>
    {
        #region asset

        /// <summary>
        /// Overridden to attach the 100-character limit and the tooltip for this type.
        /// </summary>
        [ViewOptions(Tooltip = "Enter Person Name")]
        [StringLength(100)]
        public override string Name { get; set; }

        /// <summary>
        /// Required foreign key to the person's contact record; Copy transfers only this id, not
        /// the Contact object.
        /// </summary>
        [Required]
        [Display(Name = "Contact Information")]
        [DataMember]
        public int ContactId { get; set; }

        [ForeignKey("ContactId")]
        public virtual Contact Contact { get; set; }

        /// <summary>
        /// Not stored; yields an empty string rather than null when Contact has not been loaded or
        /// set.
        /// </summary>
        [NotMapped]
        public string ContactName
        {
            get { return Contact == null ? string.Empty : Contact.Name; }
        }

        /// <summary>
        /// Nullable, so a person may have no supervisor; the supervisor is a Contact, not another
        /// Person.
        /// </summary>
        [Display(Name = "Supervisor")]
        [DataMember]
        public int? SupervisorId { get; set; }

        [ForeignKey("SupervisorId")]
        public virtual Contact Supervisor { get; set; }

        [NotMapped]
        public string SupervisorName
        {
            get { return Supervisor == null ? string.Empty : Supervisor.Name; }
        }

        /// <summary>
        /// Label text for the Asset home location on this type; the overrides that follow re-attach
        /// Duty Station display names and tooltips.
        /// </summary>
        public override string HomeLocationLabel => "Duty Station";

        [ViewOptions(Tooltip = "Select a Duty Station or Create a new one.")]
        [Display(Name = "Duty Station")]
        public override int? HomeLocationId { get; set; }

        [Display(Name = "Duty Station")]
        public override Location HomeLocation { get; set; }

        /// <summary>
        /// The getter returns the base value unchanged; the override exists only to carry the Duty
        /// Station display name.
        /// </summary>
        [Display(Name = "Duty Station")]
        public override string HomeLocationName
        {
            get { return base.HomeLocationName; }
        }

        /// <summary>
        /// Label text for the Asset present location, shown as Deployed Location.
        /// </summary>
        public override string PresentLocationLabel => "Deployed Location";

        [ViewOptions(Tooltip = "Select if Deployed Location is same as Duty Station.")]
        [Display(Name = "Same as Duty Station")]
        public override bool PresentLocationSameAsHome { get; set; }

        [ViewOptions(Tooltip = "Select a Deployed Location or Create a new one.")]
        [Display(Name = "Deployed Location")]
        public override int? PresentLocationId { get; set; }

        [Display(Name = "Deployed Location")]
        public override Location PresentLocation { get; set; }

        [Display(Name = "Deployed Location")]
        public override string PresentLocationName
        {
            get { return base.PresentLocationName; }
        }

        #endregion

        /// <summary>
        /// Excluded from JSON; Copy rebuilds this list and the others below when deep is true, and
        /// mutual aid readiness needs at least one entry here.
        /// </summary>
        [JsonIgnore]
        public virtual IList<PersonPosition> Positions { get; set; }

        [JsonIgnore]
        public virtual IList<PersonTraining> Training { get; set; }

        [JsonIgnore]
        public virtual IList<PersonContract> Contracts { get; set; }

        [JsonIgnore]
        public virtual IList<PersonText> Text { get; set; }

        [Display(Name = "Custom Attributes")]
        [JsonIgnore]
        public virtual IList<PersonCustomAttributeValue> CustomAttributeValues { get; set; }

        [JsonIgnore]
        public virtual IList<PersonFile> Files { get; set; }
        /// <summary>
        /// Explicit IFiles view of the same list; the setter casts to List&lt;PersonFile&gt;, so
        /// assigning any other ICollection type throws InvalidCastException, while null passes
        /// through.
        /// </summary>
        [JsonIgnore]
        ICollection<PersonFile> IFiles<PersonFile>.Files { get => Files; set => Files = (List<PersonFile>)value; }

        [JsonIgnore]
        public virtual IList<PersonLink> Links { get; set; }
        /// <summary>
        /// Same pattern as Files, for the ILinks view of Links.
        /// </summary>
        [JsonIgnore]
        ICollection<PersonLink> ILinks<PersonLink>.Links { get => Links; set => Links = (List<PersonLink>)value; }

        /// <summary>
        /// The base result is computed first and then narrowed: a person is ready only if the base
        /// check passed, a contact exists with non-empty name, title, affiliation and email, the
        /// contact has at least one phone, and Positions has at least one entry. Example: base
        /// ready and all contact fields set, but Positions empty, gives false.
        /// </summary>
        public override void CalculateMutualAidReadiness()
        {
            base.CalculateMutualAidReadiness();

            IsMutualAidReady = IsMutualAidReady
                && Contact != null
                && !string.IsNullOrEmpty(Contact.Name)
                && !string.IsNullOrEmpty(Contact.Title)
                && !string.IsNullOrEmpty(Contact.Affiliation)
                && !string.IsNullOrEmpty(Contact.Email)
                && Contact.Phones != null && Contact.Phones.Any()
                && Positions != null && Positions.Any();
        }

        /// <summary>
        /// Starts from the base list and appends one label per missing contact field, phone or
        /// position; a null Contact adds Title, Agency Affliliation, Email and Phone. No label is
        /// added for the contact name.
        /// </summary>
        public override IEnumerable<string> GetMutualAidDeficiencies()
        {
            var readiness = base.GetMutualAidDeficiencies().ToList();
            if (string.IsNullOrEmpty(Contact?.Title))
            {
                readiness.Add("Title");
            }
            if (string.IsNullOrEmpty(Contact?.Affiliation))
            {
                readiness.Add("Agency Affliliation");
            }
            if (string.IsNullOrEmpty(Contact?.Email))
            {
                readiness.Add("Email");
            }
            // Contact?.Phones is null when Contact is null, so the short-circuit keeps Any from
            // running on a missing contact.
            if (Contact?.Phones == null || !Contact.Phones.Any())
            {
                readiness.Add("Phone");
            }
            if (Positions == null || !Positions.Any())
            {
                readiness.Add("Position");
            }
            return readiness;
        }

        /// <summary>
        /// Creates a blank Person and fills it from this instance through the overload below,
        /// returning it as a ModelEntity.
        /// </summary>
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var model = new Person();
            model.Copy(this, deep, keepIds);
            return model;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // The type check runs before any copying, so a null or wrong-type source leaves this
            // instance untouched.
            if (sourceModel == null || !(sourceModel is Person))
            {
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(Person).Name);
            }
            var model = (Person)sourceModel;

            // Asset fields are copied first; only the two contact ids follow, so the Contact and
            // Supervisor objects are not carried over.
            base.Copy(model, deep, keepIds);

            ContactId = model.ContactId;
            SupervisorId = model.SupervisorId;

            // With deep false, no child list is touched. With deep true, a list is replaced only
            // when the source list has at least one item; a null or empty source list leaves this
            // instance's list as it was.
            if (deep)
            {
                ///database relations
                if (model.Positions != null && model.Positions.Count > 0)
                {
                    // With keepIds false, ParentId becomes 0, while JoinId, TypeId and FileId are
                    // kept, so the copy still points to the same definition, type and file.
                    Positions = new List<PersonPosition>(model.Positions.Count);
                    foreach (var jModel in model.Positions)
                    {
                        Positions.Add(new PersonPosition
                        {
                            ParentId = keepIds ? jModel.ParentId : 0,
                            JoinId = jModel.JoinId,
                            TypeId = jModel.TypeId,
                            FileId = jModel.FileId,
                        });
                    }
                }
                if (model.Training != null && model.Training.Count > 0)
                {
                    Training = new List<PersonTraining>(model.Training.Count);
                    foreach (var jModel in model.Training)
                    {
                        // Training alone is copied through the child's own Copy, passing deep and
                        // keepIds along, so its fields follow the PersonTraining rules.
                        Training.Add((PersonTraining)jModel.Copy(deep, keepIds));
                    }
                }

                if (model.Contracts != null && model.Contracts.Count > 0)
                {
                    Contracts = new List<PersonContract>(model.Contracts.Count);
                    foreach (var jModel in model.Contracts)
                    {
                        // Contract copies keep the day cost along with the join id.
                        Contracts.Add(new PersonContract
                        {
                            ParentId = keepIds ? jModel.ParentId : 0,
                            JoinId = jModel.JoinId,
                            CostPerDay = jModel.CostPerDay
                        });
                    }
                }

                if (model.Text != null && model.Text.Count > 0)
                {
                    Text = new List<PersonText>(model.Text.Count);
                    foreach (var cModel in model.Text)
                    {
                        // Text entries carry no join id; only the type and text are copied.
                        Text.Add(new PersonText
                        {
                            ParentId = keepIds ? cModel.ParentId: 0,
                            Type = cModel.Type,
                            Text = cModel.Text,
                        });
                    }
                }

                if (model.CustomAttributeValues != null && model.CustomAttributeValues.Count > 0)
                {
                    CustomAttributeValues = new List<PersonCustomAttributeValue>(model.CustomAttributeValues.Count);
                    foreach (var jModel in model.CustomAttributeValues)
                    {
                        // Only ParentId and JoinId are set on each new attribute value.
                        CustomAttributeValues.Add(new PersonCustomAttributeValue
                        {
                            ParentId = keepIds ? jModel.ParentId : 0,
                            JoinId = jModel.JoinId,
                        });
                    }
                }

                if (model.Files != null && model.Files.Count > 0)
                {
                    Files = new List<PersonFile>(model.Files.Count);
                    foreach (var jModel in model.Files)
                    {
                        // Files and Links copy only the parent and join ids.
                        Files.Add(new PersonFile
                        {
                            ParentId = keepIds ? jModel.ParentId : 0,
                            JoinId = jModel.JoinId
                        });
                    }
                }

                if (model.Links != null && model.Links.Count > 0)
                {
                    Links = new List<PersonLink>(model.Links.Count);
                    foreach (var jModel in model.Links)
                    {
                        Links.Add(new PersonLink
                        {
                            ParentId = keepIds ? jModel.ParentId : 0,
                            JoinId = jModel.JoinId
                        });
                    }
                }

            }
        }


    }
}
