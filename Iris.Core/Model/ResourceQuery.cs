/*
 * Holds the search criteria for resources and turns the ones that are filled in into a single LINQ
 * predicate over Resource. Values arrive through the long constructor or the setters, whose
 * Display and ViewOptions attributes label them for a form. Copy duplicates them, GetHashCode
 * folds them in and ToString renders them, each after the AssetQuery base has handled its own
 * fields. GetExpression asks the base for its predicate, then ANDs on one clause per criterion
 * that is set, using LinqKit's And. A property added here must be added to the constructor, Copy,
 * GetHashCode, ToString and GetExpression together.
 */
using Miroro.Common.Core.Model;
using LinqKit;
using Belrelin.Core.Model;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Text;

namespace Iris.Core.Model
{
    /// <summary>
    /// Extends AssetQuery with criteria specific to resources. A criterion is not applied when it
    /// is a null or whitespace string, a null bool or date, or a Tier that is null or equal to
    /// default(Tier); every property below therefore starts out inactive.
    /// </summary>
    public class ResourceQuery : AssetQuery
    {
        /// <summary>
        /// Matched as a substring of the resource's SerialNumber.
        /// </summary>
        [Display(Name = "Serial Number")]
        [ViewOptions(Tooltip = "Enter a Serial Number you wish to search for.")]
        public string SerialNumber { get; set; }

        /// <summary>
        /// Owner criteria: each must be a substring of the Owner's Name or Description. When both
        /// are set, both clauses must hold for the same resource.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Resource Owner Name you wish to search for.")]
        public string OwnerName { get; set; }
        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter the Resource Owner Description you wish to search for.")]
        public string OwnerDescription { get; set; }

        /// <summary>
        /// Manufacturer criteria work like the owner pair, against Manufacturer.Name and
        /// Manufacturer.Description.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Manufacturer Name you wish to search for.")]
        public string ManufacturerName { get; set; }
        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Manufacturer Description you wish to search for.")]
        public string ManufacturerDescription { get; set; }

        /// <summary>
        /// Model criteria work like the owner pair, against Model.Name and Model.Description.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Model Name you wish to search for.")]
        public string ModelName { get; set; }
        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Model Description you wish to search for.")]
        public string ModelDescription { get; set; }

