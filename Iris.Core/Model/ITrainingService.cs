/*
 * Joins the entity, file and link service contracts for Training models and adds no members.
 */
using Miroro.Common.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface ITrainingService : IModelEntityService<Training>, IFileService<Training, TrainingFile>, ILinkService<Training, TrainingLink>, IDisposable
    {
    }
}
