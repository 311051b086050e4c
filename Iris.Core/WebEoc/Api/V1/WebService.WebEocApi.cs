/*
 * Turns core model objects into XML fragments whose root element is "data". Each constructor
 * passes its args up a chain: ModelBaseDto records the external id, ModelEntityDto the instance
 * and name, ModelOrgEntityDto the org name, and the concrete class its own fields. The concrete
 * classes expose prefixed properties marked for serialization, which read and write the plain
 * inherited properties, so the XML element names carry the type prefix. Callers build a DTO and
 * then call Serialize with a DataContractSerializer for that DTO type. Serialize strips namespace
 * declarations and null elements, and the join variant also renames one element.
 */
using Iris.Core.Model;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace Iris.Core.WebEoc.Api.V1
{
    /// <summary>
    /// The inherited properties have no DataMember attribute, so only these prefixed wrappers are
    /// written. Order fixes the element sequence: deleted flag, instance id, instance name, org,
    /// name, then the type's own fields.
    /// </summary>
    [DataContract(Name = "data")]
    public class CertificationDto : ModelOrgEntityDto
    {
        [DataMember(Order = 0)]
        public Boolean Certification_IsDeleted { get { return this.IsDeleted; } set { this.IsDeleted = value; } }

        [DataMember(Order = 1)]
        public String Certification_InstanceId { get { return this.InstanceId; } set { this.InstanceId = value; } }

        [DataMember(Order = 2)]
        public String Certification_InstanceName { get { return this.InstanceName; } set { this.InstanceName = value; } }

        [DataMember(Order = 3)]
        public String Certification_Org { get { return this.Org; } set { this.Org = value; } }

        [DataMember(Order = 4)]
        public String Certification_Name { get { return this.Name; } set { this.Name = value; } }

        [DataMember(Order = 5)]
        public String Certification_Description { get; set; }

        public CertificationDto() { }
        public CertificationDto(ModelDtoArgs args) : base(args) 
        {
            // If the model is not a Certification, the base constructors still fill the shared
            // fields and the description stays null, so Serialize drops it.
            if (args != null && args.Model != null && args.Model is Iris.Core.Model.Certification)
            {
                var m = (Iris.Core.Model.Certification) args.Model;

                this.Certification_Description = m.Description;
            }
        }
    }

    /// <summary>
    /// A contact's phone list is flattened into five fixed phone elements, one for each phone type
    /// that is read.
    /// </summary>
    [DataContract(Name = "data")]
    public class ContactDto : ModelOrgEntityDto
    {
        [DataMember(Order = 0)]
        public Boolean Contact_IsDeleted { get { return this.IsDeleted; } set { this.IsDeleted = value; } }

        [DataMember(Order = 1)]
        public String Contact_InstanceId { get { return this.InstanceId; } set { this.InstanceId = value; } }

        [DataMember(Order = 2)]
        public String Contact_InstanceName { get { return this.InstanceName; } set { this.InstanceName = value; } }

        [DataMember(Order = 3)]
        public String Contact_Org { get { return this.Org; } set { this.Org = value; } }

        [DataMember(Order = 4)]
        public String Contact_Name { get { return this.Name; } set { this.Name = value; } }

        [DataMember(Order = 5)]
        public String Contact_Title { get; set; }

        [DataMember(Order = 6)]
        public String Contact_Affiliation { get; set; }

        [DataMember(Order = 7)]
        public String Contact_Email { get; set; }

        [DataMember(Order = 8)]
        public String Contact_Notes { get; set; }

        [DataMember(Order = 9)]
        public String Contact_AfterHoursPhone { get; set; }

        [DataMember(Order = 10)]
        public String Contact_CellPhone { get; set; }

        [DataMember(Order = 11)]
        public String Contact_DayTimePhone { get; set; }

        [DataMember(Order = 12)]
        public String Contact_Fax { get; set; }

        [DataMember(Order = 13)]
        public String Contact_OtherPhone { get; set; }


        public ContactDto() { }
        public ContactDto(ModelDtoArgs args) : base(args) 
        {
            if (args != null && args.Model != null && args.Model is Iris.Core.Model.Contact)
            {
                var m = (Iris.Core.Model.Contact)args.Model;

                this.Contact_Title = m.Title;
                this.Contact_Affiliation = m.Affiliation;
                this.Contact_Email = m.Email;
                this.Contact_Notes = m.Notes;

                // Each TypeId is cast to PhoneTypeValue and used as a dictionary key, so two
                // phones of the same type make ToDictionary throw. A null Phones list yields an
                // empty map, which leaves every phone field null.
                var phones = m.Phones != null ?
                    m.Phones.ToDictionary(k => (Iris.Core.Model.PhoneTypeValue)k.TypeId, v => v.Phone) :
                    new Dictionary<Iris.Core.Model.PhoneTypeValue, String>();

                // A missing phone type gives null, and Serialize then removes that element. For
                // example, a contact with only a Cell entry produces just a Contact_CellPhone
                // element.
                this.Contact_AfterHoursPhone = phones.ContainsKey(Iris.Core.Model.PhoneTypeValue.AfterHours) ? phones[Iris.Core.Model.PhoneTypeValue.AfterHours] : null;
                this.Contact_CellPhone = phones.ContainsKey(Iris.Core.Model.PhoneTypeValue.Cell) ? phones[Iris.Core.Model.PhoneTypeValue.Cell] : null;
                this.Contact_DayTimePhone = phones.ContainsKey(Iris.Core.Model.PhoneTypeValue.DayTime) ? phones[Iris.Core.Model.PhoneTypeValue.DayTime] : null;
                this.Contact_Fax = phones.ContainsKey(Iris.Core.Model.PhoneTypeValue.Fax) ? phones[Iris.Core.Model.PhoneTypeValue.Fax] : null;
                this.Contact_OtherPhone = phones.ContainsKey(Iris.Core.Model.PhoneTypeValue.Other) ? phones[Iris.Core.Model.PhoneTypeValue.Other] : null;
            }
        }
    }

    /// <summary>
    /// Only the description is added beyond the shared entity fields.
    /// </summary>
    [DataContract(Name = "data")]
    public class ContactGroupDto : ModelOrgEntityDto
    {
        [DataMember(Order = 0)]
        public Boolean ContactGroup_IsDeleted { get { return this.IsDeleted; } set { this.IsDeleted = value; } }

        [DataMember(Order = 1)]
        public String ContactGroup_InstanceId { get { return this.InstanceId; } set { this.InstanceId = value; } }

        [DataMember(Order = 2)]
        public String ContactGroup_InstanceName { get { return this.InstanceName; } set { this.InstanceName = value; } }

        [DataMember(Order = 3)]
        public String ContactGroup_Org { get { return this.Org; } set { this.Org = value; } }

        [DataMember(Order = 4)]
        public String ContactGroup_Name { get { return this.Name; } set { this.Name = value; } }

        [DataMember(Order = 5)]
        public String ContactGroup_Description { get; set; }

        public ContactGroupDto() { }
        public ContactGroupDto(ModelDtoArgs args) : base(args) 
        {
            if (args != null && args.Model != null && args.Model is Iris.Core.Model.ContactGroup)
            {
                var m = (Iris.Core.Model.ContactGroup)args.Model;

                this.ContactGroup_Description = m.Description;
            }
        }
    }

    /// <summary>
    /// Same shape as the group DTO: shared entity fields plus a description.
    /// </summary>
    [DataContract(Name = "data")]
    public class ContractDto : ModelOrgEntityDto
    {
        [DataMember(Order = 0)]
        public Boolean Contract_IsDeleted { get { return this.IsDeleted; } set { this.IsDeleted = value; } }

        [DataMember(Order = 1)]
        public String Contract_InstanceId { get { return this.InstanceId; } set { this.InstanceId = value; } }

        [DataMember(Order = 2)]
        public String Contract_InstanceName { get { return this.InstanceName; } set { this.InstanceName = value; } }

        [DataMember(Order = 3)]
        public String Contract_Org { get { return this.Org; } set { this.Org = value; } }

        [DataMember(Order = 4)]
        public String Contract_Name { get { return this.Name; } set { this.Name = value; } }

        [DataMember(Order = 5)]
        public String Contract_Description { get; set; }

        public ContractDto() { }
        public ContractDto(ModelDtoArgs args) : base(args) 
        {
            if (args != null && args.Model != null && args.Model is Iris.Core.Model.Contract)
            {
                var m = (Iris.Core.Model.Contract)args.Model;

                this.Contract_Description = m.Description;
            }
        }
    }

    /// <summary>
    /// Carries one attribute value. The attribute's name is stored in the inherited Name, and the
    /// value itself goes in its own element.
    /// </summary>
    [DataContract(Name = "data")]
    public class CustomAttributeValueDto : ModelOrgEntityDto
    {
        [DataMember(Order = 0)]
        public Boolean CustomAttributeValue_IsDeleted { get { return this.IsDeleted; } set { this.IsDeleted = value; } }

        [DataMember(Order = 1)]
        public String CustomAttributeValue_InstanceId { get { return this.InstanceId; } set { this.InstanceId = value; } }

        [DataMember(Order = 2)]
        public String CustomAttributeValue_InstanceName { get { return this.InstanceName; } set { this.InstanceName = value; } }

        [DataMember(Order = 3)]
        public String CustomAttributeValue_Org { get { return this.Org; } set { this.Org = value; } }

        /// <summary>
        /// Serializes the inherited Name, which the constructor fills with the attribute name, not
        /// the model's name.
        /// </summary>
        [DataMember(Order = 4)]
        public String CustomAttributeValue_Attribute { get { return this.Name; } set { this.Name = value; } }

        [DataMember(Order = 5)]
        public String CustomAttributeValue_Value { get; set; }


        public CustomAttributeValueDto() { }
        public CustomAttributeValueDto(ModelDtoArgs args) : base(args) 
        {
            if (args != null && args.Model != null && args.Model is Iris.Core.Model.CustomAttributeValue)
            {
                var m = (Iris.Core.Model.CustomAttributeValue)args.Model;

                // Replaces any org set by the base constructor with the parent's org name, or null
                // when there is no parent.
                this.Org = m.Parent != null ? m.Parent.OrgName : null;
                this.Name = m.CustomAttributeName;
                // The model's Name holds the attribute's value here, so it goes to the value
                // element.
                this.CustomAttributeValue_Value = m.Name;
            }
        }
    }

    /// <summary>
    /// A child DTO that also writes a join id whose element name is chosen per instance at
    /// serialization time.
    /// </summary>
    [DataContract]
    public abstract class ModelChildJoinDto : ModelChildDto
    {
        /// <summary>
        /// Attribute arguments must be compile-time constants, so the join element is first written
        /// under this fixed name and renamed afterwards.
        /// </summary>
        private const String _joinFieldNamePlaceholder = "JoinDataId";

        public String JoinExternalFieldName { get; set; }

        [DataMember(Name = _joinFieldNamePlaceholder, Order = 0)]
        public Int32? JoinExternalId { get; set; }


        public ModelChildJoinDto() { }
        public ModelChildJoinDto(ModelChildJoinDtoArgs args) : base(args) 
        {
            if (args != null)
            {
                this.JoinExternalId = args.JoinExternalId;
                this.JoinExternalFieldName = args.JoinExternalFieldName;
            }
        }


        public override String Serialize(DataContractSerializer serializer)
        {
            // The pattern matches both the opening and closing tags, and $1 keeps the slash. With
            // JoinExternalFieldName "ResourceId", <JoinDataId>5</JoinDataId> becomes
            // <ResourceId>5</ResourceId>. A null join id has already been removed as a nil element
            // by the base Serialize.
            return Regex.Replace(base.Serialize(serializer), "<(/?)" + _joinFieldNamePlaceholder + ">", "<$1" + this.JoinExternalFieldName + ">");
        }
    }

    /// <summary>
    /// Adds a parent id for child records. Neither the parent id nor the parent type name is
    /// serialized, so both are for the caller's use.
    /// </summary>
    [DataContract]
    public abstract class ModelChildDto : ModelBaseDto
    {
        public String ParentExternalTypeName
        {
            get
            {
                // The parent type is looked up from this object's runtime type, not from any
                // stored field.
                return WebEocTypeInfo.GetInfo(this.GetType()).ParentType.ToString();
            }
        }

        
        public Int32? ParentExternalId { get; set; }


        public ModelChildDto() { }
        public ModelChildDto(ModelChildDtoArgs args) : base(args) 
        {
            if (args != null)
            {
                this.ParentExternalId = args.ParentExternalId;
            }
        }
    }

    /// <summary>
    /// Root of the hierarchy, which holds the external id and does the XML text conversion.
    /// </summary>
    [DataContract]
    public abstract class ModelBaseDto : System.Runtime.Serialization.IExtensibleDataObject
    {
        /// <summary>
        /// Matches both default and prefixed xmlns declarations with a leading space, such as `
        /// xmlns:i="..."`, so the output has no namespaces.
        /// </summary>
        private const String _namespace = " xmlns(:([^=]+))?=\"[^\"]+\"";
        /// <summary>
        /// DataContractSerializer writes a null member as a self-closing element with i:nil="true".
        /// Removing those elements means null fields are left out, not sent empty.
        /// </summary>
        private const String _nilElement = "<([^ >]+) i:nil=\"true\"/>";

        /// <summary>
        /// Holds elements with no matching member when an instance is deserialized, so that they
        /// survive a round trip.
        /// </summary>
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData { get; set; }

        public virtual String ExternalTypeName
        {
            get 
            { 
                return WebEocTypeInfo.GetType(this.GetType()).ToString(); 
            }
        }
        
        /// <summary>
        /// Not marked for serialization, so it never appears in the XML.
        /// </summary>
        public Int32? ExternalId { get; set; }


        public ModelBaseDto() { }
        public ModelBaseDto(ModelDtoArgs args) 
        {
            if (args != null) 
            {
                this.ExternalId = args.ExternalId;
            }
        }

        public virtual String Serialize(DataContractSerializer serializer)
        {
            String rc;

            using (var stream = new System.IO.MemoryStream())
            {
                serializer.WriteObject(stream, this);
                // WriteObject leaves the stream at its end, so without rewinding the reader would
                // return an empty string.
                stream.Seek(0, System.IO.SeekOrigin.Begin);

                using (var reader = new System.IO.StreamReader(stream))
                {
                    rc = reader.ReadToEnd();
                }
            }

            // Namespaces are stripped first, so the nil pattern is then matched against elements
            // that no longer carry xmlns attributes.
            rc = Regex.Replace(rc, _namespace, String.Empty);
            rc = Regex.Replace(rc, _nilElement, String.Empty);

            return rc;
        }
    }

    [DataContract]
    public abstract class ModelEntityDto : ModelBaseDto 
    {
        public Boolean IsDeleted { get; set; }

        public String InstanceId { get; set; }

        public String InstanceName { get; set; }

        public String Name { get; set; }


        public ModelEntityDto() { }
        /// <summary>
        /// With null args only IsDeleted is set. A missing instance leaves both instance fields
        /// null, and the name is set only when the model implements IModelEntity.
        /// </summary>
        public ModelEntityDto(ModelDtoArgs args) : base(args) 
        {
            this.IsDeleted = false;

            if (args != null) 
            {
                if (args.Instance != null)
                {
                    this.InstanceId = args.Instance.InstanceId;
                    this.InstanceName = args.Instance.Name;
                }

                if (args.Model != null && args.Model is IModelEntity)
                {
                    var e = (IModelEntity)args.Model;

                    this.Name = e.Name;
                }
            }
        }
    }

    /// <summary>
    /// Adds the org name, which is filled only when the model implements IModelOrg. Subclasses may
    /// overwrite it afterwards.
    /// </summary>
    [DataContract]
    public abstract class ModelOrgEntityDto : ModelEntityDto 
    {
        public String Org { get; set; }


        public ModelOrgEntityDto() { }
        public ModelOrgEntityDto(ModelDtoArgs args) : base(args) 
        {
            if (args != null && args.Model != null && args.Model is IModelOrg) 
            {
                var m = (IModelOrg)args.Model;

                this.Org = m.OrgName;
            }
        }
    }

    /// <summary>
    /// Orders start at 1 because the inherited join element uses Order 0, and base-class members
    /// are written before derived ones, so the join id comes first.
    /// </summary>
    [DataContract(Name = "data")]
    public class ResourceCertificationDto : ModelChildJoinDto
    {
        [DataMember(Order = 1)]
        public String ResourceCertification_Number { get; set; }

        [DataMember(Order = 2)]
        public DateTime? ResourceCertification_Expires { get; set; }


        public ResourceCertificationDto() { }
        public ResourceCertificationDto(ModelChildJoinDtoArgs args) : base(args) 
        {
            // If the model is not a ResourceCertification, only the join and external ids are set,
            // so the output holds at most the join element.
            if (args != null && args.Model != null && args.Model is Iris.Core.Model.ResourceCertification)
            {
                var m = (Iris.Core.Model.ResourceCertification)args.Model;

                this.ResourceCertification_Number = m.Number;
                // A null expiry date is dropped by Serialize along with any other null member.
                this.ResourceCertification_Expires = m.Expires;
            }
        }
    }
}
