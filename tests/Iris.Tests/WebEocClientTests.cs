/*
 * Checks how WebEocClient's private InitializeDataOperations assigns a pending operation to each
 * resource record. It sets this up in an in-memory repository: resources in a covered and an
 * uncovered org, existing sync records with a shared LastSent, and update logs timed around that
 * moment. It calls the method through reflection and reads back one OperationId per InternalIds.
 * The expected result is Create for an unsent resource, Update for one edited after LastSent, and
 * nothing for one edited before it. Sync records whose id matches no resource get Delete.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Belrelin.Core.Model.Resource;
using Iris.Core.Infrastructure;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Xunit;

namespace Iris.Tests
{
    public class WebEocClientTests
    {
        /// <summary>
        /// Every child collection is an empty list and no definition capability is set, so the
        /// resources differ only in their OrgId.
        /// </summary>
        private static Resource AddResource(IRepository repository, Org org) => repository.Add(new Resource
        {
            OrgId = org.Id,
            Definition = new DefinitionResource { CoreCapabilities = new List<DefinitionResourceCoreCapability>() },
            Certifications = new List<ResourceCertification>(), Contacts = new List<ResourceContact>(),
            ContactGroups = new List<ResourceContactGroup>(), Contracts = new List<ResourceContract>(),
            CustomAttributeValues = new List<ResourceCustomAttributeValue>(), Links = new List<ResourceLink>()
        });

        /// <summary>
        /// Builds a Resource-type WebEocData record under the given WebEoc, keyed by the resource
        /// id as a string in InternalIds, with the given pending operation and send time.
        /// </summary>
        private static void AddData(IRepository repository, WebEoc webEoc, Org org, string internalIds, int? operationId, DateTime? lastSent) =>
            repository.Add(new WebEocData { ParentId = webEoc.Id, OrgId = org.Id, Type = WebEocType.Resource, InternalIds = internalIds, OperationId = operationId, LastSent = lastSent });

        [Fact]
        public void QueueAddsNewUpdatesEditedAndDeletesGoneResources()
        {
            var f = new MemoryFixture();
            var repository = f.Repository;
            var lastSent = new DateTime(2024, 1, 1);
            var webEoc = repository.Add(new WebEoc { Name = "EOC" });
            // Only OrgA is joined to the WebEoc, so the OrgB resource is outside its scope and
            // must get no record at all.
            repository.Add(new WebEocOrg { ParentId = webEoc.Id, JoinId = f.OrgA.Id });
            var added = AddResource(repository, f.OrgA);
            var edited = AddResource(repository, f.OrgA);
            var untouched = AddResource(repository, f.OrgA);
            var uncovered = AddResource(repository, f.OrgB);
            AddData(repository, webEoc, f.OrgA, edited.Id.ToString(), null, lastSent);
            AddData(repository, webEoc, f.OrgA, untouched.Id.ToString(), null, lastSent);
            // "99" and "98" match no resource; "98" already has a pending Update and is still
            // expected to become Delete.
            AddData(repository, webEoc, f.OrgA, "99", null, lastSent);
            AddData(repository, webEoc, f.OrgA, "98", (int)OperationType.Update, lastSent);
            var target = repository.Get<Target>(f.AddTarget<Resource>());
            var update = f.AddEvent((int)LogEvent.Update, OperationType.Update);
            // The edit to edited is logged one hour after lastSent and the edit to untouched one
            // hour before it, so only the first should count as a change.
            repository.Add(new Log { Target = target, TargetKeys = edited.Id.ToString(), Event = update, Timestamp = lastSent.AddHours(1) });
            repository.Add(new Log { Target = target, TargetKeys = untouched.Id.ToString(), Event = update, Timestamp = lastSent.AddHours(-1) });

            // The client is built with both orgs, so leaving out OrgB's resource depends on the
            // WebEocOrg join, not on the client's org list.
            typeof(WebEocClient).GetMethod("InitializeDataOperations", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(new WebEocClient(repository, new[] { f.OrgA, f.OrgB }, null, true), new object[] { webEoc });

            // ToDictionary throws on a repeated InternalIds, so this step also requires one record
            // per resource id.
            var operations = repository.GetAll<WebEocData>().ToDictionary(d => d.InternalIds, d => d.OperationId);
            Assert.Equal((int)OperationType.Create, operations[added.Id.ToString()]);
            Assert.Equal((int)OperationType.Update, operations[edited.Id.ToString()]);
            Assert.Null(operations[untouched.Id.ToString()]);
            Assert.Equal((int)OperationType.Delete, operations["99"]);
            Assert.Equal((int)OperationType.Delete, operations["98"]);
            Assert.False(operations.ContainsKey(uncovered.Id.ToString()));
        }
    }
}
