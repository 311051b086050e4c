#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using Miroro.Common.Core.Infrastructure;

#endregion Imports

namespace Miroro.Common.Core.Model
{
  /// <summary>
  /// The service class for linking entities that need links added and removed when the parent entity is modified.
  /// </summary>
  [IgnoreService]
  public class LinkSubService<TParent, TLink, TLog> : ModelChildJoinService<TParent, Link, TLink, TLog>
    where TParent : ModelBase, IModelEntity, ILinks<TLink>, new()
    where TLink : ModelChildJoin<TParent, Link>, new()
  {
    #region Protected Members

    /// <summary>
    /// Link ids chosen for deletion in an Updating or Removing handler, then consumed by
    /// RemoveLinks in the matching Updated or Removed handler.
    /// </summary>
    protected IList<int> _linkIdsToRemove;

    #endregion Protected Members

    #region Constructors

    /// <summary>
    /// The constructor.
    /// </summary>
    /// <param name="parentService">The service of the parent entity</param>
    /// <param name="repository">The IRepository provider for this.</param>
    /// <param name="authorizer">The IAuthorizer provider for this.</param>
    /// <param name="logger">The ILogger provider for this.</param>
    /// <param name="settings">The IUserSettingsProvider provider for this.</param>
    public LinkSubService(IModelEntityService<TParent> parentService, IRepository repository, IAuthorizer authorizer, ILogger<TLog> logger, IUserSettingsProvider settings)
      : base(repository, authorizer, logger, settings)
    {
      // Hooks into the parent's lifecycle so links are added, kept or deleted along with the
      // parent.
      parentService.Adding   += new EventHandler<ModelEventArgs<TParent>>       (OnParentAdding);
      parentService.Updating += new EventHandler<ModelUpdateEventArgs<TParent>> (OnParentUpdating);
      parentService.Updated  += new EventHandler<ModelUpdateEventArgs<TParent>> (OnParentUpdated);
      parentService.Removing += new EventHandler<ModelEventArgs<TParent>>       (OnParentRemoving);
      parentService.Removed  += new EventHandler<ModelEventArgs<TParent>>       (OnParentRemoved);
    }

    #endregion Constructors

    #region Public Methods

    public override TLink GetDefault(bool isTemplate = false)
    {
      TLink link = base.GetDefault(isTemplate);
      // A new link's address starts filled with the scheme prefix.
      link.Join.Address = "http://";
      return link;
    }

    #endregion Public Methods

    #region Private Methods

    private void OnParentAdding(object sender, ModelEventArgs<TParent> e)
    {
      // Check that what is being added is the service's entity
      if (e.IsUnified && e.Model.Links != null)
      {
        // Process the Links of what we're adding
        foreach (TLink link in e.Model.Links)
        {
          if (link.Join != null)
          {
            // Each new Link is saved at once so its generated Id can be copied into JoinId.
            link.Join = _repository.Add(link.Join);
            _repository.Save();
            link.JoinId = link.Join.Id;
          }
        }
      }
    }

    private void OnParentUpdating(object sender, ModelUpdateEventArgs<TParent> e)
    {
      // Check that what is being updated is the service's entity
      if (e.IsUnified)
      {
        if (e.Model.Links != null)
        {
          List<int> linkIds = new List<int>(e.Model.Links.Count);

          foreach (TLink link in e.Model.Links)
          {
            // A JoinId of 0 marks a Link that was never stored. Only stored links are updated and
            // counted as kept.
            if (link.JoinId != 0)
            {
              link.Join = _repository.Update(link.Join);
              linkIds.Add(link.JoinId);
            }
            else
            {
              link.Join = _repository.Add(link.Join);
              _repository.Save();
              link.JoinId = link.Join.Id;
            }
          }

          // Original links not among the kept ids are scheduled for removal. With originals 3, 5
          // and 7 where only 5 is kept, links 3 and 7 are removed.
          _linkIdsToRemove = e.OriginalModel.Links.Where(f => !linkIds.Contains(f.JoinId)).Select(f => f.JoinId).ToList();
        }
        else
          _linkIdsToRemove = e.OriginalModel.Links.Select(cl => cl.JoinId).ToList();
      }
    }

    private void OnParentUpdated(object sender, ModelUpdateEventArgs<TParent> e)
    {
      // Deletion waits until the parent update has finished.
      RemoveLinks();
    }

    private void OnParentRemoving(object sender, ModelEventArgs<TParent> e)
    {
      // Ids are captured before the parent is gone.
      _linkIdsToRemove = e.Model.Links.Select(cl => cl.JoinId).ToList();
    }

    private void OnParentRemoved(object sender, ModelEventArgs<TParent> e)
    {
      RemoveLinks();
    }

    private void RemoveLinks()
    {
      if (_linkIdsToRemove != null)
      {
        foreach (var linkId in _linkIdsToRemove)
        {
          _repository.Remove<Link>(linkId);
        }
        // Cleared and nulled so that a later Updated or Removed event without a preceding Updating
        // or Removing deletes nothing again.
        _linkIdsToRemove.Clear();
        _linkIdsToRemove = null;
      }
    }

    #endregion Private Methods
  }
}
