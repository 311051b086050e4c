/*
 * Denial exception that records the user and the original and updated orgs, and names the original
 * org in its message.
 */
using System;
using Iris.Core.Model;
using Miroro.Common.Core.Infrastructure;

namespace Iris.Core.Infrastructure
{
	public class UnauthorizedException : UnauthorizedExceptionBase
	{
		public User User { get; set; }
		public Org OrgOriginal { get; set; }
		public Org OrgUpdated { get; set; }


		public override string Message
		{
			get
			{
				// For example, a base message "Access denied" with OrgOriginal named "Sales" reads
				// "Access denied in Sales". An empty base message is returned unchanged.
				return !string.IsNullOrEmpty(base.Message) && OrgOriginal != null 
					? string.Format("{0} in {1}", base.Message, OrgOriginal.Name) : base.Message;
			}
		}


		public UnauthorizedException() { }
		public UnauthorizedException(string message) : base(message) { }
		public UnauthorizedException(string message, Exception innerException) : base(message, innerException) { }
	}
}