        /// <summary>
        /// Three-state switch. Null skips it, true keeps resources whose DefinitionId and TypeId
        /// are both set, and false keeps those missing either one.
        /// </summary>
        [Display(Name = "Typed Resource")]
        [ViewOptions(Tooltip = "Select Yes to search for a Typed Resource or No for an Untyped Resource.")]
        public bool? HasDefinition { get; set; }
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Definition Name you wish to search for.")]
        public string DefinitionName { get; set; }
        /// <summary>
        /// Matched as a substring of Definition.FemaId, so a partial value finds every definition
        /// whose ID contains it.
        /// </summary>
        [Display(Name = "ID")]
        [ViewOptions(Tooltip = "Enter a Definition ID you wish to search for.")]
        public string DefinitionFemaId { get; set; }
        /// <summary>
        /// Compared as an int? against Definition.Tier. Leaving it null or at default(Tier) applies
        /// no tier filter, so the default member cannot be searched for on its own.
        /// </summary>
        [Display(Name = "Tier")]
        [ViewOptions(Tooltip = "Enter a Definition Tier you wish to search for.")]
        public Tier? DefinitionTier { get; set; }
        /// <summary>
        /// Each ...Exact property pairs with the partial property of the same label just below it.
        /// The Exact form needs the whole name to equal the value, ignoring case; the other form
        /// needs the name to contain the value. If both are set, both clauses apply.
        /// </summary>
        [Display(Name = "Category")]
        [ViewOptions(Tooltip = "Enter a Definition Category you wish to search for.")]
        public string DefinitionCategoryNameExact { get; set; }
        [Display(Name = "Category")]
        [ViewOptions(Tooltip = "Enter a Definition Category you wish to search for")]
        public string DefinitionCategoryName { get; set; }
        /// <summary>
        /// Mission area criteria reach the area through the definition's core capabilities rather
        /// than through a direct link; GetExpression checks three paths.
        /// </summary>
        [Display(Name = "Mission Area")]
        [ViewOptions(Tooltip = "Enter a Definition Mission Area you wish to search for.")]
        public string DefinitionMissionAreaNameExact { get; set; }
        [Display(Name = "Mission Area")]
        [ViewOptions(Tooltip = "Enter a Definition Mission Area you wish to search for")]
        public string DefinitionMissionAreaName { get; set; }
        /// <summary>
        /// Core capability criteria check the definition's primary capability, its secondary
        /// capability and its list of core capabilities, and any one of them may match.
        /// </summary>
        [Display(Name = "Core Capability")]
        [ViewOptions(Tooltip = "Enter a Definition Core Capability you wish to search for.")]
        public string DefinitionCoreCapabilityNameExact { get; set; }
        [Display(Name = "Core Capability")]
        [ViewOptions(Tooltip = "Enter a Definition Core Capability you wish to search for")]
        public string DefinitionCoreCapabilityName { get; set; }
        [Display(Name = "Kind")]
        [ViewOptions(Tooltip = "Enter a Definition Kind you wish to search for.")]
        public string DefinitionKindNameExact { get; set; }
        [Display(Name = "Kind")]
        [ViewOptions(Tooltip = "Enter a Definition Kind you wish to search for")]
        public string DefinitionKindName { get; set; }
        /// <summary>
        /// Despite the Definition prefix, the type pair is matched against the resource's own
        /// Type.Name and not against a member of Definition.
        /// </summary>
        [Display(Name = "Type")]
        [ViewOptions(Tooltip = "Enter a Definition Type you wish to search for.")]
        public string DefinitionTypeNameExact { get; set; }
        [Display(Name = "Type")]
        [ViewOptions(Tooltip = "Enter a Definition Type you wish to search for")]
        public string DefinitionTypeName { get; set; }

