/*
 * CertificationService builds on the org-scoped entity service, so certification defaults and
 * queries follow the session's organization. The constructor passes the shared repository,
 * authorizer, logger and settings to the base service. It also builds two child sub-services, one
 * for file joins and one for link joins, and hands each of them this service as its owner.
 */
using Iris.Core.Infrastructure;

using Miroro.Common.Core.Infrastructure;
using Miroro.Common.Core.Model;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Linq.Expressions;
using Newtonsoft.Json;


namespace Iris.Core.Model
{
    #region Service


    public class CertificationService : ModelOrgEntityService<Certification, ICertificationService>, ICertificationService
    {

        /// <summary>
        /// File and Link can only be assigned from this class or its subclasses. Here they are set
        /// once, in the constructor.
        /// </summary>
        public IModelChildService<Certification, CertificationFile> File { get; protected set; }

        public IModelChildService<Certification, CertificationLink> Link { get; protected set; }


        public CertificationService(IRepository repository, IOrgAuthorizer authorizer, ILogger<ICertificationService> logger, IUserSettingsProvider settings, IUserOrgSession userSession, IFileManager fileManager)
            : base(repository, authorizer, logger, settings, userSession)
        {
            // The file sub-service is the only one that receives the file manager.
            File = new FileSubService<Certification, CertificationFile, ICertificationService>(this, repository, authorizer, logger, settings, fileManager);
            Link = new LinkSubService<Certification, CertificationLink, ICertificationService>(this, repository, authorizer, logger, settings);
        }
    }


    #endregion
}
