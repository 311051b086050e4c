/*
 * Lets an implementer fill a TypeColumns instance, asking getDefault for a model by integer key,
 * and expose an integer-to-integer TypeIndexMap.
 */
using System;
using System.Collections.Generic;
using Miroro.Common.Core.Model;

namespace Belrelin.Core.Model
{
    public interface IDefinitionTypeColumns
    {
        IDictionary<int, int> TypeIndexMap { get; }

        void PrepareTypeColumns(TypeColumns typeColumns, Func<int, ModelBase> getDefault);
    }
}
