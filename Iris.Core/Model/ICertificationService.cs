/*
 * Combines the entity, file and link service contracts for Certification models, plus disposal,
 * and adds no members.
 */
using Miroro.Common.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface ICertificationService : IModelEntityService<Certification>, IFileService<Certification, CertificationFile>, ILinkService<Certification, CertificationLink>, IDisposable
    {
    }
}
