/*
 * Serves as the base for clients that reach one external instance. It holds the instance and API
 * user, and at construction builds two-way maps between the instance's external org ids and
 * internal org ids. Subclasses implement the search, fetch, check and dispose members. They use
 * the protected helpers to translate org ids, sort keys and text-type descriptions between the two
 * sides. The text-type lookup tables are built on first use and then cached in fields, not built
 * in the constructor.
 */
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Utility;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Iris.Core.Infrastructure
{
    internal abstract class ExternalInstanceIrisClientBase : IExternalInstanceIrisClientBase, IDisposable
    {

        protected readonly Instance _instance;
        protected readonly InstanceApiUser _apiUser;
        protected readonly IDictionary<int, int> _externalToInternalOrgIdMap;
        protected readonly IDictionary<int, int> _internalToExternalOrgIdMap;

        /// <summary>
        /// These stay null until GetTextTypeFromDescription first asks for that enum type, then
        /// hold the description-to-member table for later calls.
        /// </summary>
        protected IDictionary<string, ResourceTextType> _resourceTextTypeMap;
        protected IDictionary<string, PersonTextType> _personTextTypeMap;

        public abstract bool Check(bool throwException = false);

        public abstract Instance GetInstance();
        public abstract IEnumerable<InstanceOrg> GetInstanceOrgs();

        public abstract IEnumerable<InstanceResourceHeader> SearchResourceHeaders(ResourceQuery query,
            OrderedOffset orderedOffset);
        public abstract InstanceResource GetResource(int resourceId);
        public abstract InstanceResourceDefinition GetResourceDefinition(int resourceId, int definitionId);


        public abstract IEnumerable<InstancePersonHeader> SearchPersonHeaders(PersonQuery query,
            OrderedOffset orderedOffset);
        public abstract InstancePerson GetPerson(int personId);
        public abstract InstancePersonDefinition GetPersonDefinition(int personId, int definitionId);


        public abstract void Dispose();

        #region ctors

        public ExternalInstanceIrisClientBase(Instance instance, InstanceApiUser apiUser, IEnumerable<InstanceOrg> instanceOrgs)
        {
            _instance = instance;
            _apiUser = apiUser;
            // Only orgs whose ParentId equals this instance's Id are mapped. A repeated ExternalId
            // among them makes ToDictionary throw here.
            _externalToInternalOrgIdMap = instanceOrgs.Where(io => io.ParentId == _instance.Id).ToDictionary(io => io.ExternalId, io => io.Id);
            // Reversing the map needs the internal Ids to be unique as well, or this throws.
            _internalToExternalOrgIdMap = _externalToInternalOrgIdMap.ToDictionary(kvp => kvp.Value, kvp => kvp.Key);
        }

        #endregion

        #region protected helper methods

        /// <summary>
        /// The method is a lazy iterator, so nothing is looked up until the result is enumerated. A
        /// null input yields an empty sequence, and ids with no mapping are dropped rather than
        /// returned.
        /// </summary>
        protected IEnumerable<int> ConvertToExternalOrgIds(IEnumerable<int> internalOrgIds)
        {
            if (internalOrgIds != null)
            foreach (int oid in internalOrgIds)
            {
                if (_internalToExternalOrgIdMap.ContainsKey(oid))
                    yield return _internalToExternalOrgIdMap[oid];
            }
        }

        /// <summary>
        /// An unmapped id returns 0 instead of throwing, and ConvertToInternalOrgId below does the
        /// same.
        /// </summary>
        protected int ConvertToExternalOrgId(int internalOrgId)
        {
            if (!_internalToExternalOrgIdMap.ContainsKey(internalOrgId))
                return 0;
            return _internalToExternalOrgIdMap[internalOrgId];
        }
        
        protected int ConvertToInternalOrgId(int externalOrgId)
        {
            if (!_externalToInternalOrgIdMap.ContainsKey(externalOrgId))
                return 0;
            return _externalToInternalOrgIdMap[externalOrgId];
        }

        /// <summary>
        /// Matching is case-insensitive. For example, "OrgName" gives "org", "AssetName" gives
        /// "name", and "InstanceName" or a blank value gives an empty string. Any other value is
        /// returned unchanged, with its original casing.
        /// </summary>
        protected static string TranslateOrder(string order)
        {
            if (string.IsNullOrWhiteSpace(order))
                return string.Empty;
            switch (order.ToLower())
            {
                case "instancename": return string.Empty;
                case "orgname": return "org";
                case "assetname": return "name";
                default: return order;
            }
        }

        /// <summary>
        /// The description string is matched exactly against each enum member's description. Only
        /// ResourceTextType and PersonTextType are handled. Any other TTextType, or a description
        /// with no match, yields default(TTextType).
        /// </summary>
        protected TTextType GetTextTypeFromDescription<TTextType>(string description) where TTextType : struct
        {
            IDictionary<string, TTextType> descriptionMap = null;
            var resourceTextTypeType = typeof(ResourceTextType);
            var personTextTypeType = typeof(PersonTextType);
            if (typeof(TTextType) == resourceTextTypeType)
            {
                if (_resourceTextTypeMap == null)
                {
                    // If two members share a description, ToDictionary throws and the cache stays
                    // null.
                    _resourceTextTypeMap = Enum.GetValues(resourceTextTypeType).Cast<ResourceTextType>().Select(ttv => ttv)
                        .ToDictionary(ttv => resourceTextTypeType.GetDescription(ttv.ToString()), ttv => ttv);
                }
                // This cast succeeds because TTextType is ResourceTextType in this branch.
                descriptionMap = (IDictionary<string, TTextType>)_resourceTextTypeMap;
            }
            else if (typeof(TTextType) == typeof(PersonTextType))
            {
                if (_personTextTypeMap == null)
                {
                    _personTextTypeMap = Enum.GetValues(personTextTypeType).Cast<PersonTextType>().Select(ttv => ttv)
                        .ToDictionary(ttv => personTextTypeType.GetDescription(ttv.ToString()), ttv => ttv);
                }
                descriptionMap = (IDictionary<string, TTextType>)_personTextTypeMap;
            }

            if (descriptionMap != null && descriptionMap.ContainsKey(description))
                return descriptionMap[description];

            return default(TTextType);
        }

        #endregion

    }
}
