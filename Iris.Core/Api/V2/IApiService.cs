/*
 * Declares the version 2 service contract, where resource calls become generic asset calls, along
 * with the DataContract DTO for one resource and its text entries. A ResourceDto is filled from an
 * Iris.Core.Model.Resource in three steps. It first hands the model to the AssetDto base
 * constructor. It then copies scalar fields. Last, it wraps each related object or collection
 * entry in its own DTO. The read-only *Name properties flatten nested DTOs into display strings.
 * They carry no DataMember, so DataContract serialization leaves them out.
 */
namespace Iris.Core.Api.V2
{
    public interface IApiService : Iris.Core.Api.IApiService, System.IDisposable
    {
        Iris.Core.Api.V2.InstanceDto GetInstance(string ip);
        System.Collections.Generic.IEnumerable<Iris.Core.Api.V2.OrgDto> GetOrgs(string ip);
        /// <summary>
        /// None of TAsset, THeader or TSet appears among the arguments, so the compiler cannot
        /// infer them and every call must spell out all three type arguments. The constraints keep
        /// TSet a header set of exactly THeader.
        /// </summary>
        TSet GetAssetHeaders<TAsset, THeader, TSet>(string ip, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where THeader : Iris.Core.Api.V2.AssetHeaderDto where TSet : Iris.Core.Api.V2.AssetHeaderSetDto<THeader>;
        TSet GetAssetHeaders<TAsset, THeader, TSet>(string ip, int orgId, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where THeader : Iris.Core.Api.V2.AssetHeaderDto where TSet : Iris.Core.Api.V2.AssetHeaderSetDto<THeader>;
        TSet SearchAssetHeaders<TAsset, THeader, TSet>(string ip, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where THeader : Iris.Core.Api.V2.AssetHeaderDto where TSet : Iris.Core.Api.V2.AssetHeaderSetDto<THeader>;
        TSet SearchAssetHeaders<TAsset, THeader, TSet>(string ip, int orgId, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where THeader : Iris.Core.Api.V2.AssetHeaderDto where TSet : Iris.Core.Api.V2.AssetHeaderSetDto<THeader>;
        /// <summary>
        /// As with the string overloads, a bare null literal for query is ambiguous between string
        /// and AssetQuery.
        /// </summary>
        TSet SearchAssetHeaders<TAsset, THeader, TSet>(string ip, Iris.Core.Model.AssetQuery query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where THeader : Iris.Core.Api.V2.AssetHeaderDto where TSet : Iris.Core.Api.V2.AssetHeaderSetDto<THeader>;
        /// <summary>
        /// Full-asset calls mirror the header calls, with TSet bound to AssetSetDto of the chosen
        /// TAssetDto.
        /// </summary>
        TSet GetAssets<TAsset, TAssetDto, TSet>(string ip, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where TAssetDto : Iris.Core.Api.V2.AssetDto where TSet : Iris.Core.Api.V2.AssetSetDto<TAssetDto>;
        TSet GetAssets<TAsset, TAssetDto, TSet>(string ip, int orgId, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where TAssetDto : Iris.Core.Api.V2.AssetDto where TSet : Iris.Core.Api.V2.AssetSetDto<TAssetDto>;
        TSet SearchAssets<TAsset, TAssetDto, TSet>(string ip, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where TAssetDto : Iris.Core.Api.V2.AssetDto where TSet : Iris.Core.Api.V2.AssetSetDto<TAssetDto>;
        TSet SearchAssets<TAsset, TAssetDto, TSet>(string ip, int orgId, string query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where TAssetDto : Iris.Core.Api.V2.AssetDto where TSet : Iris.Core.Api.V2.AssetSetDto<TAssetDto>;
        TSet SearchAssets<TAsset, TAssetDto, TSet>(string ip, Iris.Core.Model.AssetQuery query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset) where TAsset : Iris.Core.Model.Asset where TAssetDto : Iris.Core.Api.V2.AssetDto where TSet : Iris.Core.Api.V2.AssetSetDto<TAssetDto>;
        TAssetDto GetAsset<TAsset, TAssetDto>(string ip, int id) where TAsset : Iris.Core.Model.Asset where TAssetDto : Iris.Core.Api.V2.AssetDto;
        /// <summary>
        /// A definition is addressed by both the owning asset's id and the definition id.
        /// </summary>
        TDefDto GetAssetDefinition<TAsset, TDef, TDefDto>(string ip, int assetId, int definitionId) where TAsset : Iris.Core.Model.Asset where TDef : Belrelin.Core.Model.Definition where TDefDto : Belrelin.Core.Api.V2.DefinitionDto;
    }
    /// <summary>
    /// The contract name is "Resource" in the V2 namespace whatever the CLR class is called. The
    /// Description text is separate from it.
    /// </summary>
    [System.ComponentModel.DescriptionAttribute("External Resource")]
    [System.Runtime.Serialization.DataContractAttribute(Name="Resource", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class ResourceDto : Iris.Core.Api.V2.AssetDto
    {
        /// <summary>
        /// DataContract serialization writes base-class members first and then these in ascending
        /// Order. Changing an Order value changes element order on the wire.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=9)]
        public string Alias { get; set; }
        /// <summary>
        /// DefinitionName carries the same display name, so display code shows the flattened string
        /// while the nested object is what gets serialized.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=10)]
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Resource Typing Definition")]
        public Iris.Core.Api.V2.ResourceDefinitionDto Definition { get; set; }
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Resource Typing Definition")]
        public string DefinitionName
        {
            // Returns an empty string when no definition is attached. If the definition exists,
            // its Name is returned as is, which may itself be null.
            get
            {
                if ((this.Definition == null))
                {
                    return string.Empty;
                }
                return this.Definition.Name;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=11)]
        public string Type { get; set; }
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Type")]
        public string TypeName
        {
            // Echoes Type only so it can carry a Display attribute without being a data member.
            // Unlike the other *Name properties it has no empty-string fallback and can return
            // null.
            get
            {
                return this.Type;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=12)]
        public Iris.Core.Api.V2.OwnerDto Owner { get; set; }
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Owner")]
        public string OwnerName
        {
            // Same empty-string fallback as DefinitionName, here for a missing owner.
            get
            {
                if ((this.Owner == null))
                {
                    return string.Empty;
                }
                return this.Owner.Name;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=13)]
        public Iris.Core.Api.V2.ManufacturerDto Manufacturer { get; set; }
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Manufacturer")]
        public string ManufacturerName
        {
            // Empty string when no manufacturer is set.
            get
            {
                if ((this.Manufacturer == null))
                {
                    return string.Empty;
                }
                return this.Manufacturer.Name;
            }
        }
        /// <summary>
        /// The property is named Model but is typed ManufacturerModelDto. In the constructor,
        /// model.Model therefore means the resource's manufacturer model.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=14)]
        public Iris.Core.Api.V2.ManufacturerModelDto Model { get; set; }
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Model")]
        public string ModelName
        {
            // Empty string when no manufacturer model is set.
            get
            {
                if ((this.Model == null))
                {
                    return string.Empty;
                }
                return this.Model.Name;
            }
        }
        [System.Runtime.Serialization.DataMemberAttribute(Order=15)]
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Serial Number")]
        public string SerialNumber { get; set; }
        /// <summary>
        /// The model constructor always sets these lists, empty if needed. The parameterless
        /// constructor leaves them null unless deserialization or a caller assigns them.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Order=16)]
        public System.Collections.Generic.List<Iris.Core.Api.V2.ResourceCertificationDto> Certifications { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order=17)]
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Point of Contacts")]
        public System.Collections.Generic.List<Iris.Core.Api.V2.ResourceContactDto> Contacts { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order=18)]
        public System.Collections.Generic.List<Iris.Core.Api.V2.ResourceContactGroupDto> ContactGroups { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order=19)]
        public System.Collections.Generic.List<Iris.Core.Api.V2.ResourceContractDto> Contracts { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order=20)]
        public System.Collections.Generic.List<Iris.Core.Api.V2.ResourceTextDto> Text { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order=21)]
        [System.ComponentModel.DataAnnotations.DisplayAttribute(Name="Custom Attributes")]
        public System.Collections.Generic.List<Iris.Core.Api.V2.CustomAttributeValueDto> CustomAttributeValues { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order=22)]
        public System.Collections.Generic.List<Iris.Core.Api.V2.LinkDto> Links { get; set; }
        /// <summary>
        /// Leaves every reference-typed property null.
        /// </summary>
        public ResourceDto()
        {
        }
        /// <summary>
        /// The base constructor runs before the null check, so AssetDto also receives a null model.
        /// On null, this constructor returns with every property declared here unset, the
        /// collections included.
        /// </summary>
        public ResourceDto(Iris.Core.Model.Resource model) : 
                base(model)
        {
            if ((model == null))
            {
                return;
            }
            this.Alias = model.Alias;
            // A nested DTO is created only when the related model object exists. Otherwise
            // Definition, Owner, Manufacturer and Model stay null, and their *Name properties
            // return empty strings.
            if ((model.Definition != null))
            {
                // The resource's own Id is passed together with its definition.
                this.Definition = new Iris.Core.Api.V2.ResourceDefinitionDto(model.Id, model.Definition);
            }
            this.Type = model.TypeName;
            if ((model.Owner != null))
            {
                this.Owner = new Iris.Core.Api.V2.OwnerDto(model.Owner);
            }
            if ((model.Manufacturer != null))
            {
                this.Manufacturer = new Iris.Core.Api.V2.ManufacturerDto(model.Manufacturer);
            }
            if ((model.Model != null))
            {
                this.Model = new Iris.Core.Api.V2.ManufacturerModelDto(model.Model);
            }
            this.SerialNumber = model.SerialNumber;
            // Each list is created before its null check, so a null model collection yields an
            // empty list rather than null. For example, a resource with no certifications ends
            // with Certifications.Count == 0.
            this.Certifications = new System.Collections.Generic.List<Iris.Core.Api.V2.ResourceCertificationDto>();
            if ((model.Certifications != null))
            {
                // Select is lazy, but AddRange enumerates it at once. Every DTO is built here, and
                // later changes to the model collection do not reach this list.
                this.Certifications.AddRange(System.Linq.Enumerable.Select(model.Certifications, m => new Iris.Core.Api.V2.ResourceCertificationDto(m)));
            }
            this.Contacts = new System.Collections.Generic.List<Iris.Core.Api.V2.ResourceContactDto>();
            if ((model.Contacts != null))
            {
                this.Contacts.AddRange(System.Linq.Enumerable.Select(model.Contacts, m => new Iris.Core.Api.V2.ResourceContactDto(m)));
            }
            this.ContactGroups = new System.Collections.Generic.List<Iris.Core.Api.V2.ResourceContactGroupDto>();
            if ((model.ContactGroups != null))
            {
                this.ContactGroups.AddRange(System.Linq.Enumerable.Select(model.ContactGroups, m => new Iris.Core.Api.V2.ResourceContactGroupDto(m)));
            }
            this.Contracts = new System.Collections.Generic.List<Iris.Core.Api.V2.ResourceContractDto>();
            if ((model.Contracts != null))
            {
                this.Contracts.AddRange(System.Linq.Enumerable.Select(model.Contracts, m => new Iris.Core.Api.V2.ResourceContractDto(m)));
            }
            this.Text = new System.Collections.Generic.List<Iris.Core.Api.V2.ResourceTextDto>();
            if ((model.Text != null))
            {
                this.Text.AddRange(System.Linq.Enumerable.Select(model.Text, m => new Iris.Core.Api.V2.ResourceTextDto(m)));
            }
            this.CustomAttributeValues = new System.Collections.Generic.List<Iris.Core.Api.V2.CustomAttributeValueDto>();
            if ((model.CustomAttributeValues != null))
            {
                // Custom attribute values, and links below, are unwrapped through
                // m.CustomAttributeValue and m.Link before wrapping. The model entries are
                // wrappers around the value the DTO is built from.
                this.CustomAttributeValues.AddRange(System.Linq.Enumerable.Select(model.CustomAttributeValues, m => new Iris.Core.Api.V2.CustomAttributeValueDto(m.CustomAttributeValue)));
            }
            this.Links = new System.Collections.Generic.List<Iris.Core.Api.V2.LinkDto>();
            if ((model.Links != null))
            {
                this.Links.AddRange(System.Linq.Enumerable.Select(model.Links, m => new Iris.Core.Api.V2.LinkDto(m.Link)));
            }
        }
    }
    /// <summary>
    /// The contract name "Text" is the same as this class's Text property name, so the two meet in
    /// serialized output.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name="Text", Namespace="http://www.ptaccenter.org/Iris.Core.Api.V2")]
    public class ResourceTextDto : Iris.Core.Api.V2.ModelBaseDto
    {
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public string Type { get; set; }
        [System.Runtime.Serialization.DataMemberAttribute(Order=1)]
        public string Text { get; set; }
        public ResourceTextDto()
        {
        }
        /// <summary>
        /// Calls the parameterless base constructor, so ModelBaseDto gets nothing from the model.
        /// On a null model, Type and Text stay null.
        /// </summary>
        public ResourceTextDto(Iris.Core.Model.ResourceText model) : 
                base()
        {
            if ((model == null))
            {
                return;
            }
            // The model's TypeName string becomes Type.
            this.Type = model.TypeName;
            this.Text = model.Text;
        }
    }
    public static class Namespaces
    {
        /// <summary>
        /// Same class name as the version 1 Namespaces and told apart only by C# namespace. The
        /// value equals the literal written into the DataContract attributes in this file.
        /// </summary>
        public const string Api = "http://www.ptaccenter.org/Iris.Core.Api.V2";
    }
    /// <summary>
    /// Pairs an asset id with a definition id, the same two ids GetAssetDefinition takes.
    /// </summary>
    public interface IAssetDefinitionDto
    {
        int AssetId { get; set; }
        int DefinitionId { get; set; }
    }
}
