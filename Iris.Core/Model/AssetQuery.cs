/*
 * Describes an asset search as a set of optional criteria: organization ids, name, status,
 * mutual-aid readiness, and text fields for an asset's home and present locations. GetExpression
 * turns whichever criteria are filled in into one LINQ predicate, joining them with AND. The other
 * members work from the same property values: GetHashCode folds them into one number, Equals
 * compares those numbers, ToString lists the names of the filled-in criteria, and ToDictionary
 * exposes every public property by name. Copy(AssetQuery) duplicates the criteria, and derived
 * types supply the parameterless Copy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Linq.Expressions;
using System.Text;
using LinqKit;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Abstract base holding the shared criteria; derived types must implement Copy() and can
    /// override GetExpression and Copy(AssetQuery) to add their own filters.
    /// </summary>
    public abstract class AssetQuery
    {
        #region Properties

        /// <summary>
        /// Organization ids to restrict the search to. A null or empty list adds no organization
        /// filter, and a list containing 1 lets every asset pass that filter.
        /// </summary>
        [Display(Name = "Organizations")]
        [ViewOptions(Tooltip = "Select the Organizations you wish to search within.")]
        public IList<int> OrgIds { get; set; }

        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Name you wish to search for.")]
        public string Name { get; set; }

        /// <summary>
        /// Matched against the asset's status name as a whole value, ignoring case.
        /// </summary>
        [Display(Name = "Status")]
        [ViewOptions(Tooltip = "Select a Status you wish to search for.  Example:  Available, In Use, Out of Service, Decomissioned, ETC.")]
        public string StatusNameExact { get; set; }

        /// <summary>
        /// Matched as a substring of the asset's status name, unlike StatusNameExact.
        /// </summary>
        [Display(Name = "Status")]
        [ViewOptions(Tooltip = "Enter a Status  you wish to search for.  Example:  Available, In Use, Out of Service, Decomissioned, ETC.")]
        public string StatusName { get; set; }

        /// <summary>
        /// Null means "don't filter"; true or false requires the asset's flag to equal that value.
        /// </summary>
        [Display(Name = "Mutual Aid Ready")]
        [ViewOptions(Tooltip = "Enter a Mutual Aid Ready Status you wish to search for.")]
        public bool? IsMutualAidReady { get; set; }

        /// <summary>
        /// The HomeLocation* criteria each test one field of the asset's home location by
        /// substring, and are skipped when null or whitespace.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Location Name to search for.")]
        public string HomeLocationName { get; set; }

        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Location Description to search for.")]
        public string HomeLocationDescription { get; set; }

        [Display(Name = "Address")]
        [ViewOptions(Tooltip = "Enter a Location Street address to search for.")]
        public string HomeLocationAddress { get; set; }

        [Display(Name = "City")]
        [ViewOptions(Tooltip = "Enter a Location City to search for.")]
        public string HomeLocationCity { get; set; }

        [Display(Name = "County")]
        [ViewOptions(Tooltip = "Enter a Location County to search for.")]
        public string HomeLocationCounty { get; set; }

        [Display(Name = "State/Province")]
        [ViewOptions(Tooltip = "Enter a Location State/Province to search for.")]
        public string HomeLocationStateOrProvince { get; set; }

        [Display(Name = "Postal Code")]
        [ViewOptions(Tooltip = "Enter a Location Postal Code to search for.")]
        public string HomeLocationPostalCode { get; set; }

        [Display(Name = "Response Region")]
        [ViewOptions(Tooltip = "Enter a Location Response Region to search for.")]
        public string HomeLocationResponseRegion { get; set; }

        /// <summary>
        /// The PresentLocation* criteria mirror the HomeLocation* ones but test the asset's present
        /// location.
        /// </summary>
        [Display(Name = "Name")]
        [ViewOptions(Tooltip = "Enter a Location to search for.")]
        public string PresentLocationName { get; set; }

        [Display(Name = "Description")]
        [ViewOptions(Tooltip = "Enter a Location Description to search for.")]
        public string PresentLocationDescription { get; set; }

        [Display(Name = "Address")]
        [ViewOptions(Tooltip = "Enter a Location Street address to search for.")]
        public string PresentLocationAddress { get; set; }

        [Display(Name = "City")]
        [ViewOptions(Tooltip = "Enter a Location City to search for.")]
        public string PresentLocationCity { get; set; }

        [Display(Name = "County")]
        [ViewOptions(Tooltip = "Enter a Location County to search for.")]
        public string PresentLocationCounty { get; set; }

        [Display(Name = "State/Province")]
        [ViewOptions(Tooltip = "Enter a Location State/Province to search for.")]
        public string PresentLocationStateOrProvince { get; set; }

        [Display(Name = "Postal Code")]
        [ViewOptions(Tooltip = "Enter a Location Postal Code to search for.")]
        public string PresentLocationPostalCode { get; set; }

        [Display(Name = "Response Region")]
        [ViewOptions(Tooltip = "Enter a Location Response Region to search for.")]
        public string PresentLocationResponseRegion { get; set; }

        #endregion Properties

        #region Constructors

        public AssetQuery()
        {
            // Starts with an empty list so that code reading OrgIds does not meet null on a query
            // built this way.
            OrgIds = new List<int>();
        }

        public AssetQuery(IList<int> orgIds, string name, string statusNameExact, string statusName, bool? isMutualAidReady,
            string homeLocationName, string homeLocationDescription, string homeLocationAddress,
            string homeLocationCity, string homeLocationCounty, string homeLocationStateOrProvince,
            string homeLocationPostalCode, string homeLocationResponseRegion, string presentLocationName,
            string presentLocationDescription, string presentLocationAddress, string presentLocationCity,
            string presentLocationCounty, string presentLocationStateOrProvince, string presentLocationPostalCode,
            string presentLocationResponseRegion)
        {
            // The caller's list is stored by reference and may be null; later changes to that list
            // change this query.
            OrgIds = orgIds;
            Name = name;
            StatusNameExact = statusNameExact;
            StatusName = statusName;
            IsMutualAidReady = isMutualAidReady;
            HomeLocationName = homeLocationName;
            HomeLocationDescription = homeLocationDescription;
            HomeLocationAddress = homeLocationAddress;
            HomeLocationCity = homeLocationCity;
            HomeLocationCounty = homeLocationCounty;
            HomeLocationStateOrProvince = homeLocationStateOrProvince;
            HomeLocationPostalCode = homeLocationPostalCode;
            HomeLocationResponseRegion = homeLocationResponseRegion;
            PresentLocationName = presentLocationName;
            PresentLocationDescription = presentLocationDescription;
            PresentLocationAddress = presentLocationAddress;
            PresentLocationCity = presentLocationCity;
            PresentLocationCounty = presentLocationCounty;
            PresentLocationStateOrProvince = presentLocationStateOrProvince;
            PresentLocationPostalCode = presentLocationPostalCode;
            PresentLocationResponseRegion = presentLocationResponseRegion;
        }

        #endregion

        /// <summary>
        /// Derived types return a new query of their own type with the same criteria.
        /// </summary>
        public abstract AssetQuery Copy();

        public virtual void Copy(AssetQuery sourceQuery)
        {
            // Rejects null with an InvalidCastException rather than an ArgumentNullException.
            if (sourceQuery == null || !(sourceQuery is AssetQuery))
            {
                throw (new InvalidCastException("Query was expected to be non-null and of type: " +
                                                typeof (AssetQuery).Name));
            }

            // Copy object
            // Can remove the object reference check since it already checks for null and an invalid cast would have already
            // been thrown
            var source = sourceQuery;

            // ToList makes a separate list, so changes to either query's OrgIds do not reach the
            // other; a null source list becomes an empty one.
            OrgIds = source.OrgIds != null ? source.OrgIds.ToList() : new List<int>();
            // Strings and the nullable bool are immutable, so plain assignment is enough for the
            // remaining fields.
            Name = source.Name;
            StatusNameExact = source.StatusNameExact;
            StatusName = source.StatusName;
            IsMutualAidReady = source.IsMutualAidReady;
            HomeLocationName = source.HomeLocationName;
            HomeLocationDescription = source.HomeLocationDescription;
            HomeLocationAddress = source.HomeLocationAddress;
            HomeLocationCity = source.HomeLocationCity;
            HomeLocationCounty = source.HomeLocationCounty;
            HomeLocationStateOrProvince = source.HomeLocationStateOrProvince;
            HomeLocationPostalCode = source.HomeLocationPostalCode;
            HomeLocationResponseRegion = source.HomeLocationResponseRegion;
            PresentLocationName = source.PresentLocationName;
            PresentLocationDescription = source.PresentLocationDescription;
            PresentLocationAddress = source.PresentLocationAddress;
            PresentLocationCity = source.PresentLocationCity;
            PresentLocationCounty = source.PresentLocationCounty;
            PresentLocationStateOrProvince = source.PresentLocationStateOrProvince;
            PresentLocationPostalCode = source.PresentLocationPostalCode;
            PresentLocationResponseRegion = source.PresentLocationResponseRegion;
        }

        #region Query Helper Functions

        #region Object Overrides

        /// <summary>
        /// Combines each criterion with hash = hash * 23 + value hash, starting from 17. Null
        /// criteria are skipped, and an int's hash is its value. For example, OrgIds [2, 5] gives
        /// 17*23+2 = 393, then 393*23+5 = 9044. The reverse order [5, 2] gives 396, then 9110, so
        /// the result depends on id order. A null OrgIds and an empty one give the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = 17;

            // The ids are folded in one by one, so the hash reflects list content, not the list
            // instance.
            if (OrgIds != null && OrgIds.Any())
            {
                foreach (var item in OrgIds)
                {
                    AddHashCode(item, ref hash);
                }
            }

            AddHashCode(Name, ref hash);
            AddHashCode(StatusNameExact, ref hash);
            AddHashCode(StatusName, ref hash);
            AddHashCode(IsMutualAidReady, ref hash);
            AddHashCode(HomeLocationName, ref hash);
            AddHashCode(HomeLocationDescription, ref hash);
            AddHashCode(HomeLocationAddress, ref hash);
            AddHashCode(HomeLocationCity, ref hash);
            AddHashCode(HomeLocationCounty, ref hash);
            AddHashCode(HomeLocationStateOrProvince, ref hash);
            AddHashCode(HomeLocationPostalCode, ref hash);
            AddHashCode(HomeLocationResponseRegion, ref hash);
            AddHashCode(PresentLocationName, ref hash);
            AddHashCode(PresentLocationDescription, ref hash);
            AddHashCode(PresentLocationAddress, ref hash);
            AddHashCode(PresentLocationCity, ref hash);
            AddHashCode(PresentLocationCounty, ref hash);
            AddHashCode(PresentLocationStateOrProvince, ref hash);
            AddHashCode(PresentLocationPostalCode, ref hash);
            AddHashCode(PresentLocationResponseRegion, ref hash);

            return hash;
        }

        /// <summary>
        /// Two objects count as equal when they are non-null and their hash codes match; the other
        /// object's type and individual fields are not compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            return (!Equals(obj, null) && GetHashCode() == obj.GetHashCode());
        }

        /// <summary>
        /// Builds a comma-separated list of the names, not the values, of the filled-in criteria,
        /// in declaration order. For example, OrgIds [3] plus Name "x" gives "OrgIds, Name".
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            // The type argument is AssetQuery, so only base-class criteria are listed here unless
            // a derived type adds its own.
            AppendNonEmpty<AssetQuery>(sb, m => m.OrgIds);
            AppendNonEmpty<AssetQuery>(sb, m => m.Name);
            AppendNonEmpty<AssetQuery>(sb, m => m.StatusNameExact);
            AppendNonEmpty<AssetQuery>(sb, m => m.StatusName);
            AppendNonEmpty<AssetQuery>(sb, m => m.IsMutualAidReady);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationName);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationDescription);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationAddress);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationCity);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationCounty);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationStateOrProvince);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationPostalCode);
            AppendNonEmpty<AssetQuery>(sb, m => m.HomeLocationResponseRegion);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationName);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationDescription);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationAddress);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationCity);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationCounty);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationStateOrProvince);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationPostalCode);
            AppendNonEmpty<AssetQuery>(sb, m => m.PresentLocationResponseRegion);

            return sb.ToString();
        }
        #endregion

        #region Dictionary
        /// <summary>
        /// Reads the public properties of the runtime type by reflection, so a derived query's
        /// extra properties appear too. Values are boxed as they stand.
        /// </summary>
        public IDictionary<string, object> ToDictionary()
        {
            // OrgIds is left out here and added below as text.
            var dictionary = GetType()
                .GetProperties()
                .Where(p => p.Name != "OrgIds")
                .Select(p => new KeyValuePair<string, object>(p.Name, p.GetValue(this)))
                .ToDictionary(kvp => kvp.Key, kvp => kvp.Value);

            // Add additional fields to the dictionary
            dictionary["OrgIds"] = OrgIds != null ? string.Join(",", OrgIds) : string.Empty; 

            // OrgIds [1, 4] is stored as "1,4", and a null list as an empty string.
            return dictionary;
        }
        #endregion

        /// <summary>
        /// Builds an expression suited to IQueryable providers. Each lambda reads the criteria
        /// through this instance, so the values are read when the expression is evaluated. The
        /// blank checks, though, decide only at build time which clauses are included.
        /// </summary>
        public virtual Expression<Func<TAsset, bool>> GetExpression<TAsset>()
            where TAsset : Asset
        {
            // Seeded with true so that a query with no criteria matches every asset and each And
            // narrows from there.
            var predicate = PredicateBuilder.New<TAsset>(true);

            if (OrgIds != null && OrgIds.Any())
            {
                // Any asset passes if the list holds 1; otherwise its OrgId must be in the list.
                predicate = predicate.And(m => OrgIds.Contains(1) || OrgIds.Contains(m.OrgId));
            }

            // Null, empty and whitespace-only strings count as "no criterion", so entering spaces
            // does not filter on spaces.
            if (!String.IsNullOrWhiteSpace(Name))
            {
                predicate = predicate.And(m => m.Name.Contains(Name));
            }

            if (!String.IsNullOrWhiteSpace(StatusNameExact))
            {
                // A case-insensitive whole-value comparison, unlike the Contains used for
                // StatusName.
                predicate = predicate.And(m => m.Status.Name.Equals(StatusNameExact, StringComparison.OrdinalIgnoreCase));
            }

            if (!String.IsNullOrWhiteSpace(StatusName))
            {
                predicate = predicate.And(m => m.Status.Name.Contains(StatusName));
            }

            if (IsMutualAidReady != null)
            {
                // Comparing the nullable property keeps the filter working whether the asset's
                // flag is nullable or not.
                predicate = predicate.And(m => m.IsMutualAidReady == IsMutualAidReady);
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationName))
            {
                // Navigates through HomeLocation, so the asset must carry its home location for
                // this clause to be evaluated.
                predicate = predicate.And(m => m.HomeLocation.Name.Contains(HomeLocationName));
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationDescription))
            {
                predicate = predicate.And(m => m.HomeLocation.Description.Contains(HomeLocationDescription));
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationAddress))
            {
                predicate = predicate.And(m => m.HomeLocation.Address.Contains(HomeLocationAddress));
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationCity))
            {
                predicate = predicate.And(m => m.HomeLocation.City.Contains(HomeLocationCity));
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationCounty))
            {
                predicate = predicate.And(m => m.HomeLocation.County.Contains(HomeLocationCounty));
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationStateOrProvince))
            {
                predicate =
                    predicate.And(m => m.HomeLocation.StateOrProvince.Contains(HomeLocationStateOrProvince));
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationPostalCode))
            {
                predicate = predicate.And(m => m.HomeLocation.PostalCode.Contains(HomeLocationPostalCode));
            }

            if (!String.IsNullOrWhiteSpace(HomeLocationResponseRegion))
            {
                predicate =
                    predicate.And(m => m.HomeLocation.ResponseRegion.Contains(HomeLocationResponseRegion));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationName))
            {
                // Navigates through PresentLocation, so the asset must carry its present location
                // for this clause to be evaluated.
                predicate = predicate.And(m => m.PresentLocation.Name.Contains(PresentLocationName));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationDescription))
            {
                predicate =
                    predicate.And(m => m.PresentLocation.Description.Contains(PresentLocationDescription));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationAddress))
            {
                predicate = predicate.And(m => m.PresentLocation.Address.Contains(PresentLocationAddress));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationCity))
            {
                predicate = predicate.And(m => m.PresentLocation.City.Contains(PresentLocationCity));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationCounty))
            {
                predicate = predicate.And(m => m.PresentLocation.County.Contains(PresentLocationCounty));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationStateOrProvince))
            {
                predicate =
                    predicate.And(m => m.PresentLocation.StateOrProvince.Contains(PresentLocationStateOrProvince));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationPostalCode))
            {
                predicate =
                    predicate.And(m => m.PresentLocation.PostalCode.Contains(PresentLocationPostalCode));
            }

            if (!String.IsNullOrWhiteSpace(PresentLocationResponseRegion))
            {
                predicate =
                    predicate.And(m => m.PresentLocation.ResponseRegion.Contains(PresentLocationResponseRegion));
            }

            // The combined predicate can be passed to Where on a set of TAsset.
            return predicate;
        }
        #endregion

        #region Helper functions

        /// <summary>
        /// Null values leave hash unchanged, so a null criterion and an absent one contribute the
        /// same.
        /// </summary>
        protected static void AddHashCode(Object obj, ref int hash)
        {
            if (obj != null)
            {
                // For example, with hash 17 and an object whose hash is 4, this yields 17*23+4 =
                // 395.
                hash = (hash*23) + obj.GetHashCode();
            }
        }

        /// <summary>
        /// Appends the property name from a member-access lambda when that property's current value
        /// is non-empty. Lambdas whose body is not a property access append nothing.
        /// </summary>
        protected void AppendNonEmpty<TQuery>(StringBuilder sb, Expression<Func<TQuery, object>> expression)
            where TQuery : AssetQuery
        {
            // Value type properties are wrapped in a conversion to object
            var unary = expression.Body as UnaryExpression;
            // For a value-type property such as IsMutualAidReady, the lambda body is a Convert to
            // object, so the member access is taken from inside it.
            var member = expression.Body as MemberExpression ?? (unary != null ? unary.Operand as MemberExpression : null);

            // Check if an actual property
            if (member != null)
            {
                // Get value
                var val = expression.Invoke((TQuery)this);

                // Check for null
                if (val == null)
                {
                    // Null values are treated as not filled in.
                    return;
                }

                // If string, check empty
                if (val is string)
                {
                    // Whitespace-only strings count as empty, matching the blank checks in
                    // GetExpression.
                    if (string.IsNullOrWhiteSpace((string)val))
                    {
                        return;
                    }
                }
                // If Enumerable, check if there are any elements
                else if (val is IEnumerable)
                {
                    // Only the first element is requested, so a long collection is not fully
                    // enumerated. The string test must come before this one because a string is
                    // also IEnumerable.
                    var enumerator = ((IEnumerable)val).GetEnumerator();
                    var next = enumerator.MoveNext();
                    if (!next)
                    {
                        return;
                    }
                }
                // Check if zero
                else if (val.ToString() == "0")
                {
                    // A value whose text is "0" counts as empty. A false bool prints "False", so
                    // it is still listed.
                    return;
                }

                // Append Name
                sb.Append(((sb.Length > 0) ? ", " : string.Empty) + member.Member.Name);
            }
        }
        #endregion
    }
}
