/*
 * Manages records of other instances reached through their API URL: adding, updating and checking
 * them, replacing per-user organization roles, and querying their resources and personnel. Add and
 * Update take the URL together with a username and password, while GetDefault needs only the URL
 * and an optional template flag. The search methods return no results directly; single lookups
 * such as GetResource and GetPerson return typed records.
 */
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Iris.Core.Model
{
    public interface IExternalInstanceService : IModelEntityService<Instance>, IDisposable
    {
        Instance GetDefault(string applicationApiUrl, bool isTemplate = false);
        Instance Add(string applicationApiUrl, string username, string password);
        Instance Update(int instanceId, string applicationApiUrl, string username, string password);

        IEnumerable<UserInstanceOrgRole> ReplaceUserRoles(int instanceId, IEnumerable<UserInstanceOrgRole> userRoles);

        bool Check(int id, bool throwException = false);

        /// <summary>
        /// Each search comes in four forms, taking a single query or a sequence of either
        /// InstanceAssetQuery or InstanceAssetQueryOffset. The single-query forms return void and
        /// the sequence forms return a Task, so only the batch forms can be awaited.
        /// </summary>
        void SearchResources(InstanceAssetQuery query);
        Task SearchResources(IEnumerable<InstanceAssetQuery> queries);

        void SearchResources(InstanceAssetQueryOffset query);
        Task SearchResources(IEnumerable<InstanceAssetQueryOffset> queries);

        InstanceResource GetResource(int instanceId, int resourceId);
        InstanceResourceDefinition GetResourceDefinition(int instanceId, int resourceId, int definitionId);

        void SearchPersonnel(InstanceAssetQuery query);
        Task SearchPersonnel(IEnumerable<InstanceAssetQuery> queries);

        void SearchPersonnel(InstanceAssetQueryOffset query);
        Task SearchPersonnel(IEnumerable<InstanceAssetQueryOffset> queries);

        InstancePerson GetPerson(int instanceId, int personId);
        InstancePersonDefinition GetPersonDefinition(int instanceId, int personId, int definitionId);

        bool IsInitialized(Instance model);
        InstanceApiUser GetApiUser(int instanceId);
        IEnumerable<User> GetUsers();
        IEnumerable<UserInstanceOrgRole> GetUserOrgRoles(int instanceId);
        IEnumerable<InstanceOrg> GetOrgs(int instanceId);
        IEnumerable<InstanceOrg> GetOrgs<TTarget>(int operationId);
        IEnumerable<InstanceOrg> GetOrgs(int targetId, int operationId);
        Role GetApiRole();
    }
}
