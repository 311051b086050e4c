/*
 * Joins the entity, file and link service contracts for Contract models and adds no members.
 */
using Miroro.Common.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface IContractService : IModelEntityService<Contract>, IFileService<Contract, ContractFile>, ILinkService<Contract, ContractLink>, IDisposable
    {
    }
}
