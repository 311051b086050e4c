/*
 * Lets a model carry its organization as an id, an Org reference and a read-only name, with
 * Display attributes supplying the labels.
 */
using System.ComponentModel.DataAnnotations;

namespace Iris.Core.Model
{
    public interface IModelOrg
    {
        [Display(Name = "Organization ID")]
        int OrgId { get; set; }

        [Display(Name = "Organization")]
        Org Org { get; set; }

        [Display(Name = "Organization")]
        string OrgName { get; }
    }
}
