/*
 * Seeds the schema changes for one data migration step. It adds a target, creates an external API
 * role and its grants, and extends existing roles with grants on new targets. It also renames and
 * adds controller action permissions, registers audit events and background tasks, and seeds a
 * usage metric for instance 1. Most writes use EF's AddOrUpdate keyed on a natural key, so running
 * the step again updates matching rows instead of inserting duplicates. Order matters: the new
 * target must be saved before its Id is read back, and the metric type must be saved before the
 * instance metric looks it up.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Iris.Core.Model;
using Iris.Hub.Core.Model;
using SystemTask = System.Threading.Tasks.Task;
using Belrelin.Core.Model.Resource;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using System.Data.SqlTypes;
using System.Linq;
using Miroro.Common.Core.Utility;

namespace Iris.Core.Infrastructure
{
	///<summary>
	///	Initialize the default <see cref="DatabaseContext">Database context</see>
	///	with necessary data to run the application.
	///</summary>
	public sealed partial class DatabaseSeeder : IDatabaseSeeder
	{
		/// <summary>
		/// Works only through the passed context and changes nothing outside it; apart from the two
		/// SaveChanges calls, tracked changes stay pending until the second save.
		/// </summary>
		private void DataMigration3( DatabaseContext context )
		{
			// Set the target name on existing targets
			var targetMap = context.Set<Target>().ToDictionary( m => m.Type, m => m.Id );

			// Add these new targets
			var instanceTypeString = typeof( Iris.Core.Model.WebEoc );
			// Matches on Type, so an existing target row for this type only gets its Name
			// refreshed from the type's description, and a missing one is inserted.
			context.Set<Target>().AddOrUpdate(
				m => m.Type,
				new Target()
				{
					Name = instanceTypeString.GetDescription(),
					Type = instanceTypeString.Name
				}
			);
			// The save gives the new target a database Id, and the map is rebuilt so later lookups
			// by type name find it; without this, targetMap lookups for the new type would throw
			// KeyNotFoundException. ToDictionary also throws if two targets share a Type.
			context.SaveChanges();
			targetMap = context.Set<Target>().ToDictionary( m => m.Type, m => m.Id );

			// Set default WebEOC permissions
			var roleName = _appSettings.GetValue( CustomSettings.ExternalApiRoleName, "External IRIS API" );
			// Picks non-reserved roles that can update (or do everything to) either every target
			// or the User target. The query is deferred and only runs when the loop below
			// enumerates it, and Distinct gives each role once.
			var adminRoleIds = context.Set<RolePermission>().Where( rp => !rp.Parent.IsReserved && ( ( rp.TargetId == Target.AllTargetsId || rp.Target.Type == typeof( Iris.Core.Model.User ).Name ) && ( rp.OperationId == (int)OperationType.All || rp.OperationId == (int)OperationType.Update ) ) ).Select( rp => rp.ParentId ).Distinct();
			// Same filter as above, but for roles that can update resources; these later receive
			// full rights on the new target.
			var roleIds = context.Set<RolePermission>().Where( rp => !rp.Parent.IsReserved && ( ( rp.TargetId == Target.AllTargetsId || rp.Target.Type == typeof( Iris.Core.Model.Resource ).Name ) && ( rp.OperationId == (int)OperationType.All || rp.OperationId == (int)OperationType.Update ) ) ).Select( rp => rp.ParentId ).Distinct();

			// The role name comes from settings, falling back to the literal default when the
			// setting is absent, and the rebuilt map includes the newly saved target.
			CreateRole(
				context,
				roleName,
				true,
				targetMap,
				new Dictionary<Type, OperationType[]>()
				{
					{ typeof( Instance ),		new[] { OperationType.All } },
					{ typeof( Org ),			new[] { OperationType.All } },
					{ typeof( Iris.Core.Model.Resource ),		new[] { OperationType.All } }
				}
			);

			foreach ( var roleId in adminRoleIds )
			{
				// The composite match on parent, target and operation means a role that already
				// holds this grant is updated rather than given a second copy. For example, a role
				// with Update on User receives All on the Instance target.
				context.Set<RolePermission>().AddOrUpdate(
					rp => new { rp.ParentId, rp.TargetId, rp.OperationId },
					new RolePermission()
					{
						RoleId = roleId,
						TargetId = targetMap[typeof( Instance ).Name],
						OperationId = (int)OperationType.All,
					}
				);
			}

			foreach ( var roleId in roleIds )
			{
				// Each role able to update resources gains All on the target saved above, so that
				// target's Id must already be in targetMap.
				context.Set<RolePermission>().AddOrUpdate(
					rp => new { rp.ParentId, rp.TargetId, rp.OperationId },
					new RolePermission()
					{
						RoleId = roleId,
						TargetId = targetMap[typeof( Iris.Core.Model.WebEoc ).Name],
						OperationId = (int)OperationType.All,
					}
				);
			}

			// Action permissions migrations
			var actionPermissions = context.Set<ActionPermission>();
			// Renames tracked entities in place; the change is written by the later SaveChanges
			// rather than here.
			foreach ( var actionPermission in actionPermissions.Where( m => m.Area == "" && m.Controller == "ProductInstallation" ) )
			{
				actionPermission.Controller = "Instance";
			}

			// Only rows with an empty Area, controller Home and the old action name are renamed;
			// other Home actions are untouched.
			foreach ( var actionPermission in actionPermissions.Where( m => m.Area == "" && m.Controller == "Home" && m.Action == "NewVersionAvailable" ) )
			{
				actionPermission.Action = "NewReleaseAvailable";
			}

			// The Directory actions use object as the type and no operation, unlike the
			// ExternalInstance actions below, which each map to the matching read, create, update
			// or delete operation on Instance.
			CreateActionPermission( actionPermissions, targetMap, "", "Directory", "Index", typeof( object ), CustomOperationType.None );
			CreateActionPermission( actionPermissions, targetMap, "", "Directory", "View", typeof( object ), CustomOperationType.None );
			CreateActionPermission( actionPermissions, targetMap, "", "Directory", "ExportCsvInstance", typeof( object ), CustomOperationType.None );
			CreateActionPermission( actionPermissions, targetMap, "", "Directory", "ExportCsvSearch", typeof( object ), CustomOperationType.None );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "Index", typeof( Instance ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "View", typeof( Instance ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "Create", typeof( Instance ), CustomOperationType.Create );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "Edit", typeof( Instance ), CustomOperationType.Update );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "Delete", typeof( Instance ), CustomOperationType.Delete );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "Check", typeof( Instance ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "ExportCsv", typeof( Instance ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "ExportCsvSearch", typeof( Instance ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "ExportXml", typeof( Instance ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "", "ExternalInstance", "ExportXmlSearch", typeof( Instance ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "", "Resource", "ViewExternal", typeof( Iris.Core.Model.Resource ), CustomOperationType.Read );
			CreateActionPermission( actionPermissions, targetMap, "DefinitionResource", "Definition", "ViewExternal", typeof( DefinitionResource ), CustomOperationType.Read );
      // Viewing, checking and sending require Read on the new target, while the two purge actions
      // below require Delete on Org instead.
      CreateActionPermission( actionPermissions, targetMap, "", "WebEoc", "Index", typeof( Iris.Core.Model.WebEoc ), CustomOperationType.Read );
      CreateActionPermission( actionPermissions, targetMap, "", "WebEoc", "Check", typeof( Iris.Core.Model.WebEoc ), CustomOperationType.Read );
      CreateActionPermission( actionPermissions, targetMap, "", "WebEoc", "Send", typeof( Iris.Core.Model.WebEoc ), CustomOperationType.Read );
      CreateActionPermission( actionPermissions, targetMap, "", "WebEoc", "SendAll", typeof( Iris.Core.Model.WebEoc ), CustomOperationType.Read );
      CreateActionPermission( actionPermissions, targetMap, "", "WebEoc", "Purge", typeof( Iris.Core.Model.Org ), CustomOperationType.Delete );
			CreateActionPermission( actionPermissions, targetMap, "", "WebEoc", "PurgeAll", typeof( Iris.Core.Model.Org ), CustomOperationType.Delete );

			// Audit logs
			var events = context.Set<Event>();
			// Registers the log-viewing events from the shared event set before the
			// application-specific ones.
			AddOrUpdateEvent( events, typeof( LogEvent ), LogEvent.ViewLogs );
			AddOrUpdateEvent( events, typeof( LogEvent ), LogEvent.ViewLog );

			// IRIS audit logs
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiAuthenticationFailure );
			// One event per version 1 API endpoint, followed by the two events for sent and purged
			// data.
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetInstance );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetOrgs );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetResourceHeaders );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetOrgResourceHeaders );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1SearchResourceHeaders );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1SearchOrgResourceHeaders );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1SearchAdvancedResourceHeaders );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetResources );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetOrgResources );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1SearchResources );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1SearchOrgResources );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1SearchAdvancedResources );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetResource );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.ApiV1GetResourceDefinition );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.WebEocSentData );
			AddOrUpdateEvent( events, typeof( CustomLogEvent ), CustomLogEvent.WebEocPurgedData );

			// Background tasks
			context.Set<ScheduledTask>().AddOrUpdate(
				m => m.Name,
				new ScheduledTask( typeof( IReleaseHubClient ),			DateTime.Now, _appSettings.GetValue( CustomSettings.ReleaseCheckInterval, 4.00 ) ),
				new ScheduledTask( typeof( IInstanceHubClient ),		DateTime.Now, _appSettings.GetValue( CustomSettings.MetricsSendInterval, 168.00 ) ),
				new ScheduledTask( typeof( IDefinitionBelrelinClient ),		DateTime.Now, _appSettings.GetValue( CustomSettings.DefinitionServiceRefreshInterval, 2.00 ) )
			);

		 {
            // The scheduled tasks above are matched by Name; each starts at the current time and
            // takes its interval from settings, using the given default when the setting is
            // absent.
            var metricDbSet = context.Set<MetricType>();
            // The metric's Name is the enum member's name, and its Description is looked up from
            // that member.
            var metricType = MetricTypeValue.TotalApiUsers.ToString();
            metricDbSet.AddOrUpdate(q => q.Name,
                new MetricType
                {
                    Name = metricType,
                    Description = typeof( MetricTypeValue ).GetDescription( metricType )
                });
            // This save assigns the metric type's Id that the Single query below reads. It also
            // writes every change still pending from the grants, renames, events and tasks above.
            context.SaveChanges();
            var instanceMetricDbSet = context.Set<InstanceMetric>();
            // Matches on ParentId and JoinId. Both Single calls throw if instance 1 or the metric
            // type is missing or duplicated. IsSending is copied from instance 1, the counters
            // start at zero, and Updated is set to the smallest SQL Server datetime value.
            instanceMetricDbSet.AddOrUpdate(m=> new {m.ParentId, m.JoinId},
                 new InstanceMetric
                 {
                     InstanceId = 1,
                     MetricId = metricDbSet.Where(mt => mt.Name == metricType).Select(mt => mt.Id).Single(),
                     IsSending = context.Set<Instance>().Where(i => i.Id == 1).Select(i => i.IsSending).Single(),
                     Total = 0,
                     TotalUpdates = 0,
                     Updated = SqlDateTime.MinValue.Value,
                     IpAddress = "N/A"
                 });
            }
		}
	}
}
