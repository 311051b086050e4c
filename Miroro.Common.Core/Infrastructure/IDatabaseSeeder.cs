/*
 * Declares one seeding step that fills a given database context.
 */
namespace Miroro.Common.Core.Infrastructure
{
	public interface IDatabaseSeeder
	{
		void Seed(DatabaseContext context);
	}
}
