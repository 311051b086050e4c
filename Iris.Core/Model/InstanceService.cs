/*
 * Reads and updates the single stored instance record, always fetched by id 1, checking
 * permissions through the authorizer. An update first validates the contact and organization
 * fields if the instance is to be listed in the public directory. It then copies the editable
 * fields and each metric's sending flag onto the stored record and saves it. Next it flags the
 * directory info as updated in system settings. Finally it removes any scheduled hub client task
 * and queues a new one to run now when sending or listing is on, or when listing changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Iris.Hub.Core.Model;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
  public class InstanceService : ModelService<Instance, Instance, IInstanceService>, IInstanceService
  {
    private readonly IScheduler _scheduler;

    public InstanceService(IRepository repository, IAuthorizer authorizer, ILogger<IInstanceService> logger, 
      IUserSettingsProvider settings, IScheduler scheduler) : base(repository, authorizer, logger, settings)
    {
      _scheduler = scheduler;
    }

    public Instance Get()
    {
      // The record is read before the Read permission check, so a missing record is reported only
      // after the check passes.
      Instance instance = _repository.Get<Instance>(1);
      _authorizer.AssertPermission(_targetId, (int)OperationType.Read);
      if (instance == null)
        throw new Exception("Instance data not found in repository");

      return instance;
    }

    public Instance Update(Instance model)
    {
      Instance instance = _repository.Get<Instance>(1);

      // Computed before any field is copied, so it compares against the stored listing flag.
      // Example: stored listable true, model listable false and sending false gives true, so a
      // task is still queued after listing is turned off.
      bool isEditListableOrSendTurnedOn = model.IsSending || model.IsDirectoryListable || (model.IsDirectoryListable != instance.IsDirectoryListable);

      // Updating needs the All operation permission, not just Read.
      _authorizer.AssertPermission(_targetId, (int)OperationType.All);

      if (model.IsDirectoryListable)
      {
        List<string> errors = new List<string>();
        // A name equal to the configured default, compared ignoring case, counts as missing just
        // like an empty one.
        var defaultName = _settings.GetSystemValue(CustomSettings.InstanceName, "[Instance Name]");
        if (string.IsNullOrEmpty(model.Name) || model.Name.Equals(defaultName, System.StringComparison.OrdinalIgnoreCase))
          errors.Add("Instance Name");
        EnforceRequiredField("Contact", m => m.ContactName, model, errors);
        EnforceRequiredField("E-mail", m => m.ContactEmail, model, errors);
        EnforceRequiredField("Phone", m => m.ContactPhone, model, errors);
        EnforceRequiredField("Organization", m => m.OrganizationName, model, errors);
        EnforceRequiredField("City", m => m.OrganizationCity, model, errors);
        EnforceRequiredField("State/Province", m => m.OrganizationStateOrProvince, model, errors);
        // All gaps go into one message, e.g. missing Contact and Phone gives "Contact, Phone are
        // required when listing in public directory."
        if (errors.Count > 0)
          throw new Exception($"{string.Join(", ", errors)} {(errors.Count == 1 ? "is" : "are")} required when listing in public directory.");
      }

      instance.Name = model.Name;
      instance.IsSending = model.IsSending;
      instance.ContactName = model.ContactName;
      instance.ContactEmail = model.ContactEmail;
      instance.ContactPhone = model.ContactPhone;
      instance.OrganizationName = model.OrganizationName;
      instance.OrganizationCity = model.OrganizationCity;
      instance.OrganizationStateOrProvince = model.OrganizationStateOrProvince;
      instance.OrganizationPostalCode = model.OrganizationPostalCode;
      instance.OrganizationSupportedPopulation = model.OrganizationSupportedPopulation;
      instance.IsDirectoryListable = model.IsDirectoryListable;

      foreach (var metric in instance.Metrics)
      {
        // Single throws unless the model holds exactly one metric with this id; metrics present
        // only in the model are ignored.
        InstanceMetric im = model.Metrics.Where(m => m.MetricId == metric.MetricId).Single();
        metric.IsSending = im.IsSending;
      }

      instance = _repository.Update(instance);
      _repository.Save();

      _settings.SetSystemValue(CustomSettings.IsDirectoryInfoUpdated, true);
      _settings.Save();

      // The pending hub client task is removed even when no new one is queued.
      _scheduler.Remove(typeof(IInstanceHubClient));
      if (isEditListableOrSendTurnedOn)
        _scheduler.Add(new ScheduledTask(typeof(IInstanceHubClient), DateTime.Now, new string[] { isEditListableOrSendTurnedOn.ToString() }));
      return instance;
    }

    private void EnforceRequiredField(string displayName, System.Func<Instance, string> property, Instance model, List<string> errors)
    {
      // Null and empty strings both count as missing.
      if (string.IsNullOrEmpty(property(model))) errors.Add(displayName);
    }
  }
}
