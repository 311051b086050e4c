using System;
using System.Collections.Generic;
using System.Linq;
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// A base for ModelChildService's where the service manages ModelFile's on TParent while for direct
    /// TTarget management of ModelFiles, ModelChildService should be used instead.
    /// <para>Use this as a base class for creating your own composite types like in the following where BookAuthorService
    /// extends FileSubServiceBase.</para>
    /// <code>
    /// <![CDATA[
    /// public abstract BookAuthorService : FileSubServiceBase<Author, Book, BookAuthor, ContentLog> {...}
    /// ]]>
    /// </code>
    /// <para>Or you may use any of the concrete FileSubService classes ie. FileSubService<TParent, TFile, TLog>,
    /// FileSubService<TTarget, TParent, TFile, TLog> where those TParent is non-child and child respectively.</para>
    /// </summary>
    /// <typeparam name="TTarget">The TParent's child, or TParent if TParent is non-child.</typeparam>
    /// <typeparam name="TParent">Type managing the ModelFiles</typeparam>
    /// <typeparam name="TFile">ModelChildJoin type relating TParent to File</typeparam>
    /// <typeparam name="TLog">ContentLog type to use when logging</typeparam>
    [IgnoreService]
    public abstract class FileSubServiceBase<TTarget, TParent, TFile, TLog> : ModelChildService<TTarget, TParent, TFile, TLog>
        where TTarget : ModelBase, IModelEntity
        where TParent : ModelBase, IModelEntity, IFiles<TFile>, new()
        where TFile : ModelChildJoin<TParent, File>, new()
    {
        /// <summary>
        /// This is used for both database-independent file storage and path lookup.
        /// </summary>
        protected readonly IFileManager _fileManager;
        /// <summary>
        /// File ids queued during the Updating or Removing events are deleted only when Updated or
        /// Removed fires. This list is instance state shared by all of those handlers.
        /// </summary>
        protected List<int> _fileIdsToRemove;

        public FileSubServiceBase(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings,
            IFileManager fileManager
        ) : base(repository, authorizer, logger, settings)
        {
            _fileManager = fileManager;
            _fileIdsToRemove = new List<int>();
        }

        public FileSubServiceBase(
            IModelEntityService<TParent> entityService,
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings,
            IFileManager fileManager
        ) : this(repository, authorizer, logger, settings, fileManager)
        {
            // The parent service keeps a reference to this instance through these handlers. Its
            // Add, Update and Remove operations therefore also manage stored files.
            entityService.Adding += OnParentAdding<TParent, TFile>;
            entityService.Updating += OnParentUpdating<TParent, TFile>;
            entityService.Updated += OnParentUpdated<TParent, TFile>;
            entityService.Removing += OnParentRemoving<TParent, TFile>;
            entityService.Removed += OnParentRemoved<TParent, TFile>;
        }

        public override TFile Get(params object[] keyValues)
        {
            // The permission check runs before the path is resolved. Path is filled on every read
            // and is not persisted here.
            var file = GetSafe(keyValues);
            _authorizer.AssertPermission(_targetId, (int)OperationType.Read, file);
            file.Join.Path = _fileManager.GetFilePath(file.JoinId);

            return file;
        }

        public override TFile Add(TFile model)
        {
            // The parent must exist, and permission is checked on the parent, because adding a
            // file counts as updating it.
            var parent = GetParentSafe(model.ParentId);

            _authorizer.AssertPermission(_targetId, (int)OperationType.Update, parent);
            // The file is stored first so that its Id is known for JoinId before the join row is
            // added.
            var file = _fileManager.AddFile(model.Join);
            model.JoinId = file.Id;
            model = _repository.Add(model);
            _repository.Save();
            // Logging happens only after Save succeeds.
            Log(_targetId, (int)LogEvent.AddChild, parent, typeof(TFile).GetDescription());

            return model;
        }

        public override TFile Remove(params object[] keyValues)
        {
            var file = GetSafe(keyValues);
            // The parent is captured before removal and is used only for the log entry.
            var parent = file.Parent;

            _authorizer.AssertPermission(_targetId, (int)OperationType.Update, file);
            file = _repository.Remove(file);
            // The stored file is removed before Save, using the JoinId of the removed join.
            _fileManager.RemoveFile(file.JoinId);
            _repository.Save();
            Log(_targetId, (int)LogEvent.RemoveChild, parent, typeof(TFile).GetDescription());

            return file;
        }

        protected void OnParentAdding<TEntity, TEntityFile>(object sender, ModelEventArgs<TEntity> e)
            where TEntity : ModelBase, IModelEntity, IFiles<TEntityFile>, new()
            where TEntityFile : ModelChildJoin<TEntity, File>, new()
        {
            // When a parent is added, each file join carrying a File is stored and linked.
            AddFiles<TEntity, TEntityFile>(e.Model, e.IsUnified);
        }

        protected void OnParentUpdating<TEntity, TEntityFile>(object sender, ModelUpdateEventArgs<TEntity> e)
            where TEntity : ModelBase, IModelEntity, IFiles<TEntityFile>, new()
            where TEntityFile : ModelChildJoin<TEntity, File>, new()
        {
            // Files are stored during Updating. Deletions wait until Updated.
            AddFiles<TEntity, TEntityFile>(e.Model, e.OriginalModel, e.IsUnified);
        }

        protected void OnParentUpdated<TEntity, TEntityFile>(object sender, ModelUpdateEventArgs<TEntity> e)
            where TEntity : ModelBase, IModelEntity, IFiles<TEntityFile>, new()
            where TEntityFile : ModelChildJoin<TEntity, File>, new()
        {
            // Queued files are deleted only once the parent update has been raised as done.
            RemoveFiles();
        }

        protected void OnParentRemoving<TEntity, TEntityFile>(object sender, ModelEventArgs<TEntity> e)
            where TEntity : ModelBase, IModelEntity, IFiles<TEntityFile>, new()
            where TEntityFile : ModelChildJoin<TEntity, File>, new()
        {
            // All of the parent's file ids are queued now, while Files is still available. The
            // actual deletion waits for Removed.
            _fileIdsToRemove.AddRange(e.Model.Files.Select(cf => cf.JoinId));
        }

        protected void OnParentRemoved<TEntity, TEntityFile>(object sender, ModelEventArgs<TEntity> e)
            where TEntity : ModelBase, IModelEntity, IFiles<TEntityFile>, new()
            where TEntityFile : ModelChildJoin<TEntity, File>, new()
        {
            RemoveFiles();
        }

        private void AddFiles<TEntity, TEntityFile>(TEntity model, bool isUnified)
            where TEntity : ModelBase, IModelEntity, IFiles<TEntityFile>, new()
            where TEntityFile : ModelChildJoin<TEntity, File>, new()
        {
            // Nothing happens unless the operation is unified. Joins without a File are left as
            // they are.
            if (isUnified && model.Files != null)
            {
                foreach (TEntityFile file in model.Files)
                {
                    if (file.Join != null)
                    {
                        file.Join = _fileManager.AddFile(file.Join);
                        file.JoinId = file.Join.Id;
                    }
                }
            }
        }

        private void AddFiles<TEntity, TEntityFile>(TEntity model, TEntity originalModel, bool isUnified)
            where TEntity : ModelBase, IModelEntity, IFiles<TEntityFile>, new()
            where TEntityFile : ModelChildJoin<TEntity, File>, new()
        {
            // For non-unified updates, the files are left untouched.
            if (isUnified)
            {
                if (model.Files != null)
                {
                    var fileIds = new List<int>(model.Files.Count);

                    foreach (TEntityFile file in model.Files)
                    {
                        // A nonzero JoinId marks an already stored file that is kept. Zero marks a
                        // new file to store.
                        if (file.JoinId != 0)
                            fileIds.Add(file.JoinId);
                        else
                        {
                            file.Join = _fileManager.AddFile(file.Join);
                            file.JoinId = file.Join.Id;
                        }
                    }

                    // Original files absent from the update are queued. For example, original ids
                    // {3, 5, 8} with incoming {3, 8, new} queues 5.
                    _fileIdsToRemove.AddRange(originalModel.Files.Where(f => !fileIds.Contains(f.JoinId)).Select(f => f.JoinId));
                }
                else
                    _fileIdsToRemove.AddRange(originalModel.Files.Select(cf => cf.JoinId));
            }
        }

        private void RemoveFiles()
        {
            if (_fileIdsToRemove.Count > 0)
            {
                foreach (int fileId in _fileIdsToRemove)
                {
                    _fileManager.RemoveFile(fileId);
                }

                // The queue is emptied so that the next Updated or Removed event does not delete
                // the same files again.
                _fileIdsToRemove.Clear();
            }
        }
    }

    /// <summary>
    /// A basic FileSubServiceBase where TTarget == TParent.  You'll need to create your own concrete version of this class,
    /// and simply base it on FileSubService passing in your TParent name to use this service.
    /// </summary>
    /// <typeparam name="TParent">Type managing the ModelFiles</typeparam>
    /// <typeparam name="TFile">ModelChildJoin type relating TParent to File</typeparam>
    /// <typeparam name="TLog">ContentLog type to use when logging</typeparam>
    [IgnoreService]
    public class FileSubService<TParent, TFile, TLog> : FileSubServiceBase<TParent, TParent, TFile, TLog>
        where TParent : ModelBase, IModelEntity, IFiles<TFile>, new()
        where TFile : ModelChildJoin<TParent, File>, new()
    {
        /// <summary>
        /// A basic unparented ModelFilesService.
        /// </summary>
        public FileSubService(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings,
            IFileManager fileManager
        ) : base(repository, authorizer, logger, settings, fileManager)
        {
        }

        /// <summary>
        /// A basic parented ModelChildService.
        /// </summary>
        public FileSubService(
            IModelEntityService<TParent> entityService,
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings,
            IFileManager fileManager
        ) : base(entityService, repository, authorizer, logger, settings, fileManager)
        {
        }
    }

    /// <summary>
    /// A basic FileSubServiceBase where TTarget is a child of TParent.  You'll need to create your own concrete version of this class,
    /// and simply base it on FileSubService passing in your TParent and TTarget names to use this service.
    /// </summary>
    /// <typeparam name="TTarget">The TParent's child.</typeparam>
    /// <typeparam name="TParent">Type managing the ModelFiles</typeparam>
    /// <typeparam name="TFile">ModelChildJoin type relating TParent to File</typeparam>
    /// <typeparam name="TLog">ContentLog type to use when logging</typeparam>
    [IgnoreService]
    public class FileSubService<TTarget, TParent, TFile, TLog> : FileSubServiceBase<TTarget, TParent, TFile, TLog>
        where TTarget : ModelBase, IModelEntity
        where TParent : ModelChild<TTarget>, IModelEntity, IFiles<TFile>, new()
        where TFile : ModelChildJoin<TParent, File>, new()
    {
        /// <summary>
        /// A basic unparented ModelFilesService.
        /// </summary>
        public FileSubService(
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings,
            IFileManager fileManager
        ) : base(repository, authorizer, logger, settings, fileManager)
        {
        }

        /// <summary>
        /// A basic parented ModelChildService.
        /// </summary>
        public FileSubService(
            IModelChildService<TTarget, TParent> childService,
            IRepository repository,
            IAuthorizer authorizer,
            ILogger<TLog> logger,
            IUserSettingsProvider settings,
            IFileManager fileManager
        ) : this(repository, authorizer, logger, settings, fileManager)
        {
            childService.Adding += OnParentAdding<TParent, TFile>;
            childService.Updating += OnParentUpdating<TParent, TFile>;
            childService.Updated += OnParentUpdated<TParent, TFile>;
            childService.Removing += OnParentRemoving<TParent, TFile>;
            childService.Removed += OnParentRemoved<TParent, TFile>;
        }
    }
}
