/*
 * Declares a disposable client for another Iris instance. It checks the instance, reads the
 * instance and its orgs, and searches and fetches resources and people along with their
 * definitions.
 */
namespace Iris.Core.Infrastructure
{

    public interface IExternalInstanceIrisClientBase : System.IDisposable
    {
        bool Check(bool throwException = false);
        Iris.Hub.Core.Model.Instance GetInstance();
        System.Collections.Generic.IEnumerable<Iris.Core.Model.InstanceOrg> GetInstanceOrgs();
        System.Collections.Generic.IEnumerable<Iris.Core.Model.InstanceResourceHeader> SearchResourceHeaders(Iris.Core.Model.ResourceQuery query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        /// <summary>
        /// Single items are fetched by id. A definition is fetched by the owning item's id plus the
        /// definition id.
        /// </summary>
        Iris.Core.Model.InstanceResource GetResource(int resourceId);
        Iris.Core.Model.InstanceResourceDefinition GetResourceDefinition(int resourceId, int definitionId);
        System.Collections.Generic.IEnumerable<Iris.Core.Model.InstancePersonHeader> SearchPersonHeaders(Iris.Core.Model.PersonQuery query, Miroro.Common.Core.Utility.OrderedOffset orderedOffset);
        Iris.Core.Model.InstancePerson GetPerson(int personId);
        Iris.Core.Model.InstancePersonDefinition GetPersonDefinition(int personId, int definitionId);
    }
    /// <summary>
    /// Adds Update and the scheduled-task contract on top of the base client. Code that only reads
    /// from a remote instance can depend on the base interface without the scheduling members.
    /// </summary>
    public interface IExternalInstanceIrisClient : Iris.Core.Infrastructure.IExternalInstanceIrisClientBase, System.IDisposable, Miroro.Common.Core.Infrastructure.IScheduledTask
    {
        void Update();
    }
}
