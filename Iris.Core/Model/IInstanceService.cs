/*
 * Reads and updates an Instance through Get, which takes no id, and Update.
 */
using Iris.Hub.Core.Model;
using System;

namespace Iris.Core.Model
{
    public interface IInstanceService : IDisposable
    {
        Instance Get();
        Instance Update(Instance model);
    }
}