        /// <summary>
        /// Certification criteria each need at least one linked certification to match. Each
        /// criterion is tested in its own Any, so different certifications on the same resource may
        /// satisfy different criteria.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Certification Name you wish to search for.")]
        public string CertificationName { get; set; }
        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Certification Description you wish to search for.")]
        public string CertificationDescription { get; set; }
        [Display(Name = "Number")]
        [ViewOptions(Tooltip = "Enter a Certification Number you wish to search for.")]
        public string CertificationNumber { get; set; }
        /// <summary>
        /// Inclusive lower bound on a certification's Expires value. DisplayFormat shows and edits
        /// it as month/day/year, including in edit mode.
        /// </summary>
        [Display(Name = "Expiration Date From")]
        [ViewOptions(Tooltip = "Enter beginning date for Certification Expiration you wish to search for.")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? CertificationExpiresFrom { get; set; }
        /// <summary>
        /// Inclusive upper bound on Expires. Together with the From bound, the two need not be met
        /// by the same certification; see GetExpression.
        /// </summary>
        [Display(Name = "Expiration Date To")]
        [ViewOptions(Tooltip = "Enter ending date for Certification Expiration you wish to search for.")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? CertificationExpiresTo { get; set; }

        /// <summary>
        /// Contact criteria match a contact linked directly to the resource, or any contact inside
        /// a contact group linked to it.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter the Name of the Contact you wish to search for.")]
        public string ContactName { get; set; }
        [Display(Name = "Title")]
        [ViewOptions(Tooltip = "Enter a Title of the Contact you wish to search for.")]
        public string ContactTitle { get; set; }
        [Display(Name = "Agency Affiliation")]
        [ViewOptions(Tooltip = "Enter an Agency Affiliation of the Contact you wish to search for.")]
        public string ContactAffiliation { get; set; }
        [Display(Name = "Email")]
        [ViewOptions(Tooltip = "Enter an Email address for the Contact you wish to search for.")]
        public string ContactEmail { get; set; }
        [Display(Name = "Notes")]
        [ViewOptions(Tooltip = "Enter some text from the Contact Note you wish to search for.")]
        public string ContactNotes { get; set; }

        /// <summary>
        /// Contract criteria match a substring of any linked contract's Name or Description,
        /// through the link's Join. Each criterion is tested with its own Any.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Name of the Contract you wish to search for.")]
        public string ContractName { get; set; }
        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Description of the Contract you wish to search for.")]
        public string ContractDescription { get; set; }

        /// <summary>
        /// Matched as a substring of any entry in the resource's Text collection.
        /// </summary>
        [Display(Name = "Comments/Notes")]
        [ViewOptions(Tooltip = "Enter some text from the Comments/Notes you wish to search for.")]
        public string Text { get; set; }

        /// <summary>
        /// Matched as a substring of the Name on the Join of any linked custom attribute value.
        /// </summary>
        [Display(Name = "Custom Attribute Value")]
        [ViewOptions(Tooltip = "Enter a Value of the Custom Attribute you wish to search for.")]
        public string CustomAttributeValue { get; set; }

        /// <summary>
        /// Leaves every resource criterion null, so none of them filters; Copy() builds on this
        /// before filling the values in.
        /// </summary>
        public ResourceQuery() { }

        /// <summary>
        /// Positional constructor. The first 21 arguments go unchanged to AssetQuery and the rest
        /// to the properties below. Many neighbouring arguments are strings, so passing them out of
        /// order still compiles but swaps criteria.
        /// </summary>
        public ResourceQuery(IList<int> orgIds, string name, string statusNameExact, string statusName, bool? isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion,
            string serialNumber, string ownerName, string ownerDescription, string manufacturerName, string manufacturerDescription, string modelName, string modelDescription, bool? hasDefinition, string definitionName, string definitionFemaId, Tier? definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionKindNameExact, string definitionKindName, string definitionTypeNameExact, string definitionTypeName,
            string certificationName, string certificationDescription, string certificationNumber, DateTime? certificationExpiresFrom, DateTime? certificationExpiresTo, string contactName, string contactTitle, string contactAffiliation, string contactEmail, string contactNotes, string contractName, string contractDescription, string text,
            string customAttributeValue
            ) : base(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion)
        {
            // Resource criteria are assigned only after the base constructor has set the asset
            // criteria.
            SerialNumber = serialNumber;
            OwnerName = ownerName;
            OwnerDescription = ownerDescription;
            ManufacturerName = manufacturerName;
            ManufacturerDescription = manufacturerDescription;
            ModelName = modelName;
            ModelDescription = modelDescription;
            HasDefinition = hasDefinition;
            DefinitionName = definitionName;
            DefinitionFemaId = definitionFemaId;
            DefinitionTier = definitionTier;
            DefinitionCategoryNameExact = definitionCategoryNameExact;
            DefinitionCategoryName = definitionCategoryName;
            DefinitionMissionAreaNameExact = definitionMissionAreaNameExact;
            DefinitionMissionAreaName = definitionMissionAreaName;
            DefinitionCoreCapabilityNameExact = definitionCoreCapabilityNameExact;
            DefinitionCoreCapabilityName = definitionCoreCapabilityName;
            DefinitionKindNameExact = definitionKindNameExact;
            DefinitionKindName = definitionKindName;
            DefinitionTypeNameExact = definitionTypeNameExact;
            DefinitionTypeName = definitionTypeName;
            CertificationName = certificationName;
            CertificationDescription = certificationDescription;
            CertificationNumber = certificationNumber;
            CertificationExpiresFrom = certificationExpiresFrom;
            CertificationExpiresTo = certificationExpiresTo;
            ContactName = contactName;
            ContactTitle = contactTitle;
            ContactAffiliation = contactAffiliation;
            ContactEmail = contactEmail;
            ContactNotes = contactNotes;
            ContractName = contractName;
            ContractDescription = contractDescription;
            Text = text;
            CustomAttributeValue = customAttributeValue;
        }

        /// <summary>
        /// Clones through an empty ResourceQuery filled by Copy(AssetQuery), so the clone carries
        /// both base and resource criteria even though the return type is AssetQuery.
        /// </summary>
        public override AssetQuery Copy()
        {
            var copy = new ResourceQuery();
            copy.Copy(this);
            return copy;
        }

        /// <summary>
        /// Overwrites this query's criteria with those of sourceQuery: base fields first, then each
        /// resource field by plain assignment.
        /// </summary>
        public override void Copy(AssetQuery sourceQuery)
        {
            // Null, a plain AssetQuery or any other subclass is rejected with
            // InvalidCastException, instead of only the base part being copied.
            if (sourceQuery == null || !(sourceQuery is ResourceQuery))
            {
                throw new InvalidCastException("Query was expected to be non-null and of type: " + typeof(ResourceQuery).Name);
            }

            // The type check above guarantees this cast succeeds.
            var copyQuery = (ResourceQuery)sourceQuery;

            // Base criteria are copied through the base override, which keeps the asset fields in
            // step with any other AssetQuery copy.
            base.Copy(copyQuery);

            // Strings are immutable and the other properties are nullable value types, so plain
            // assignment leaves the copy's resource fields independent of the source.
            SerialNumber = copyQuery.SerialNumber;
            OwnerName = copyQuery.OwnerName;
            OwnerDescription = copyQuery.OwnerDescription;
            ManufacturerName = copyQuery.ManufacturerName;
            ManufacturerDescription = copyQuery.ManufacturerDescription;
            ModelName = copyQuery.ModelName;
            ModelDescription = copyQuery.ModelDescription;
            HasDefinition = copyQuery.HasDefinition;
            DefinitionName = copyQuery.DefinitionName;
            DefinitionFemaId = copyQuery.DefinitionFemaId;
            DefinitionTier = copyQuery.DefinitionTier;
            DefinitionCategoryNameExact = copyQuery.DefinitionCategoryNameExact;
            DefinitionCategoryName = copyQuery.DefinitionCategoryName;
            DefinitionMissionAreaNameExact = copyQuery.DefinitionMissionAreaNameExact;
            DefinitionMissionAreaName = copyQuery.DefinitionMissionAreaName;
            DefinitionCoreCapabilityNameExact = copyQuery.DefinitionCoreCapabilityNameExact;
            DefinitionCoreCapabilityName = copyQuery.DefinitionCoreCapabilityName;
            DefinitionKindNameExact = copyQuery.DefinitionKindNameExact;
            DefinitionKindName = copyQuery.DefinitionKindName;
            DefinitionTypeNameExact = copyQuery.DefinitionTypeNameExact;
            DefinitionTypeName = copyQuery.DefinitionTypeName;
            CertificationName = copyQuery.CertificationName;
            CertificationDescription = copyQuery.CertificationDescription;
            CertificationNumber = copyQuery.CertificationNumber;
            CertificationExpiresFrom = copyQuery.CertificationExpiresFrom;
            CertificationExpiresTo = copyQuery.CertificationExpiresTo;
            ContactName = copyQuery.ContactName;
            ContactTitle = copyQuery.ContactTitle;
            ContactAffiliation = copyQuery.ContactAffiliation;
            ContactEmail = copyQuery.ContactEmail;
            ContactNotes = copyQuery.ContactNotes;
            ContractName = copyQuery.ContractName;
            ContractDescription = copyQuery.ContractDescription;
            Text = copyQuery.Text;
            CustomAttributeValue = copyQuery.CustomAttributeValue;
        }

        /// <summary>
        /// Starts from the base hash and passes each resource criterion, in a fixed order, to
        /// AddHashCode, which updates hashCode through the ref argument. A criterion missing here
        /// has no effect on the hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = base.GetHashCode();
            AddHashCode(SerialNumber, ref hashCode);
            AddHashCode(OwnerName, ref hashCode);
            AddHashCode(OwnerDescription, ref hashCode);
            AddHashCode(ManufacturerName, ref hashCode);
            AddHashCode(ManufacturerDescription, ref hashCode);
            AddHashCode(ModelName, ref hashCode);
            AddHashCode(ModelDescription, ref hashCode);
            AddHashCode(HasDefinition, ref hashCode);
            AddHashCode(DefinitionName, ref hashCode);
            AddHashCode(DefinitionFemaId, ref hashCode);
            AddHashCode(DefinitionTier, ref hashCode);
            AddHashCode(DefinitionCategoryNameExact, ref hashCode);
            AddHashCode(DefinitionCategoryName, ref hashCode);
            AddHashCode(DefinitionMissionAreaNameExact, ref hashCode);
            AddHashCode(DefinitionMissionAreaName, ref hashCode);
            AddHashCode(DefinitionCoreCapabilityNameExact, ref hashCode);
            AddHashCode(DefinitionCoreCapabilityName, ref hashCode);
            AddHashCode(DefinitionKindNameExact, ref hashCode);
            AddHashCode(DefinitionKindName, ref hashCode);
            AddHashCode(DefinitionTypeNameExact, ref hashCode);
            AddHashCode(DefinitionTypeName, ref hashCode);
            AddHashCode(CertificationName, ref hashCode);
            AddHashCode(CertificationDescription, ref hashCode);
            AddHashCode(CertificationNumber, ref hashCode);
            AddHashCode(CertificationExpiresFrom, ref hashCode);
            AddHashCode(CertificationExpiresTo, ref hashCode);
            AddHashCode(ContactName, ref hashCode);
            AddHashCode(ContactTitle, ref hashCode);
            AddHashCode(ContactAffiliation, ref hashCode);
            AddHashCode(ContactEmail, ref hashCode);
            AddHashCode(ContactNotes, ref hashCode);
            AddHashCode(ContractName, ref hashCode);
            AddHashCode(ContractDescription, ref hashCode);
            AddHashCode(Text, ref hashCode);
            AddHashCode(CustomAttributeValue, ref hashCode);
            return hashCode;
        }

        /// <summary>
        /// Begins with the base text, then hands each resource criterion to AppendNonEmpty as a
        /// selector expression, in declaration order.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(base.ToString());
            // The explicit ResourceQuery type argument lets the selector lambda reach properties
            // that exist only on this subclass.
            AppendNonEmpty<ResourceQuery>(sb, m => m.SerialNumber);
            AppendNonEmpty<ResourceQuery>(sb, m => m.OwnerName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.OwnerDescription);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ManufacturerName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ManufacturerDescription);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ModelName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ModelDescription);
            AppendNonEmpty<ResourceQuery>(sb, m => m.HasDefinition);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionFemaId);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionTier);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionCategoryNameExact);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionCategoryName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionMissionAreaNameExact);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionMissionAreaName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionCoreCapabilityNameExact);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionCoreCapabilityName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionKindNameExact);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionKindName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionTypeNameExact);
            AppendNonEmpty<ResourceQuery>(sb, m => m.DefinitionTypeName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.CertificationName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.CertificationDescription);
            AppendNonEmpty<ResourceQuery>(sb, m => m.CertificationNumber);
            AppendNonEmpty<ResourceQuery>(sb, m => m.CertificationExpiresFrom);
            AppendNonEmpty<ResourceQuery>(sb, m => m.CertificationExpiresTo);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ContactName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ContactTitle);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ContactAffiliation);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ContactEmail);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ContactNotes);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ContractName);
            AppendNonEmpty<ResourceQuery>(sb, m => m.ContractDescription);
            AppendNonEmpty<ResourceQuery>(sb, m => m.Text);
            AppendNonEmpty<ResourceQuery>(sb, m => m.CustomAttributeValue);
            return sb.ToString();
        }

        /// <summary>
        /// Builds a predicate for Resource only. TAsset stays generic to match the base signature,
        /// and any other type argument throws before a clause is built.
        /// </summary>
        public override Expression<Func<TAsset, bool>> GetExpression<TAsset>()
        {
            // This is an exact type test, so a type derived from Resource also throws.
            if (typeof(TAsset) != typeof(Resource))
            {
                throw new InvalidCastException("Query was expected to be of type: " + typeof(Resource).Name);
            }

            // Name is saved because, for resources, it must match Name or Alias. The base is
            // therefore called while Name is null, and the resource-specific clause is added
            // afterwards.
            var name = Name;

            Name = null;
            Expression<Func<Resource, bool>> expr = base.GetExpression<Resource>();
            // Name is restored right after the base call, so the query is unchanged afterwards and
            // the clause below reads the caller's value. Example: Name "pump" is null while the
            // base runs, then the clause keeps resources whose Name or Alias contains "pump".
            Name = name;

            if (!string.IsNullOrWhiteSpace(Name))
            {
                expr = expr.And(m => m.Name.Contains(Name) || m.Alias.Contains(Name));
            }

            // Each clause below follows this pattern: it is skipped when blank and otherwise ANDed
            // onto expr. The lambdas read properties off this query object, so the expression tree
            // uses the values present when it is evaluated, not when it was built.
            if (!string.IsNullOrWhiteSpace(SerialNumber))
            {
                expr = expr.And(m => m.SerialNumber.Contains(SerialNumber));
            }

            if (!string.IsNullOrWhiteSpace(OwnerName))
            {
                expr = expr.And(m => m.Owner.Name.Contains(OwnerName));
            }
            if (!string.IsNullOrWhiteSpace(OwnerDescription))
            {
                expr = expr.And(m => m.Owner.Description.Contains(OwnerDescription));
            }

            if (!string.IsNullOrWhiteSpace(ManufacturerName))
            {
                expr = expr.And(m => m.Manufacturer.Name.Contains(ManufacturerName));
            }
            if (!string.IsNullOrWhiteSpace(ManufacturerDescription))
            {
                expr = expr.And(m => m.Manufacturer.Description.Contains(ManufacturerDescription));
            }

            if (!string.IsNullOrWhiteSpace(ModelName))
            {
                expr = expr.And(m => m.Model.Name.Contains(ModelName));
            }
            if (!string.IsNullOrWhiteSpace(ModelDescription))
            {
                expr = expr.And(m => m.Model.Description.Contains(ModelDescription));
            }

            // Null adds nothing. Example: a resource with DefinitionId set but TypeId null is
            // excluded by true and kept by false.
            if (HasDefinition != null)
            {
                if (HasDefinition == true)
                {
                    expr = expr.And(m => m.DefinitionId != null && m.TypeId != null);
                }
                else
                {
                    expr = expr.And(m => m.DefinitionId == null || m.TypeId == null);
                }
            }
            if (!string.IsNullOrWhiteSpace(DefinitionName))
            {
                expr = expr.And(m => m.Definition.Name.Contains(DefinitionName));
            }
            if (!string.IsNullOrWhiteSpace(DefinitionFemaId))
            {
                expr = expr.And(m => m.Definition.FemaId.Contains(DefinitionFemaId));
            }
            // Comparing a Tier? with default(Tier) is a lifted comparison, so null and the default
            // member both skip this clause. Casting both sides to int? compares the underlying
            // numbers.
            if (DefinitionTier != null && DefinitionTier != default(Tier))
            {
                expr = expr.And(m => (int?)m.Definition.Tier == (int?)DefinitionTier);
            }
            // The Exact clauses use Equals with OrdinalIgnoreCase: "Fire" matches "fire", but not
            // "Fire Truck", which the partial clause below would match.
            if (!string.IsNullOrWhiteSpace(DefinitionCategoryNameExact))
            {
                expr = expr.And(m => m.Definition.Category.Name.Equals(DefinitionCategoryNameExact, StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrWhiteSpace(DefinitionCategoryName))
            {
                expr = expr.And(m => m.Definition.Category.Name.Contains(DefinitionCategoryName));
            }
            // Matches when the value equals, ignoring case, the Parent name of any mission area
            // reached from the primary core capability, from the secondary one, or from any entry
            // in CoreCapabilities through that entry's Join.
            if (!string.IsNullOrWhiteSpace(DefinitionMissionAreaNameExact))
            {
                expr = expr.And(m => m.Definition.CoreCapabilityPrimary.MissionAreas.Any(macc => macc.Parent.Name.Equals(DefinitionMissionAreaNameExact, StringComparison.OrdinalIgnoreCase))
                || m.Definition.CoreCapabilitySecondary.MissionAreas.Any(macc => macc.Parent.Name.Equals(DefinitionMissionAreaNameExact, StringComparison.OrdinalIgnoreCase))
                || m.Definition.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(macc => macc.Parent.Name.Equals(DefinitionMissionAreaNameExact, StringComparison.OrdinalIgnoreCase))));
            }
            // Same three paths as the exact mission area clause, but with substring matching on
            // the Parent name.
            if (!string.IsNullOrWhiteSpace(DefinitionMissionAreaName))
            {
                expr = expr.And(m => m.Definition.CoreCapabilityPrimary.MissionAreas.Any(macc => macc.Parent.Name.Contains(DefinitionMissionAreaName))
                || m.Definition.CoreCapabilitySecondary.MissionAreas.Any(macc => macc.Parent.Name.Contains(DefinitionMissionAreaName))
                || m.Definition.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(macc => macc.Parent.Name.Contains(DefinitionMissionAreaName))));
            }
            // Checks the primary and secondary core capability names directly, plus the Join name
            // of each CoreCapabilities entry; one match on any path is enough.
            if (!string.IsNullOrWhiteSpace(DefinitionCoreCapabilityNameExact))
            {
                expr = expr.And(m => m.Definition.CoreCapabilityPrimary.Name.Equals(DefinitionCoreCapabilityNameExact, StringComparison.OrdinalIgnoreCase)
                || m.Definition.CoreCapabilitySecondary.Name.Equals(DefinitionCoreCapabilityNameExact, StringComparison.OrdinalIgnoreCase)
                || m.Definition.CoreCapabilities.Any(drcc => drcc.Join.Name.Equals(DefinitionCoreCapabilityNameExact, StringComparison.OrdinalIgnoreCase)));
            }
            if (!string.IsNullOrWhiteSpace(DefinitionCoreCapabilityName))
            {
                expr = expr.And(m => m.Definition.CoreCapabilityPrimary.Name.Contains(DefinitionCoreCapabilityName)
                || m.Definition.CoreCapabilitySecondary.Name.Contains(DefinitionCoreCapabilityName)
                || m.Definition.CoreCapabilities.Any(drcc => drcc.Join.Name.Contains(DefinitionCoreCapabilityName)));
            }
            // Kind is matched on Definition.Kind.Name, in an exact pair and a partial pair like
            // the category criteria.
            if (!string.IsNullOrWhiteSpace(DefinitionKindNameExact))
            {
                expr = expr.And(m => m.Definition.Kind.Name.Equals(DefinitionKindNameExact, StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrWhiteSpace(DefinitionKindName))
            {
                expr = expr.And(m => m.Definition.Kind.Name.Contains(DefinitionKindName));
            }
            // Type filters read m.Type, the resource's own navigation alongside TypeId, which
            // HasDefinition also checks.
            if (!string.IsNullOrWhiteSpace(DefinitionTypeNameExact))
            {
                expr = expr.And(m => m.Type.Name.Equals(DefinitionTypeNameExact, StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrWhiteSpace(DefinitionTypeName))
            {
                expr = expr.And(m => m.Type.Name.Contains(DefinitionTypeName));
            }

            // Every certification clause has its own Any. For a single certification to meet two
            // criteria at once, both tests would have to sit inside one Any.
            if (!string.IsNullOrWhiteSpace(CertificationName))
            {
                expr = expr.And(m => m.Certifications.Any(rc => rc.Certification.Name.Contains(CertificationName)));
            }
            if (!string.IsNullOrWhiteSpace(CertificationDescription))
            {
                expr = expr.And(m => m.Certifications.Any(rc => rc.Certification.Description.Contains(CertificationDescription)));
            }
            if (!string.IsNullOrWhiteSpace(CertificationNumber))
            {
                // The number is read from the resource's link to the certification, not from the
                // Certification itself.
                expr = expr.And(m => m.Certifications.Any(rc => rc.Number.Contains(CertificationNumber)));
            }
            // Example: a resource with one certification expiring early in a year and another
            // expiring late in it matches From set to mid-year and To set to spring. The late one
            // satisfies this clause and the early one satisfies the To clause.
            if (CertificationExpiresFrom.HasValue)
            {
                expr = expr.And(m => m.Certifications.Any(rc => rc.Expires >= CertificationExpiresFrom));
            }
            if (CertificationExpiresTo.HasValue)
            {
                expr = expr.And(m => m.Certifications.Any(rc => rc.Expires <= CertificationExpiresTo));
            }

            // Each contact clause ORs a direct contact match with a match on any contact of any
            // linked contact group, reached through the group link's Join.
            if (!string.IsNullOrWhiteSpace(ContactName))
            {
                expr = expr.And(m => m.Contacts.Any(rc => rc.Contact.Name.Contains(ContactName))
                || m.ContactGroups.Any(rcg => rcg.Group.Contacts.Any(cgc => cgc.Join.Name.Contains(ContactName))));
            }
            if (!string.IsNullOrWhiteSpace(ContactTitle))
            {
                expr = expr.And(m => m.Contacts.Any(rc => rc.Contact.Title.Contains(ContactTitle))
                || m.ContactGroups.Any(rcg => rcg.Group.Contacts.Any(cgc => cgc.Join.Title.Contains(ContactTitle))));
            }
            if (!string.IsNullOrWhiteSpace(ContactAffiliation))
            {
                expr = expr.And(m => m.Contacts.Any(rc => rc.Contact.Affiliation.Contains(ContactAffiliation))
                || m.ContactGroups.Any(rcg => rcg.Group.Contacts.Any(cgc => cgc.Join.Affiliation.Contains(ContactAffiliation))));
            }
            if (!string.IsNullOrWhiteSpace(ContactEmail))
            {
                expr = expr.And(m => m.Contacts.Any(rc => rc.Contact.Email.Contains(ContactEmail))
                || m.ContactGroups.Any(rcg => rcg.Group.Contacts.Any(cgc => cgc.Join.Email.Contains(ContactEmail))));
            }
            if (!string.IsNullOrWhiteSpace(ContactNotes))
            {
                expr = expr.And(m => m.Contacts.Any(rc => rc.Contact.Notes.Contains(ContactNotes))
                || m.ContactGroups.Any(rcg => rcg.Group.Contacts.Any(cgc => cgc.Join.Notes.Contains(ContactNotes))));
            }

            // Contracts are reached through each link's Join, and each contract criterion is
            // tested separately.
            if (!string.IsNullOrWhiteSpace(ContractName))
            {
                expr = expr.And(m => m.Contracts.Any(rc => rc.Join.Name.Contains(ContractName)));
            }
            if (!string.IsNullOrWhiteSpace(ContractDescription))
            {
                expr = expr.And(m => m.Contracts.Any(rc => rc.Join.Description.Contains(ContractDescription)));
            }

            // Inside the lambda, rt.Text is the entry's text and the bare Text is this query's
            // property.
            if (!string.IsNullOrWhiteSpace(Text))
            {
                expr = expr.And(m => m.Text.Any(rt => rt.Text.Contains(Text)));
            }
            // Matched against the Join name of each custom attribute value link; any single match
            // is enough.
            if (!string.IsNullOrWhiteSpace(CustomAttributeValue))
            {
                expr = expr.And(m => m.CustomAttributeValues.Any(rcav => rcav.Join.Name.Contains(CustomAttributeValue)));
            }

            // TAsset was already checked to be Resource, so this as-cast returns expr itself
            // rather than null.
            return expr as Expression<Func<TAsset, bool>>;
        }
    }
}
