/*
 * Serves training records through the organization-scoped model service, adding one sub-service
 * for attached files and one for attached links. Both sub-services are built in the constructor
 * from the same repository, authorizer, logger and settings, with this service as their owner.
 */
using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model {
    /// <summary>
    /// Training service
    /// </summary>
    public class TrainingService : ModelOrgEntityService<Training, ITrainingService>, ITrainingService
    {
        #region ModelService<Training>

        public IModelChildService<Training, TrainingFile> File { get; protected set; }
        public IModelChildService<Training, TrainingLink> Link { get; protected set; }

        #endregion ModelService<Training>

        #region TrainingService()

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="repository">data source</param>
        public TrainingService(IRepository repository, Infrastructure.IOrgAuthorizer authorizer, ILogger<ITrainingService> logger,
                IUserSettingsProvider settings, Infrastructure.IUserOrgSession userSession, Miroro.Common.Core.Infrastructure.IFileManager fileManager)
            : base(repository, authorizer, logger, settings, userSession)
        {
            // The file sub-service alone receives the file manager, which only file attachments
            // need.
            File = new FileSubService<Training, TrainingFile, ITrainingService>(this, repository, authorizer, logger, settings, fileManager);
            Link = new LinkSubService<Training, TrainingLink, ITrainingService>(this, repository, authorizer, logger, settings);
        }

        #endregion TrainingService()
    }
}
