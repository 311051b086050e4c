/*
 * Carries the target, operation and original and new models of a failed permission check, and
 * builds a default message from them when none was given.
 */
using System;
using Miroro.Common.Core.Model;

namespace Miroro.Common.Core.Infrastructure
{
	public class UnauthorizedExceptionBase : Exception
	{
		#region Properties

		public Target Target { get; set; }
		public Operation Operation { get; set; }
		public ModelBase ModelOriginal { get; set; }
		public ModelBase ModelNew { get; set; }

		public override string Message
		{
			get
			{
				// The parameterless constructor passes an empty message, so once Target and
				// Operation are set, the message reads like 'Not authorized to Update a Report',
				// built from their Name values.
				if (string.IsNullOrEmpty(base.Message) && Target != null && Operation != null)
					return "Not authorized to " + Operation.Name + " a " + Target.Name;
				else 
					return base.Message;
			}
		}

		#endregion
		#region Constructor

		public UnauthorizedExceptionBase() : base(string.Empty) { }
		public UnauthorizedExceptionBase(string message) : base(message) { }
		public UnauthorizedExceptionBase(string message, Exception innerException) : base(message, innerException) { }

		#endregion
	}
}
