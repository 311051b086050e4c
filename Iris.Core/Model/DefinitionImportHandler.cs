using System;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;
using Miroro.Common.Core.Utility;
using Belrelin.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Imports definitions by reusing a stored match where one exists. National tier items are
    /// never created new.
    /// </summary>
    public class DefinitionImportHandler<TDef> : ImportModelEntityReuseHandler<TDef> where TDef : Definition, new()
    {
        #region local attributes
        private readonly int _publishStatusId;
        private readonly int _obsoleteStatusId;
        #endregion

        #region constuctor
        public DefinitionImportHandler(IRepository repository, IAuthorizer authorizer, ISystemSettingsProvider settings)
            : base(repository, authorizer, new DefinitionMatcher(repository), null, false, true)
        {
            _publishStatusId = settings.GetValue<int>(CustomSettings.PublishStatusId);
            _obsoleteStatusId = settings.GetValue<int>(CustomSettings.ObsoleteStatusId);
        }
        #endregion

        #region base class method overrides
        /// <summary>
        /// A national model reuses a match that is not obsolete, and is dropped with a message when
        /// the match is obsolete. A model of any other tier always reuses its match. Either way its
        /// children are not imported.
        /// </summary>
        protected override ImportHandler<TDef>.CollisionResult CreateReuseModelResult(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TDef model, TDef collisionModel)
        {
            ImportHandler<TDef>.CollisionResult result = new ImportHandler<TDef>.CollisionResult() { Action = default(ImportModelAction), Model = default(TDef) };

            if (model.Tier == Tier.National)
            {
                if (collisionModel.StatusId != _obsoleteStatusId)
                {
                    // We reuse the collision instead of the national model, so we don't need to import any children models.. just map
                    modelTypeMeta.ReuseSkipChildren(model.Id, collisionModel.Id);
                    result.Action = ImportModelAction.ReuseSkipChildren;
                    result.Model = collisionModel;
                }
                else
                {
                    modelTypeMeta.RemoveSkipChildren(model.Id);
                    modelTypeMeta.Results.InfoMessages.Add("National Tier " + modelTypeMeta.Type.GetDescription() + " is obsolete and was not imported: " + collisionModel.Name);
                    result.Action = ImportModelAction.None;
                    result.Model = default(TDef);
                }
            }
            else
            {
                // We reuse the regional/national collision instead of the imported model, so we don't need to import any children models.. just map
                modelTypeMeta.ReuseSkipChildren(model.Id, collisionModel.Id);
                result.Action = ImportModelAction.ReuseSkipChildren;
                result.Model = collisionModel;
            }

            return result;
        }

        protected override TDef AddModel(ImportModelManager manager, ImportModelTypeMetaData modelTypeMeta, TDef model)
        {
            // Only import regional tier items. Skip others.
            if (model.Tier == Tier.National)
            {
                // We skip the imported model so we don't need to import any children models.                
                modelTypeMeta.RemoveSkipChildren(model.Id);
                // Returns default(TDef), so nothing is added for a national model with no match.
                modelTypeMeta.Results.InfoMessages.Add("National Tier " + modelTypeMeta.Type.GetDescription() + " does not exist and was not imported: " + model.Name);
                return default(TDef);
            }
            else
            {
                // A non-national model with no match is stored as a local, published definition
                // with a new FemaId.
                model.Tier = Tier.Local;
                model.FemaId = DefinitionService<TDef>.GetNewFemaId();
                model.IsPublished = true;
                model.StatusId = _publishStatusId;
                // Local time, not UTC.
                model.Updated = DateTime.Now;
                return base.AddModel(manager, modelTypeMeta, model);
            }
        }

        #endregion

        #region private class for matching and non-overlapping
        private class DefinitionMatcher : ModelMatcher<TDef>
        {
            public DefinitionMatcher(IRepository repository)
                : base(repository)
            {
            }

            public override TDef GetMatch(TDef model)
            {
                // Matches on the same FemaId or on the same name ignoring case. OrderByDescending
                // on a bool puts published definitions first.
                return _repository.GetAll<TDef>().Where(d => d.FemaId == model.FemaId || d.Name.Equals(model.Name, StringComparison.OrdinalIgnoreCase)).OrderByDescending(d => d.IsPublished).FirstOrDefault();
            }

            /// <summary>
            /// Not symmetric. A CategoryId or CoreCapabilityPrimaryId of 0 on modelA matches any
            /// value on modelB. Null on either side never matches.
            /// </summary>
            public override bool IsPartialMatch(TDef modelA, TDef modelB)
            {
                if (modelA != null && modelB != null)
                {
                    if (modelA.FemaId == modelB.FemaId)
                    {
                        return true;
                    }
                    else if (modelA.Name.Equals(modelB.Name, StringComparison.OrdinalIgnoreCase) && (modelA.CategoryId == 0 || modelA.CategoryId == modelB.CategoryId) && (modelA.CoreCapabilityPrimaryId == 0 || modelA.CoreCapabilityPrimaryId == modelB.CoreCapabilityPrimaryId))
                    {
                        return true;
                    }
                }
                return false;
            }
        }
        #endregion
    }
}
