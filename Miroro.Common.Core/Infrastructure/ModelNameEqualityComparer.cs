using System;
using System.Collections.Generic;

using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	/// <summary>
	/// Generic comparer that uses only names.
	/// </summary>
	public class ModelNameEqualityComparer<TModel> : IEqualityComparer<TModel> where TModel : ModelBase, IModelEntity
	{
		/// <summary>
		/// Check for equality by name.
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		public bool Equals(TModel x, TModel y)
		{
			// Two nulls are never equal here.
			return x != null && y != null && string.Equals(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Get hash code based on name.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public int GetHashCode(TModel obj)
		{
			// Lower-casing keeps the hash consistent with the case-insensitive Equals, so "Foo"
			// and "FOO" hash alike. A null obj or Name throws.
			return obj.Name.ToLower().GetHashCode();
		}
	}
}
