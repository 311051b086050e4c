using System;
#if !CLIENT
#endif
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Newtonsoft.Json;

namespace Iris.Core.Model
{
    #region PersonFile
    /// <summary>
    /// iris.person_file is an M2M join of iris.person and belrelin.file.
    /// iris.person_file joins iris.person with belrelin.file - joins attributes with
    /// iris.person are employed by belrelin.file
    /// NOTE: Part of the enterprise solution, iris.person is an analytic layer over
    ///       iris business entities.  Analytic tables and relationships are layered over
    ///       entities already created by processor processes - there are no primary or foreign
    ///       keys CONSTRAINED in entity tables, but there are relationships IMPLIED.
    /// </summary>
    [DataContract]
    [Description("Person File")]
    public class PersonFile : ModelChildJoin<Person, Miroro.Common.Core.Model.File>
    {
        /// <summary>
        /// iris.person.id
        /// PK_iris.person_file_1
        /// </summary>
        [Column("PersonId", Order = 1)]
        public override Int32 ParentId { get; set; }
        /// <summary>
        /// belrelin.file.id
        /// PK_iris.person_file_2
        /// </summary>
        [Column("FileId", Order = 2)]
        public override Int32 JoinId { get; set; }
        /// <summary>
        /// iris.person.id
        /// PK_iris.person_file_1
        /// </summary>
        [NotMapped]
        [Display(Name = @"Person")]
        [DataMember]
        public Int32 PersonId { get { return ((ModelChild<Person>)this).ParentId; } set { ((ModelChild<Person>)this).ParentId = value; } }
        /// <summary>
        /// iris.person_file.ParentId to iris.person object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Person Person { get { return Parent; } set { Parent = value; } }
        /// <summary>
        /// iris.person_file.ParentId to iris.person.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Person")]
        public String PersonName { get { return Parent == null ? String.Empty : Parent.Name; } }
        /// <summary>
        /// belrelin.file.id
        /// PK_iris.person_file_2
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = @"File")]
        [DataMember]
        public Int32 FileId { get { return JoinId; } set { JoinId = value; } }
        /// <summary>
        /// iris.person_file.JoinId to belrelin.file object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Miroro.Common.Core.Model.File File { get { return Join; } set { Join = value; } }
        /// <summary>
        /// iris.person_file.JoinId to belrelin.file.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "File")]
        public String FileName { get { return Join == null ? String.Empty : ((ModelEntity)Join).Name; } }
    }
    #endregion
    #region PersonLink
    /// <summary>
    /// iris.person_link is an M2M join of iris.person and belrelin.link.
    /// iris.person_link joins iris.person with belrelin.link - joins attributes with
    /// iris.person are employed by belrelin.link
    /// NOTE: Part of the enterprise solution, iris.person is an analytic layer over
    ///       iris business entities.  Analytic tables and relationships are layered over
    ///       entities already created by processor processes - there are no primary or foreign
    ///       keys CONSTRAINED in entity tables, but there are relationships IMPLIED.
    /// </summary>
    [DataContract]
    [Description("Person Link")]
    public class PersonLink : ModelChildJoin<Person, Miroro.Common.Core.Model.Link>
    {
        /// <summary>
        /// iris.person.id
        /// PK_iris.person_link_1
        /// </summary>
        [Column("PersonId", Order = 1)]
        public override Int32 ParentId { get; set; }
        /// <summary>
        /// belrelin.link.id
        /// PK_iris.person_link_2
        /// </summary>
        [Column("LinkId", Order = 2)]
        public override Int32 JoinId { get; set; }
        /// <summary>
        /// iris.person.id
        /// PK_iris.person_link_1
        /// </summary>
        [NotMapped]
        [Display(Name = @"Person")]
        [DataMember]
        public Int32 PersonId { get { return ((ModelChild<Person>)this).ParentId; } set { ((ModelChild<Person>)this).ParentId = value; } }
        /// <summary>
        /// iris.person_link.ParentId to iris.person object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Person Person { get { return Parent; } set { Parent = value; } }
        /// <summary>
        /// iris.person_link.ParentId to iris.person.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Person")]
        public String PersonName { get { return Parent == null ? String.Empty : Parent.Name; } }
        /// <summary>
        /// belrelin.link.id
        /// PK_iris.person_link_2
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = @"Link")]
        [DataMember]
        public Int32 LinkId { get { return JoinId; } set { JoinId = value; } }
        /// <summary>
        /// iris.person_link.JoinId to belrelin.link object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Miroro.Common.Core.Model.Link Link { get { return Join; } set { Join = value; } }
        /// <summary>
        /// iris.person_link.JoinId to belrelin.link.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Link")]
        public String LinkName { get { return Join == null ? String.Empty : ((ModelEntity)Join).Name; } }
    }
    #endregion
    #region PersonCustomAttributeValue
    /// <summary>
    /// iris.person_custom_attribute_value is a tuple used in a many-to-many relationship.
    /// iris.person_custom_attribute_value joins iris.person and iris.custom_attribute_value -
    /// the table iris.person_custom_attribute_value maintains the many-to-many 
    /// relationship values.
    /// </summary>
    [DataContract]
    [Description("Person Custom Attribute Value")]
    public class PersonCustomAttributeValue : ModelChildJoin<Person, CustomAttributeValue>
    {
        /// <summary>
        /// iris.person.Id
        /// PK_iris.person_custom_attribute_value_1
        /// </summary>
        [Column("PersonId", Order = 1)]
        public override Int32 ParentId { get; set; }
        /// <summary>
        /// iris.custom_attribute_value.Id
        /// PK_iris.person_custom_attribute_value_2
        /// </summary>
        [Column("CustomAttributeValueId", Order = 2)]
        public override Int32 JoinId { get; set; }
        /// <summary>
        /// iris.person.id
        /// PK_iris.person_custom_attribute_value_1
        /// </summary>
        [NotMapped]
        [Display(Name = @"Person")]
        [DataMember]
        public Int32 PersonId { get { return ((ModelChild<Person>)this).ParentId; } set { ((ModelChild<Person>)this).ParentId = value; } }
        /// <summary>
        /// iris.person_custom_attribute_value.ParentId to iris.person object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Person Person { get { return Parent; } set { Parent = value; } }
        /// <summary>
        /// iris.person_custom_attribute_value.ParentId to iris.person.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Person")]
        public String PersonName { get { return Parent == null ? String.Empty : Parent.Name; } }
        /// <summary>
        /// iris.custom_attribute.id
        /// </summary>
        [NotMapped]
        [ViewOptions(Tooltip = "Select an Attribute from the dropdown list.")]
        [Display(Name = @"Attribute")]
        public Int32 CustomAttributeId { get { return Join == null ? 0 : ((ModelChild<CustomAttribute>)Join).ParentId; } }
        /// <summary>
        /// iris.person_custom_attribute_value.JoinId to iris.custom_attribute object return.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public CustomAttribute CustomAttribute { get { return Join == null ? null : ((ModelChild<CustomAttribute>)Join).Parent; } }
        /// <summary>
        /// iris.person_custom_attribute_value.JoinId to iris.custom_attribute.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Attribute")]
        public String CustomAttributeName { get { return Join == null ? String.Empty : Join.CustomAttributeName; } }
        /// <summary>
        /// iris.custom_attribute_value.id
        /// PK_iris.person_custom_attribute_value_2
        /// </summary>
        [NotMapped]
        [Required]
        [ViewOptions(Tooltip = "Select a Custom Attribute Value from the dropdown list.")]
        [Display(Name = @"Value")]
        [DataMember]
        public Int32 CustomAttributeValueId { get { return JoinId; } set { JoinId = value; } }
        /// <summary>
        /// iris.person_custom_attribute_value.JoinId to iris.custom_attribute_value object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public CustomAttributeValue CustomAttributeValue { get { return Join; } set { Join = value; } }
        /// <summary>
        /// iris.person_custom_attribute_value.JoinId to iris.custom_attribute_value.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Value")]
        public String CustomAttributeValueName { get { return Join == null ? String.Empty : Join.Name; } }
    }
    #endregion
    #region PersonContract
    /// <summary>
    /// iris.person_contract is an M2M join of iris.person and iris.contract.
    /// iris.person_contract joins iris.person with iris.contract - joins attributes with
    /// iris.person are employed by iris.contract
    /// NOTE: Part of the enterprise solution, iris.person is an analytic layer over
    ///       iris business entities.  Analytic tables and relationships are layered over
    ///       entities already created by processor processes - there are no primary or foreign
    ///       keys CONSTRAINED in entity tables, but there are relationships IMPLIED.
    /// </summary>
    [DataContract]
    [Description("Person Contract")]
    public class PersonContract : ModelChildJoin<Person, Contract>
    {
        /// <summary>
        /// iris.person.id
        /// PK_iris.person_contract_1
        /// </summary>
        [Column("PersonId", Order = 1)]
        public override Int32 ParentId { get; set; }
        /// <summary>
        /// iris.contract.id
        /// PK_iris.person_contract_2
        /// </summary>
        [Column("ContractId", Order = 2)]
        public override Int32 JoinId { get; set; }
        /// <summary>
        /// iris.person.id
        /// PK_iris.person_contract_1
        /// </summary>
        [NotMapped]
        [Display(Name = @"Person")]
        [DataMember]
        public Int32 PersonId { get { return ((ModelChild<Person>)this).ParentId; } set { ((ModelChild<Person>)this).ParentId = value; } }
        /// <summary>
        /// iris.person_contract.ParentId to iris.person object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Person Person { get { return Parent; } set { Parent = value; } }
        /// <summary>
        /// iris.person_contract.ParentId to iris.person.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Person")]
        public String PersonName { get { return Parent == null ? String.Empty : Parent.Name; } }
        /// <summary>
        /// iris.contract.id
        /// PK_iris.person_contract_2
        /// </summary>
        [NotMapped]
        [Required]
        [Display(Name = @"Contract")]
        [ViewOptions(Tooltip = "Select a Contract from the dropdown list.")]
        [DataMember]
        public Int32 ContractId { get { return JoinId; } set { JoinId = value; } }
        /// <summary>
        /// iris.person_contract.JoinId to iris.contract object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Contract Contract { get { return Join; } set { Join = value; } }
        /// <summary>
        /// iris.person_contract.JoinId to iris.contract.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Contract")]
        public String ContractName { get { return Join == null ? String.Empty : Join.Name; } }
        /// <summary>
        /// Monetary value the person contract costs per day (if applicable).
        /// Example values:
        ///  - 123.45
        ///  - null
        /// </summary>
        [Display(Name = "Cost Per Day")]
        [ViewOptions(Tooltip = "Enter number only, such as 400.25")]
        [DataType(DataType.Currency)]
        [DisplayFormat(DataFormatString = "{0:n2}", ApplyFormatInEditMode = true)]
        [DataMember]
        public decimal? CostPerDay { get; set; }
    }
    #endregion

    #region PersonText
    /// <summary>
    /// User-input text for a person.
    /// </summary>
    [DataContract]
    [Description("Person Text")]
    public class PersonText : ModelChild<Person>
    {
        /// <summary>
        /// iris.person.id
        /// </summary>
        [Key]
        [Column("PersonId", Order = 1)]
        public override Int32 ParentId { get; set; }
        /// <summary>
        /// iris.person.id
        /// </summary>
        [NotMapped]
        [Display(Name = @"Person")]
        [DataMember]
        public Int32 PersonId { get { return this.ParentId; } set { this.ParentId = value; } }
        /// <summary>
        /// iris.person.ParentId to iris.person object return.
        /// NOTE: Reflexive Property.
        /// </summary>
        [NotMapped]
        [JsonIgnore]
        public Person Person { get { return Parent; } set { Parent = value; } }
        /// <summary>
        /// iris.person.ParentId to iris.person.Name.
        /// NOTE: Reflexive Property - Get Only.
        /// </summary>
        [NotMapped]
        [Display(Name = "Person")]
        public String PersonName { get { return this.Parent == null ? String.Empty : this.Parent.Name; } }
        /// <summary>
        /// iris.person_text_type.id
        /// </summary>
        [Key]
        [Column(Order = 2)]
        [DataMember]
        public PersonTextType Type { get; set; }
        /// <summary>
        /// iris.person_text_type.name
        /// </summary>
        [NotMapped]
        [Display(Name = @"Type")]
        public String TypeName { get { return TypeExtensions.GetDescription(typeof(PersonTextType), this.Type.ToString()); } }
        /// <summary>
        /// Text of the person text.
        /// Example values:
        ///  - Lorem ipsum dolor sit amet, consectetur adipiscing elit. Etiam ac ex imperdiet, aliquam leo vitae, molestie metus.
        ///  - Sed quis nisl pretium, hendrerit mauris porta, porttitor mauris. Etiam aliquam lectus ac eros volutpat hendrerit.
        /// </summary>
        [Required]
        [DataType(DataType.MultilineText)]
        [StringLength(4000)]
        [DataMember]
        [ViewOptions( Tooltip = "Enter information for this Person.  Note:  4000 character maximum." )]
        public String Text { get; set; }
    }
    #endregion
}
