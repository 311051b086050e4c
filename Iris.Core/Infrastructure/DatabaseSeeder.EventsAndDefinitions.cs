/*
 * Fills lookup tables through Entity Framework's migration AddOrUpdate, which matches a seed row
 * to a stored row by the given key and then updates it or inserts it, so rows seeded that way are
 * refreshed on reruns rather than duplicated. Logging data comes from enum values: event types
 * from LogEventType descriptions, then events from EventAttribute metadata on LogEvent and
 * CustomLogEvent members. Definition data adds a config row, then seeds statuses, types,
 * categories and further definition tables on the caller's DatabaseContext.
 */
namespace Iris.Core.Infrastructure
{
    using System;
    using System.Data.Entity.Migrations;
    using Iris.Core.Model;
    using Miroro.Common.Core.Infrastructure;
    using Miroro.Common.Core.Model;
    using Miroro.Common.Core.Utility;
    using Belrelin.Core.Model;
    using Belrelin.Core.Model.Resource;

    public sealed partial class DatabaseSeeder: IDatabaseSeeder
    {
        /// <summary>
        /// Rows are matched by question text, so editing a question inserts a new row and leaves
        /// the old one. This method never saves, so the rows stay pending until SaveChanges runs on
        /// the same context.
        /// </summary>
        private void SeedResetQuestions(DatabaseContext context)
        {
            var dbSet = context.Set<ResetQuestion>();
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What was the color of your first car?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What was your high school mascot?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is the name of your high school?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What was the name of your elementary school?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What was the name of your favorite pet?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is your favorite hobby?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is your favorite color?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is your favorite book?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is your favorite sport?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is your favorite TV show?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is your favorite movie?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is the name of your best friend?" });
            dbSet.AddOrUpdate(e => e.Name, new ResetQuestion { Name = "What is your city of birth?" });
        }

        private static void SeedLoggingData(DatabaseContext context)
        {
            // Event types are seeded and saved first, so each event's TypeId, taken from its
            // attribute's EventType, refers to a type row already written.
            SeedEventTypes(context);
            SeedEvents(context);
        }

        private static void SeedEventTypes(DatabaseContext context)
        {
            var eventTypes = context.Set<EventType>();
            var type = typeof(LogEventType);

            foreach (LogEventType enumValue in Enum.GetValues(type))
            {
                // Id is the enum's numeric value and Name is the description read for that member.
                // Matching is by Name, so a stored row whose Name equals that description is
                // updated.
                eventTypes.AddOrUpdate(e => e.Name, new EventType { Id = (int) enumValue, Name = type.GetDescription(enumValue.ToString()) });
            }

            context.SaveChanges();
        }

        private static void SeedEvents(DatabaseContext context)
        {
            var events = context.Set<Event>();

            var type = typeof(LogEvent);
            // Every LogEvent member is considered, but AddOrUpdateEvent drops any member without
            // an EventAttribute.
            foreach (LogEvent eventValue in Enum.GetValues(type))
            {
                AddOrUpdateEvent(events, type, eventValue);
            }

            type = typeof(CustomLogEvent);
            foreach (CustomLogEvent eventValue in Enum.GetValues(type))
            {
                // Only CustomLogEvent values that Event.IsCustomValue accepts are seeded, and the
                // other members of that enum are skipped.
                if (Event.IsCustomValue((int) eventValue))
                {
                    AddOrUpdateEvent(events, type, eventValue);
                }
            }

            context.SaveChanges();
        }

        /// <summary>
        /// The enum value arrives boxed as object so both event enums share one path. The (int)
        /// casts unbox it, which works only for enums whose underlying type is int and throws
        /// InvalidCastException otherwise.
        /// </summary>
        private static void AddOrUpdateEvent(System.Data.Entity.DbSet<Event> events, Type type, object eventValue)
        {
            var attribute = type.GetAttribute<EventAttribute>(eventValue.ToString());
            if (attribute == null)
            {
                return;
            }

            // Unlike the other seeds, events are matched by Id, so an event whose name changes
            // updates its existing row.
            events.AddOrUpdate(e => e.Id, new Event
                                          {
                                              Id = (int) eventValue, Name = attribute.Name,
                                              Message = attribute.Message, TypeId = (int) attribute.EventType,
                                              OperationId = attribute.OperationId
                                          });
        }

        private void SeedDefinitionData(DatabaseContext context)
        {
            // This uses Add rather than AddOrUpdate, so each call inserts another config row named
            // after DefinitionResource.
            context.Set<DefinitionConfig>().Add(new DefinitionConfig { Name = typeof(DefinitionResource).Name });

            // Statuses, types and categories each save their own changes. The final SaveChanges
            // commits the config row and anything the later seeds leave pending.
            SeedDefinitionStatuses(context);
            SeedDefinitionTypes(context);
            SeedCategories(context);
            SeedMissionAreaCoreCapabilities(context);
            SeedKinds(context);
            SeedComponents(context);
            SeedMetrics(context);

            context.SaveChanges();
        }

        private static void SeedDefinitionTypes(DatabaseContext context)
        {
            var dbSet = context.Set<DefinitionType>();

            // Creates "Type 1" through "Type 4" with Order equal to the number, so i = 3 gives
            // Name "Type 3" and Order 3. Each row is saved on its own pass.
            for (var i = 1; i <= 4; i++)
            {
                dbSet.AddOrUpdate(q => q.Name, new DefinitionType { Name = "Type " + i, Order = i });
                context.SaveChanges();
            }
        }

        private static void SeedDefinitionStatuses(DatabaseContext context)
        {
            var dbSet = context.Set<DefinitionStatus>();
            // Draft is the only status with IsPublished false, so Interim Guidance and Obsolete
            // both count as published.
            dbSet.AddOrUpdate(q => q.Name, new DefinitionStatus { Name = "Draft", IsPublished = false });
            dbSet.AddOrUpdate(q => q.Name, new DefinitionStatus { Name = "Published", IsPublished = true });
            dbSet.AddOrUpdate(q => q.Name, new DefinitionStatus { Name = "Interim Guidance", IsPublished = true });
            dbSet.AddOrUpdate(q => q.Name, new DefinitionStatus { Name = "Obsolete", IsPublished = true });
            context.SaveChanges();
        }

        private static void SeedCategories(DatabaseContext context)
        {
            var dbSet = context.Set<Category>();
            // Number does not follow list order. Because matching is by Name, a changed Number
            // updates the stored row on the next run.
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Animal Emergency Response", Number = 1 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Emergency Medical Services", Number = 3 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Fire and HazMat", Number = 4 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Incident Management", Number = 2 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Law Enforcement", Number = 6 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Mass Care", Number = 9 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Medical and Public Health", Number = 12 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Public Works", Number = 7 });
            dbSet.AddOrUpdate(q => q.Name, new Category { Name = "Search and Rescue", Number = 8 });
            context.SaveChanges();
        }
    }
}
