/*
 * Describes a resource definition that comes from another instance. It exposes that instance's id
 * and name, and presents itself as the definition for the instance-asset contract.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq;
using Iris.Hub.Core.Model;
using Miroro.Common.Core.Model;
using Belrelin.Core.Model;
using Belrelin.Core.Model.Resource;

namespace Iris.Core.Model
{
	[NotMapped]
	[IgnoreModel]
	[Description("External Resource Typing Definition")]
	public class InstanceResourceDefinition : DefinitionResource, IInstanceAssetDefinition
	{
		public Instance Instance { get; set; }

		public int InstanceId
		{
			get { return Instance != null ? Instance.Id : 0; }
		}

		[Display(Name = "External Instance")]
		public string InstanceName
		{
			get { return Instance != null ? Instance.Name : string.Empty; }
		}

		public int AssetId { get; set; }

		public Definition Definition
		{
			get { return this; }
		}

		public IList<DefinitionType> GetTypes()
		{
			// Flattens the types of every capability into one list, drops duplicates by
			// DefinitionType's own equality and sorts by Order. A null Capabilities gives an empty
			// list rather than null.
			return Capabilities != null ? 
				Capabilities
					.SelectMany(drc => (drc.Types.Select(drct => drct.Type)))
					.Distinct()
					.OrderBy(dt => dt.Order)
					.ToList() : 
				new List<DefinitionType>();
		}
	}
}
