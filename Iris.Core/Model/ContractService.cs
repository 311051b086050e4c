using Miroro.Common.Core.Infrastructure;
using Iris.Core.Infrastructure;
using Miroro.Common.Core.Model;

namespace Iris.Core.Model
{
    /// <summary>
    /// Serves as the data service for Contracts.
    /// </summary>
    public class ContractService : ModelOrgEntityService<Contract, IContractService>, IContractService
    {
        /// <summary>
        /// Gets the file interface to work with file model entities.
        /// </summary>
        public IModelChildService<Contract, ContractFile> File { get; protected set; }
        /// <summary>
        /// Gets the link interface to work with link model entities.
        /// </summary>
        public IModelChildService<Contract, ContractLink> Link { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContractService"/> class.
        /// </summary>
        /// <param name="repository">The repostiory to use with this instance.</param>
        /// <param name="authorizer">The authorizer to use with this instance.</param>
        /// <param name="logger">The logger to use with this instance.</param>
        /// <param name="settings">The settings to use with this instance.</param>
        /// <param name="fileManager">The file manager associated with files.</param>
        public ContractService(IRepository repository, IOrgAuthorizer authorizer, ILogger<IContractService> logger
            , IUserSettingsProvider settings, IUserOrgSession userSession, IFileManager fileManager)
            : base(repository, authorizer, logger, settings, userSession)
        {
            // Each sub-service is handed this service as its owner along with the same repository,
            // authorizer, logger and settings. Only the file sub-service also receives the file
            // manager.
            this.File = new FileSubService<Contract, ContractFile, IContractService>(this, repository, authorizer, logger, settings, fileManager);
            // The link sub-service is built the same way but without a file manager.
            this.Link = new LinkSubService<Contract, ContractLink, IContractService>(this, repository, authorizer, logger, settings);
        }
    }
}
