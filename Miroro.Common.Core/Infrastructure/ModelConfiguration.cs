namespace Miroro.Common.Core.Infrastructure
{
	/// <summary>
	/// Holds the fluent configuration of entity types, looked up by DatabaseContext as ConfigureEntity(EntityTypeConfiguration&lt;T&gt;).
	/// </summary>
	public static class ModelConfiguration
	{
	}
}
