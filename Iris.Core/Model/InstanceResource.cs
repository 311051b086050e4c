/*
 * Wraps a resource that belongs to another instance and exposes that instance's id and name beside
 * it, so it can serve as an instance asset.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;

namespace Iris.Core.Model
{
	[NotMapped]
	[IgnoreModel]
	[Description("External " + nameof(Belrelin.Core.Model.Resource))]
	public class InstanceResource : Resource, IInstanceAsset
	{
		public Instance Instance { get; set; }

		public int InstanceId
		{
			// Yields 0 here, and an empty name below, when Instance is unset.
			get { return Instance != null ? Instance.Id : 0; }
		}

		[Display(Name = "External Instance")]
		public string InstanceName
		{
			get { return Instance != null ? Instance.Name : string.Empty; }
		}

		public Asset Asset
		{
			// Returns the object itself.
			get { return this; }
		}
	}
}
