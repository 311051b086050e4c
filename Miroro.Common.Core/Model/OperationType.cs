/*
 * Lists operation kinds with explicit values 0 to 5, which LogEvent casts to int for its operation
 * ids.
 */
namespace Miroro.Common.Core.Model
{
	public enum OperationType
	{
		None = 0,
		All = 1,
		Create = 2,
		Read = 3,
		Update = 4,
		Delete = 5
	}
}
