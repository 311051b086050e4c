using System;

namespace Miroro.Common.Core.Model
{


	//indicates model is not to be mapped to DB
	[AttributeUsage(AttributeTargets.Class)]
	public class IgnoreModelAttribute : Attribute
	{
		public IgnoreModelAttribute() : base() { }
	}

	//indicates model property is verbose and should be excluded when copying an entity
	[AttributeUsage(AttributeTargets.Property)]
	public class IgnoreValueAttribute : Attribute
	{
		public IgnoreValueAttribute() : base() { }
	}

	//indicates view model service is not to be mapped to a default controller
	[AttributeUsage(AttributeTargets.Class)]
	public class IgnoreServiceAttribute : Attribute
	{
		public IgnoreServiceAttribute() : base() { }
	}

	//indicates view options for a given property
	[AttributeUsage(AttributeTargets.Property)]
	public class ViewOptionsAttribute : Attribute
	{
		/// <summary>
		/// Null when not set.
		/// </summary>
		public string Tooltip { get; set; }
		/// <summary>
		/// Defaults to 0 when not set.
		/// </summary>
		public int TabIndex { get; set; }
		public ViewOptionsAttribute() : base() { }
	}
}
