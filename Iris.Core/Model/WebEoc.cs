/*
 * Holds the connection settings for one WebEOC endpoint, with validation, length and display
 * attributes for entry forms, plus the organisations and data records linked to it. Password and
 * both linked lists carry IgnoreDataMember, so they stay out of data-contract serialization.
 * Copy() creates an empty instance and hands it to Copy(source, deep, keepIds), which copies base
 * fields, then each scalar setting, then, when deep, rebuilds the linked lists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
  [DataContract]
  [Description("WebEOC Configuration")]
  public class WebEoc : ModelEntity
  {
    [StringLength(500)]
    [DataType(DataType.MultilineText)]
    [ViewOptions(Tooltip = "Enter a brief description for the WebEOC Name entered above.  Example:  State of kentucky WebEOC (100 Characters max).")]
    [DataMember]
    public string Description { get; set; }

    [Required]
    [StringLength(2000)]
    [ViewOptions(Tooltip = "Enter the WebEOC API URL, this is the connection information provided by a WebEOC Administrator.  Example:  http://webeoc01/eoc7/api.asmx")] 
    [Display(Name = "API URL")]
    [DataMember]
    public string ApiUrl { get; set; }

    [Required]
    [StringLength(50)]
    [ViewOptions(Tooltip = "Enter the WebEOC User Name provided by the WebEOC Administrator as part of the connection credentials, (50 Characters max).")]
    [Display(Name = "Username")]
    [DataMember]
    public string Username { get; set; }

    /// <summary>
    /// Excluded from data-contract serialization, unlike the other credential fields, though Copy
    /// still carries it across.
    /// </summary>
    [Required]
    [StringLength(50)]
    [ViewOptions(Tooltip = "Enter the WebEOC User Password provided by the WebEOC Administrator as part of the connection credentials, (50 Characters max).")]
    [DataType(DataType.Password)]
    [IgnoreDataMember]
    public string Password { get; set; }

    [Required]
    [StringLength(50)]
    [ViewOptions(Tooltip = "Enter the WebEOC Position information.  Example:  FEMA User.  This information would have been provided by the WebEOC Administrator as part of the connection credentials, (50 Characters max).")]
    [DataMember]
    public string Position { get; set; }

    [StringLength(50)]
    [ViewOptions(Tooltip = "Enter the WebEOC Jurisdiction Information.  This information would have been provided by the WebEOC Administrator as part of the connection credentials, (50 Characters max).")]
    [DataMember]
    public string Jurisdiction { get; set; }

    [StringLength(50)]
    [ViewOptions(Tooltip = "Enter the WebEOC Incident Information.  This information would have been provided by the WebEOC Administrator as part of the connection credentials, (50 Characters max).")]
    [DataMember]
    public string Incident { get; set; }

    [Required]
    [StringLength(50)]
    [ViewOptions(Tooltip = "Enter the WebEOC Board Name provided by the WebEOC Administrator as part of the connection credentials, (50 Characters max).")]
    [Display(Name = "Board Name")]
    [DataMember]
    public string BoardName { get; set; }

    [Display(Name = "Automatically Send Data")]
    [DataMember]
    public bool IsScheduled { get; set; }

    /// <summary>
    /// Labelled in hours; stored as a double, so fractions such as 0.5 can be entered.
    /// </summary>
    [Display(Name = "Send Interval (hours)")]
    [DataMember]
    public double SendInterval { get; set; }

    #region Virtuals

    [IgnoreDataMember]
    public virtual IList<WebEocOrg> Orgs { get; set; }
    [IgnoreDataMember]
    public virtual IList<WebEocData> Data { get; set; }

    #endregion

    #region Copy

    public override ModelEntity Copy(bool deep = true, bool keepIds = true)
    {
      var model = new WebEoc();
      model.Copy(this, deep, keepIds);
      return model;
    }

    public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
    {
      // A null source or one of another type raises InvalidCastException before any field is
      // touched.
      if (sourceModel == null || !(sourceModel is WebEoc))
      { throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(WebEoc).Name); }

      var model = (WebEoc)sourceModel;
      // Base fields are copied first, with deep and keepIds passed through unchanged.
      base.Copy(model, deep, keepIds);
      Description = model.Description;
      ApiUrl = model.ApiUrl;
      BoardName = model.BoardName;
      Username = model.Username;
      Password = model.Password;
      Position = model.Position;
      Incident = model.Incident;
      Jurisdiction = model.Jurisdiction;
      IsScheduled = model.IsScheduled;
      SendInterval = model.SendInterval;

      if (deep)
      {
        // When the source list is null or empty, the target's Orgs is left as it was rather than
        // cleared. Each link is rebuilt with just WebEocId and OrgId, and WebEocId is copied as it
        // stands whatever keepIds says.
        if (model.Orgs != null && model.Orgs.Count > 0)
        {
          Orgs = new List<WebEocOrg>(model.Orgs.Count);
          foreach (var sourceOrg in model.Orgs)
          { Orgs.Add(new WebEocOrg { WebEocId = sourceOrg.WebEocId, OrgId = sourceOrg.OrgId }); }
        }

        if (model.Data != null && model.Data.Count > 0)
        {
          Data = new List<WebEocData>(model.Data.Count);
          foreach (var sourceData in model.Data)
          {
            // Each data record copies itself with the same flags; when ids are dropped its
            // ParentId is reset to 0 so it is not tied to the source's id.
            var data = (WebEocData)sourceData.Copy(deep, keepIds);
            if (!keepIds) data.ParentId = 0;
            Data.Add(data);
          }
        }
      }
    }
    #endregion
  }
}
