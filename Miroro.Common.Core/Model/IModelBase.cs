/*
 * Declares the model contracts. Every model reports its type and key values, a child adds a parent
 * id and parent entity, and a join child also adds a join id and join entity. IModelChildEntity
 * combines a child with an entity that has its own id and name.
 */
using System;

namespace Miroro.Common.Core.Model 
{
	public interface IModelBase
	{
		#region Public Methods

		Type GetModelType();
		object[] GetKeyValues();

		#endregion
	}
	
	
	public interface IModelChild : IModelBase
	{
		#region Properties

		int ParentId { get; set; }
		IModelEntity Parent { get; set; }

		#endregion
	}


	public interface IModelChildEntity : IModelChild, IModelEntity
	{
	}


	public interface IModelChildJoin : IModelChild, IModelBase
	{
		#region Properties

		int JoinId { get; set; }
		IModelEntity Join { get; set; }

		#endregion
	}
}
