/*
 * Holds the person-specific search criteria that extend the shared asset criteria of AssetQuery,
 * and turns them into one LINQ predicate over Person. Criteria arrive through the property setters
 * or the long positional constructor, whose first arguments go to the base. Copy(AssetQuery),
 * GetHashCode and ToString start from the base version and then handle this class's own
 * properties, so a new criterion has to be added to the constructor, Copy, GetHashCode, ToString
 * and GetExpression to behave consistently. GetExpression starts from the base predicate and ANDs
 * one clause onto it for each criterion that is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System.ComponentModel.DataAnnotations;
using LinqKit;
using Miroro.Common.Core;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Position;

namespace Iris.Core.Model
{
    /// <summary>
    /// Represents criteria for the search method in the person repository.
    /// </summary>
    public class PersonQuery : AssetQuery
    {
        /// <summary>
        /// Gets or sets the contact title search criteria.
        /// </summary>
        /// <value>
        /// The contact title search criteria.
        /// </value>
        [Display(Name = "Title")]
        [ViewOptions(Tooltip = "Enter a Title of the Contact you wish to search for.")]
        public string ContactTitle { get; set; }

        /// <summary>
        /// Gets or sets the contact affiliation search criteria.
        /// </summary>
        /// <value>
        /// The contact affiliation search criteria.
        /// </value>
        [Display(Name = "Agency Affiliation")]
        [ViewOptions(Tooltip = "Enter an Agency Affiliation of the Contact you wish to search for.")]
        public string ContactAffiliation { get; set; }

        /// <summary>
        /// Gets or sets the contact email search criteria.
        /// </summary>
        /// <value>
        /// The contact email search criteria.
        /// </value>
        [Display(Name = "Email")]
        [ViewOptions(Tooltip = "Enter an Email address for the Contact you wish to search for.")]
        public string ContactEmail { get; set; }

        /// <summary>
        /// Gets or sets the supervisor name search criteria.
        /// </summary>
        /// <value>
        /// The supervisor name search criteria.
        /// </value>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter the Name of the Supervisor you wish to search for.")]
        public string SupervisorName { get; set; }

        /// <summary>
        /// Gets or sets the title supervisor search criteria.
        /// </summary>
        /// <value>
        /// The title supervisor search criteria.
        /// </value>
        [Display(Name = "Title")]
        [ViewOptions(Tooltip = "Enter a Title of the Supervisor you wish to search for.")]
        public string SupervisorTitle { get; set; }

        /// <summary>
        /// Matched in GetExpression as a substring of the supervisor's Affiliation; a null, empty
        /// or whitespace-only value adds no clause. Its display name is the same as the contact
        /// field's, so the two differ only by property name and tooltip.
        /// </summary>
        [Display(Name = "Agency Affiliation")]
        [ViewOptions(Tooltip = "Enter an Agency Affiliation of the Supervisor you wish to search for.")]
        public string SupervisorAffiliation { get; set; }

        /// <summary>
        /// Gets or sets the supervisor email search criteria.
        /// </summary>
        /// <value>
        /// The supervisor email search criteria.
        /// </value>
        [Display(Name = "Email")]
        [ViewOptions(Tooltip = "Enter an Email address for the Supervisor you wish to search for.")]
        public string SupervisorEmail { get; set; }

        /// <summary>
        /// Gets or sets the supervisor notes search criteria.
        /// </summary>
        /// <value>
        /// The supervisor notes search criteria.
        /// </value>
        [Display(Name = "Notes")]
        [ViewOptions(Tooltip = "Enter some text for the Supervisor Note you wish to search for.")]
        public string SupervisorNotes { get; set; }

        /// <summary>
        /// Gets or sets the typed person search criteria.
        /// </summary>
        /// <value>
        /// The typed person search criteria.
        /// </value>
        [Display(Name = "Typed Person")]
        [ViewOptions(Tooltip = "Select Yes to search for a Typed Person or No for an Untyped Person.")]
        public bool? HasDefinition { get; set; }

        /// <summary>
        /// Gets or sets the name search criteria.
        /// </summary>
        /// <value>
        /// The name search criteria.
        /// </value>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Name you wish to search for.")]
        public string DefinitionName { get; set; }

        /// <summary>
        /// Gets or sets the BELRELIN ID search criteria.
        /// </summary>
        /// <value>
        /// The BELRELIN ID search criteria.
        /// </value>
        [Display(Name = "ID")]
        [ViewOptions(Tooltip = "Enter a Position Qualification ID you wish to search for.")]
        public string DefinitionFemaId { get; set; }

        /// <summary>
        /// Gets or sets the tier search criteria.
        /// </summary>
        /// <value>
        /// The tier search criteria.
        /// </value>
        [Display(Name = "Tier")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Tier you wish to search for.")]
        public Tier? DefinitionTier { get; set; }

        /// <summary>
        /// Gets or sets the category search criteria.
        /// </summary>
        /// <value>
        /// The category search criteria.
        /// </value>
        [Display(Name = "Category")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Category you wish to search for.")]
        public string DefinitionCategoryNameExact { get; set; }

        /// <summary>
        /// Gets or sets the category search criteria.
        /// </summary>
        /// <value>
        /// The category search criteria.
        /// </value>
        [Display(Name = "Category")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Category you wish to search for")]
        public string DefinitionCategoryName { get; set; }

        /// <summary>
        /// Gets or sets the mission area search criteria.
        /// </summary>
        /// <value>
        /// The mission area search criteria.
        /// </value>
        [Display(Name = "Mission Area")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Mission Area you wish to search for.")]
        public string DefinitionMissionAreaNameExact { get; set; }

        /// <summary>
        /// Gets or sets the mission area search criteria.
        /// </summary>
        /// <value>
        /// The mission area search criteria.
        /// </value>
        [Display(Name = "Mission Area")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Mission Area you wish to search for")]
        public string DefinitionMissionAreaName { get; set; }

        /// <summary>
        /// Gets or sets the core capability search criteria.
        /// </summary>
        /// <value>
        /// The core capability search criteria.
        /// </value>
        [Display(Name = "Core Capability")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Core Capability you wish to search for.")]
        public string DefinitionCoreCapabilityNameExact { get; set; }

        /// <summary>
        /// Gets or sets the core capability search criteria.
        /// </summary>
        /// <value>
        /// The core capability search criteria.
        /// </value>
        [Display(Name = "Core Capability")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Core Capability you wish to search for")]
        public string DefinitionCoreCapabilityName { get; set; }

        /// <summary>
        /// Gets or sets the type search criteria.
        /// </summary>
        /// <value>
        /// The type search criteria.
        /// </value>
        [Display(Name = "Type")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Type you wish to search for.")]
        public string DefinitionTypeNameExact { get; set; }

        /// <summary>
        /// Gets or sets the type search criteria.
        /// </summary>
        /// <value>
        /// The type search criteria.
        /// </value>
        [Display(Name = "Type")]
        [ViewOptions(Tooltip = "Enter a Position Qualification Type you wish to search for")]
        public string DefinitionTypeName { get; set; }

        /// <summary>
        /// Gets or sets the name search criteria.
        /// </summary>
        /// <value>
        /// The name search criteria.
        /// </value>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Name of the Contract you wish to search for.")]
        public string ContractName { get; set; }

        /// <summary>
        /// Gets or sets the description search criteria.
        /// </summary>
        /// <value>
        /// The description search criteria.
        /// </value>
        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Description of the Contract you wish to search for.")]
        public string ContractDescription { get; set; }

        /// <summary>
        /// Gets or sets the training type search criteria.
        /// </summary>
        /// <value>
        /// The training type search criteria.
        /// </value>
        [Display(Name = "Type")]
        [ViewOptions(Tooltip = "Enter a Training Name you wish to search for.")]
        public string TrainingTypeExact { get; set; }

        /// <summary>
        /// Gets or sets the training type search criteria.
        /// </summary>
        /// <value>
        /// The training type search criteria.
        /// </value>
        [Display(Name = "Type")]
        [ViewOptions(Tooltip = "Enter a Training Name you wish to search for.")]
        public string TrainingType { get; set; }

        /// <summary>
        /// Gets or sets the training course name search criteria.
        /// </summary>
        /// <value>
        /// The training course search criteria.
        /// </value>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Training Name you wish to search for.")]
        public string TrainingName { get; set; }

        /// <summary>
        /// Gets or sets the training course description search criteria.
        /// </summary>
        /// <value>
        /// The training course description search criteria.
        /// </value>
        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Training Description you wish to search for.")]
        public string TrainingDescription { get; set; }

        /// <summary>
        /// Gets or sets the training number search criteria.
        /// </summary>
        /// <value>
        /// The training number search criteria.
        /// </value>
        [Display(Name = "Number")]
        [ViewOptions(Tooltip = "Enter a Training Number you wish to search for.")]
        public string TrainingNumber { get; set; }

        /// <summary>
        /// Gets or sets the beginning of the training expiration date range.
        /// </summary>
        /// <value>
        /// The beginning of the training expiration date range.
        /// </value>
        [Display(Name = "Expiration Date From")]
        [ViewOptions(Tooltip = "Enter beginning date for Training Expiration you wish to search for.")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? TrainingExpiresFrom { get; set; }

        /// <summary>
        /// Gets or sets the end of the training expiration date range.
        /// </summary>
        /// <value>
        /// The end of the training expiration date range.
        /// </value>
        [Display(Name = "Expiration Date To")]
        [ViewOptions(Tooltip = "Enter ending date for Training Expiration you wish to search for.")]
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:MM/dd/yyyy}", ApplyFormatInEditMode = true)]
        public DateTime? TrainingExpiresTo { get; set; }

        /// <summary>
        /// Gets or sets the text search criteria.
        /// </summary>
        /// <value>
        /// The notes/comments search criteria.
        /// </value>
        [Display(Name = "Comments/Notes")]
        [ViewOptions(Tooltip = "Enter some text from the Comments/Notes you wish to search for.")]
        public string Text { get; set; }

        /// <summary>
        /// Gets or sets the custom attribute value search criteria.
        /// </summary>
        /// <value>
        /// The custom attribute value search criteria.
        /// </value>
        [Display(Name = "Custom Attribute Value")]
        [ViewOptions(Tooltip = "Enter a Value of the Custom Attribute you wish to search for.")]
        public string CustomAttributeValue { get; set; }


        /// <summary>
        /// Initializes a new instance of the <see cref="PersonQuery"/> class.
        /// </summary>
        public PersonQuery() : base() { }

        /// <summary>
        /// Builds a fully populated query in one call. The first twenty-one arguments go unchanged
        /// to the AssetQuery constructor, in that constructor's parameter order, and the rest are
        /// stored in this class's properties. Most parameters are strings of the same type, so the
        /// compiler cannot catch two arguments passed in the wrong position; named arguments avoid
        /// that.
        /// </summary>
        public PersonQuery(IList<int> orgIds, string name, string statusNameExact, string statusName, bool? isMutualAidReady, string homeLocationName, string homeLocationDescription, string homeLocationAddress, string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince, string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName, string presentLocationDescription, string presentLocationAddress, string presentLocationCity, string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode, string presentLocationResponseRegion, string contactTitle, string contactAffiliation, string contactEmail, string supervisorName, string supervisorTitle, string supervisorAffiliation, string supervisorEmail, string supervisorNotes, bool? hasDefinition, string definitionName, string definitionFemaId, Tier? definitionTier, string definitionCategoryNameExact, string definitionCategoryName, string definitionMissionAreaNameExact, string definitionMissionAreaName, string definitionCoreCapabilityNameExact, string definitionCoreCapabilityName, string definitionTypeNameExact, string definitionTypeName, string contractName, string contractDescription, string trainingTypeExact, string trainingType, string trainingName, string trainingDescription, string trainingNumber, DateTime? trainingExpiresFrom, DateTime? trainingExpiresTo, string text, string customAttributeValue)
            : base(orgIds, name, statusNameExact, statusName, isMutualAidReady, homeLocationName, homeLocationDescription, homeLocationAddress, homeLocationCity, homeLocationCounty, homeLocationStateOrProvince, homeLocationPostalCode, homeLocationResponseRegion, presentLocationName, presentLocationDescription, presentLocationAddress, presentLocationCity, presentLocationCounty, presentLocationStateOrProvince, presentLocationPostalCode, presentLocationResponseRegion)
        {
            // Each remaining argument maps one-to-one onto the property of the same name. Nulls
            // are stored as given and later mean that the criterion is not used.
            ContactTitle = contactTitle;
            ContactAffiliation = contactAffiliation;
            ContactEmail = contactEmail;
            SupervisorName = supervisorName;
            SupervisorTitle = supervisorTitle;
            SupervisorAffiliation = supervisorAffiliation;
            SupervisorEmail = supervisorEmail;
            SupervisorNotes = supervisorNotes;
            // A null HasDefinition leaves persons unfiltered by whether they have positions; true
            // or false selects one side.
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
            DefinitionTypeNameExact = definitionTypeNameExact;
            DefinitionTypeName = definitionTypeName;
            ContractName = contractName;
            ContractDescription = contractDescription;
            TrainingTypeExact = trainingTypeExact;
            TrainingType = trainingType;
            TrainingName = trainingName;
            TrainingDescription = trainingDescription;
            TrainingNumber = trainingNumber;
            // Both date bounds are inclusive when the predicate is built, and either can be null
            // to leave that end of the range open.
            TrainingExpiresFrom = trainingExpiresFrom;
            TrainingExpiresTo = trainingExpiresTo;
            Text = text;
            CustomAttributeValue = customAttributeValue;
        }

        /// <summary>
        /// Returns a new PersonQuery filled from this one through Copy(AssetQuery). The runtime
        /// type of the result is therefore PersonQuery even though the declared return type is
        /// AssetQuery, and callers that need the person fields must cast it.
        /// </summary>
        public override AssetQuery Copy()
        {
            var query = new PersonQuery();

            // Passing this satisfies the type test in Copy(AssetQuery), so this call never takes
            // the InvalidCastException branch.
            query.Copy(this);

            return query;
        }

        /// <summary>
        /// Overwrites this instance's person criteria with the source's values, after handing the
        /// base criteria to AssetQuery.Copy. Only a PersonQuery source is accepted. A null, a plain
        /// AssetQuery or any other AssetQuery subclass is rejected with InvalidCastException before
        /// anything is assigned, so the target is never partly copied.
        /// </summary>
        public override void Copy(AssetQuery sourceQuery)
        {
            // The is test also accepts subclasses of PersonQuery; this method copies only the
            // PersonQuery part of such a source.
            if (sourceQuery == null || !(sourceQuery is PersonQuery))
                throw new InvalidCastException("Query was expected to be non-null and of type: " + typeof(PersonQuery).Name);
            else
            {
                PersonQuery query = (PersonQuery)sourceQuery;

                // The base criteria are copied first, so the assignments below run on an instance
                // whose AssetQuery part already matches the source.
                base.Copy(query);

                // Strings and nullable values are immutable, so sharing them gives the two queries
                // no state that a later change to either one could affect.
                ContactTitle = query.ContactTitle;
                ContactAffiliation = query.ContactAffiliation;
                ContactEmail = query.ContactEmail;
                SupervisorName = query.SupervisorName;
                SupervisorTitle = query.SupervisorTitle;
                SupervisorAffiliation = query.SupervisorAffiliation;
                SupervisorEmail = query.SupervisorEmail;
                SupervisorNotes = query.SupervisorNotes;
                HasDefinition = query.HasDefinition;
                DefinitionName = query.DefinitionName;
                DefinitionFemaId = query.DefinitionFemaId;
                DefinitionTier = query.DefinitionTier;
                DefinitionCategoryNameExact = query.DefinitionCategoryNameExact;
                DefinitionCategoryName = query.DefinitionCategoryName;
                DefinitionMissionAreaNameExact = query.DefinitionMissionAreaNameExact;
                DefinitionMissionAreaName = query.DefinitionMissionAreaName;
                DefinitionCoreCapabilityNameExact = query.DefinitionCoreCapabilityNameExact;
                DefinitionCoreCapabilityName = query.DefinitionCoreCapabilityName;
                DefinitionTypeNameExact = query.DefinitionTypeNameExact;
                DefinitionTypeName = query.DefinitionTypeName;
                ContractName = query.ContractName;
                ContractDescription = query.ContractDescription;
                TrainingTypeExact = query.TrainingTypeExact;
                TrainingType = query.TrainingType;
                TrainingName = query.TrainingName;
                TrainingDescription = query.TrainingDescription;
                TrainingNumber = query.TrainingNumber;
                TrainingExpiresFrom = query.TrainingExpiresFrom;
                TrainingExpiresTo = query.TrainingExpiresTo;
                Text = query.Text;
                CustomAttributeValue = query.CustomAttributeValue;
            }
        }

        /// <summary>
        /// Combines the base hash with every person criterion through AddHashCode, in the same
        /// property order used by Copy and ToString. This list has to stay in step with the
        /// properties: if a criterion were left out, two queries that differ only in that criterion
        /// would hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            // Seeding from the base hash makes the AssetQuery criteria part of the result.
            int hashCode = base.GetHashCode();

            AddHashCode(ContactTitle, ref hashCode);
            AddHashCode(ContactAffiliation, ref hashCode);
            AddHashCode(ContactEmail, ref hashCode);
            AddHashCode(SupervisorName, ref hashCode);
            AddHashCode(SupervisorTitle, ref hashCode);
            AddHashCode(SupervisorAffiliation, ref hashCode);
            AddHashCode(SupervisorEmail, ref hashCode);
            AddHashCode(SupervisorNotes, ref hashCode);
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
            AddHashCode(DefinitionTypeNameExact, ref hashCode);
            AddHashCode(DefinitionTypeName, ref hashCode);
            AddHashCode(ContractName, ref hashCode);
            AddHashCode(ContractDescription, ref hashCode);
            AddHashCode(TrainingTypeExact, ref hashCode);
            AddHashCode(TrainingType, ref hashCode);
            AddHashCode(TrainingName, ref hashCode);
            AddHashCode(TrainingDescription, ref hashCode);
            AddHashCode(TrainingNumber, ref hashCode);
            AddHashCode(TrainingExpiresFrom, ref hashCode);
            AddHashCode(TrainingExpiresTo, ref hashCode);
            AddHashCode(Text, ref hashCode);
            AddHashCode(CustomAttributeValue, ref hashCode);

            return hashCode;
        }

        /// <summary>
        /// Produces a readable description of the query: the base text followed by one entry per
        /// person criterion, in property order. Each criterion is named by a lambda over
        /// PersonQuery, and the generic argument fixes the type that the lambda reads from.
        /// </summary>
        public override string ToString()
        {
            // Starting the builder with base.ToString() places the AssetQuery criteria ahead of
            // the person criteria in the output.
            StringBuilder stringBuilder = new StringBuilder(base.ToString());

            // The order of these calls is the order in which criteria appear in the string. A new
            // property needs its own call here, or it does not appear at all.
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.ContactTitle);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.ContactAffiliation);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.ContactEmail);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.SupervisorName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.SupervisorTitle);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.SupervisorAffiliation);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.SupervisorEmail);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.SupervisorNotes);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.HasDefinition);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionFemaId);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionTier);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionCategoryNameExact);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionCategoryName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionMissionAreaNameExact);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionMissionAreaName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionCoreCapabilityNameExact);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionCoreCapabilityName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionTypeNameExact);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.DefinitionTypeName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.ContractName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.ContractDescription);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.TrainingTypeExact);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.TrainingType);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.TrainingName);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.TrainingDescription);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.TrainingNumber);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.TrainingExpiresFrom);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.TrainingExpiresTo);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.Text);
            this.AppendNonEmpty<PersonQuery>(stringBuilder, m => m.CustomAttributeValue);

            return stringBuilder.ToString();
        }

        /// <summary>
        /// Builds the person predicate: it takes the base predicate for Person and ANDs on one
        /// clause per criterion that is set, using LinqKit's And so the result stays an expression
        /// tree that a query provider can translate. Which clauses exist is decided when this runs.
        /// Each lambda reads its property from this instance, though, so changing such a criterion
        /// before the expression is evaluated changes the value that clause compares against.
        /// </summary>
        public override Expression<Func<TAsset, bool>> GetExpression<TAsset>()
        {
            // The type test is exact, so a TAsset deriving from Person is also rejected. This
            // check is what makes the cast on the return line succeed.
            if (typeof(TAsset) != typeof(Person))
                throw new InvalidCastException("Query was expected to be of type: " + typeof(Person).Name);

            // The base predicate seeds the chain, so every clause below narrows the AssetQuery
            // result rather than replacing it.
            Expression<Func<Person, bool>> expression = base.GetExpression<Person>();

            // A string criterion that is null, empty or only whitespace adds no clause. A set one
            // matches as a substring via string.Contains, which is case-sensitive when evaluated
            // in memory; a query provider translating the tree may compare differently.
            if (!string.IsNullOrWhiteSpace(ContactTitle))
                expression = expression.And(m => m.Contact.Title.Contains(ContactTitle));

            if (!string.IsNullOrWhiteSpace(ContactAffiliation))
                expression = expression.And(m => m.Contact.Affiliation.Contains(ContactAffiliation));

            if (!string.IsNullOrWhiteSpace(ContactEmail))
                expression = expression.And(m => m.Contact.Email.Contains(ContactEmail));

            if (!string.IsNullOrWhiteSpace(SupervisorName))
                expression = expression.And(m => m.Supervisor.Name.Contains(SupervisorName));

            if (!string.IsNullOrWhiteSpace(SupervisorTitle))
                expression = expression.And(m => m.Supervisor.Title.Contains(SupervisorTitle));

            if (!string.IsNullOrWhiteSpace(SupervisorAffiliation))
                expression = expression.And(m => m.Supervisor.Affiliation.Contains(SupervisorAffiliation));

            if (!string.IsNullOrWhiteSpace(SupervisorEmail))
                expression = expression.And(m => m.Supervisor.Email.Contains(SupervisorEmail));

            if (!string.IsNullOrWhiteSpace(SupervisorNotes))
                expression = expression.And(m => m.Supervisor.Notes.Contains(SupervisorNotes));

            // Only a non-null value filters: true keeps persons with at least one position, false
            // keeps persons with none. For example, HasDefinition set to false together with a
            // DefinitionName yields no results, because the name clause requires a position.
            if (HasDefinition.HasValue == true)
            {
                if (HasDefinition == true)
                    expression = expression.And(m => m.Positions.Any());
                else
                    expression = expression.And(m => !m.Positions.Any());
            }

            // Each position criterion gets its own Positions.Any clause, so different criteria can
            // be met by different positions of the same person. A name match on one position and
            // an ID match on another still qualify.
            if (!string.IsNullOrWhiteSpace(DefinitionName))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.Name.Contains(DefinitionName)));

            if (!string.IsNullOrWhiteSpace(DefinitionFemaId))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.FemaId.Contains(DefinitionFemaId)));

            // A tier equal to default(Tier), the enum's zero value, is treated like null and adds
            // no clause. Both sides are cast to int? so the comparison is made on the underlying
            // numbers.
            if (DefinitionTier.HasValue && DefinitionTier != default(Tier))
                expression = expression.And(m => m.Positions.Any(pp => (int?)pp.Join.Tier == (int?)DefinitionTier));

            // The Exact variants compare whole names with OrdinalIgnoreCase instead of testing for
            // substrings. An exact and a substring criterion for the same field may both be set;
            // both clauses must then hold, possibly on different positions.
            if (!string.IsNullOrWhiteSpace(DefinitionCategoryNameExact))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.Category.Name.Equals(DefinitionCategoryNameExact, StringComparison.OrdinalIgnoreCase)));

            if (!string.IsNullOrWhiteSpace(DefinitionCategoryName))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.Category.Name.Contains(DefinitionCategoryName)));

            // A person matches when some position reaches a mission area with this exact name by
            // any of three routes: its primary core capability, its secondary core capability, or
            // any entry in its CoreCapabilities collection. Each route goes through the
            // capability's MissionAreas to their Parent. The three Any calls are ORed inside one
            // clause, so a hit on any route is enough.
            if (!string.IsNullOrWhiteSpace(DefinitionMissionAreaNameExact))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.CoreCapabilityPrimary.MissionAreas.Any(macc => macc.Parent.Name.Equals(DefinitionMissionAreaNameExact, StringComparison.OrdinalIgnoreCase))) || m.Positions.Any(pp => pp.Join.CoreCapabilitySecondary.MissionAreas.Any(macc => macc.Parent.Name.Equals(DefinitionMissionAreaNameExact, StringComparison.OrdinalIgnoreCase))) || m.Positions.Any(pp => pp.Join.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(macc => macc.Parent.Name.Equals(DefinitionMissionAreaNameExact, StringComparison.OrdinalIgnoreCase)))));

            // Uses the same three routes as the exact mission-area clause, with a substring test
            // on the Parent name in place of the case-insensitive equality.
            if (!string.IsNullOrWhiteSpace(DefinitionMissionAreaName))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.CoreCapabilityPrimary.MissionAreas.Any(macc => macc.Parent.Name.Contains(DefinitionMissionAreaName))) || m.Positions.Any(pp => pp.Join.CoreCapabilitySecondary.MissionAreas.Any(macc => macc.Parent.Name.Contains(DefinitionMissionAreaName))) || m.Positions.Any(pp => pp.Join.CoreCapabilities.Any(drcc => drcc.Join.MissionAreas.Any(macc => macc.Parent.Name.Contains(DefinitionMissionAreaName)))));

            // Core capability names are checked on the same three routes as mission areas, but
            // directly on each capability's own Name rather than through its mission areas.
            if (!string.IsNullOrWhiteSpace(DefinitionCoreCapabilityNameExact))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.CoreCapabilityPrimary.Name.Equals(DefinitionCoreCapabilityNameExact, StringComparison.OrdinalIgnoreCase)) || m.Positions.Any(pp => pp.Join.CoreCapabilitySecondary.Name.Equals(DefinitionCoreCapabilityNameExact, StringComparison.OrdinalIgnoreCase)) || m.Positions.Any(pp => pp.Join.CoreCapabilities.Any(drcc => drcc.Join.Name.Equals(DefinitionCoreCapabilityNameExact, StringComparison.OrdinalIgnoreCase))));

            // Substring form of the core-capability clause above, again ORed across primary,
            // secondary and listed capabilities.
            if (!string.IsNullOrWhiteSpace(DefinitionCoreCapabilityName))
                expression = expression.And(m => m.Positions.Any(pp => pp.Join.CoreCapabilityPrimary.Name.Contains(DefinitionCoreCapabilityName)) || m.Positions.Any(pp => pp.Join.CoreCapabilitySecondary.Name.Contains(DefinitionCoreCapabilityName)) || m.Positions.Any(pp => pp.Join.CoreCapabilities.Any(drcc => drcc.Join.Name.Contains(DefinitionCoreCapabilityName))));

            // Unlike the other definition criteria, the type is read from the position record
            // itself, not from its Join.
            if (!string.IsNullOrWhiteSpace(DefinitionTypeNameExact))
                expression = expression.And(m => m.Positions.Any(pp => pp.Type.Name.Equals(DefinitionTypeNameExact, StringComparison.OrdinalIgnoreCase)));

            if (!string.IsNullOrWhiteSpace(DefinitionTypeName))
                expression = expression.And(m => m.Positions.Any(pp => pp.Type.Name.Contains(DefinitionTypeName)));

            // Contract criteria test the joined contract of each of the person's contract links.
            // Name and description are separate Any clauses, so they may match different
            // contracts.
            if (!string.IsNullOrWhiteSpace(ContractName))
                expression = expression.And(m => m.Contracts.Any(rc => rc.Join.Name.Contains(ContractName)));

            if (!string.IsNullOrWhiteSpace(ContractDescription))
                expression = expression.And(m => m.Contracts.Any(rc => rc.Join.Description.Contains(ContractDescription)));

            // The training type is an enum, so the text criteria are resolved before the tree is
            // built. Every TrainingType value is turned into its description via GetDescription
            // and kept when that description equals TrainingTypeExact ignoring case or contains
            // TrainingType. This runs in memory, so the substring test here is case-sensitive.
            // When both criteria are set, a value qualifies by matching either one.
            if (!string.IsNullOrWhiteSpace(TrainingTypeExact) || !string.IsNullOrWhiteSpace(TrainingType))
            {
                Type trainingType = typeof(TrainingType);
                var trainingTypeValues = Enum.GetValues(trainingType);
                // For example, if the descriptions of two enum values contain the typed text, the
                // array holds those two values, and a person qualifies with any training record of
                // either type. If no description matches, the array is empty and the clause
                // excludes every person.
                var trainingTypeMatches =
                    (from object trainingTypeValue in trainingTypeValues
                    let tt = (TrainingType)trainingTypeValue
                    let description = trainingType.GetDescription(tt.ToString())
                    where
                        (!string.IsNullOrWhiteSpace(TrainingTypeExact) && description.Equals(TrainingTypeExact, StringComparison.OrdinalIgnoreCase))
                        || (!string.IsNullOrWhiteSpace(TrainingType) && description.Contains(TrainingType))
                    select tt).ToArray();
                // trainingTypeMatches is a local array, so, unlike the property-based clauses, its
                // contents are fixed when GetExpression runs. Later changes to TrainingType or
                // TrainingTypeExact do not affect this clause.
                expression = expression.And(m => m.Training.Any(rc => trainingTypeMatches.Contains(rc.Training.Type)));
            }

            // Each training criterion gets its own Training.Any clause, so name, description,
            // number and the two expiry bounds can be met by different training records of the
            // same person.
            if (!string.IsNullOrWhiteSpace(TrainingName))
                expression = expression.And(m => m.Training.Any(rc => rc.Training.Name.Contains(TrainingName)));

            if (!string.IsNullOrWhiteSpace(TrainingDescription))
                expression = expression.And(m => m.Training.Any(rc => rc.Training.Description.Contains(TrainingDescription)));

            // The number is read from the person's training record rather than from the joined
            // Training entity.
            if (!string.IsNullOrWhiteSpace(TrainingNumber))
                expression = expression.And(m => m.Training.Any(rc => rc.Number.Contains(TrainingNumber)));

            // When both bounds are set, the lower and upper tests are separate Any clauses. For
            // example, with From on day 10 and To on day 20, a person whose records expire on days
            // 5 and 25 matches: day 25 meets the lower bound and day 5 the upper, though neither
            // falls inside the range.
            if (TrainingExpiresFrom.HasValue)
                expression = expression.And(m => m.Training.Any(rc => rc.Expires >= TrainingExpiresFrom));

            // The upper bound is inclusive and is compared against the full DateTime value of
            // Expires.
            if (TrainingExpiresTo.HasValue)
                expression = expression.And(m => m.Training.Any(rc => rc.Expires <= TrainingExpiresTo));

            // Matches when any of the person's text entries contains the string; this is how the
            // Comments/Notes criterion is searched.
            if (!string.IsNullOrWhiteSpace(Text))
                expression = expression.And(m => m.Text.Any(rt => rt.Text.Contains(Text)));

            // Custom attribute values are matched through the Name of each joined value.
            if (!string.IsNullOrWhiteSpace(CustomAttributeValue))
                expression = expression.And(m => m.CustomAttributeValues.Any(rcav => rcav.Join.Name.Contains(CustomAttributeValue)));

            // The type check at the top guarantees that TAsset is Person, so this as-cast returns
            // the built expression rather than null.
            return expression as Expression<Func<TAsset, bool>>;
        }
    }
}
