using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations.Schema;
using System.Reflection;

namespace Miroro.Common.Core.Infrastructure
{
    public class ImportModelTypeMetaData
    {
        public Type Type { get; private set; }
        public int TargetId { get; private set; }

        public IDictionary<PropertyInfo, Type> References { get; private set; }
        public Type HandlerType { get; private set; }

        #region Import Pass Status

        public int Pass { get; set; }
        public bool Importable { get; set; }
        public bool Processed { get; set; }

        #endregion Import Pass Status

        /// <summary>
        /// The getter locks this instance only while reading the reference; increments made through
        /// the returned object happen after the lock is released.
        /// </summary>
        public ImportTypeResults Results { get { lock (this) return _results; } }

        private readonly ConcurrentDictionary<int, ImportModelMetaData> _modelMetaMap;
        private readonly ImportTypeResults _results;

        public ImportModelTypeMetaData(Type type, int targetId, Type handlerType)
        {
            _modelMetaMap = new ConcurrentDictionary<int, ImportModelMetaData>();

            Type = type;
            TargetId = targetId;

            References = new Dictionary<PropertyInfo, Type>();
            HandlerType = handlerType;

            _results = new ImportTypeResults(type);

            Reset();
        }

        /// <summary>
        /// Returns null both for an id never recorded and for one recorded by Skip or
        /// RemoveSkipChildren, which store no new id.
        /// </summary>
        public int? GetId(int id)
        {
            ImportModelMetaData result;

            if (_modelMetaMap.TryGetValue(id, out result))
                return result.NewId;

            return null;
        }

        /// <summary>
        /// An id with no entry yields None.
        /// </summary>
        public ImportModelAction GetAction(int id)
        {
            ImportModelMetaData result;

            if (_modelMetaMap.TryGetValue(id, out result))
                return result.Action;

            return ImportModelAction.None;
        }

        /// <summary>
        /// Clears pass status only; the id map and results are kept. A Pass of -1 means no pass has
        /// been assigned yet.
        /// </summary>
        public void Reset()
        {
            Pass = -1;

            Importable = false;
            Processed = false;
        }

        public void Add(int oldId, int newId)
        {
            SetModelMetaData(oldId, newId, ImportModelAction.Add);
            Results.Added++;
        }

        public void Reuse(int oldId, int newId)
        {
            SetModelMetaData(oldId, newId, ImportModelAction.Reuse);
            Results.Reused++;
        }

        public void ReuseSkipChildren(int oldId, int newId)
        {
            SetModelMetaData(oldId, newId, ImportModelAction.ReuseSkipChildren);
            Results.Reused++;
        }

        public void RemoveSkipChildren(int id)
        {
            SetModelMetaData(id, null, ImportModelAction.RemoveSkipChildren);
            Results.Skipped++;
        }

        public void Skip(int id)
        {
            SetModelMetaData(id, null, ImportModelAction.Skip);
            Results.Skipped++;
        }

        public bool IsSkippingChildren(int id)
        {
            var action = GetAction(id);
            return action == ImportModelAction.ReuseSkipChildren || action == ImportModelAction.RemoveSkipChildren;
        }

        /// <summary>
        /// Matches plain Skip only, so an id marked RemoveSkipChildren returns false here but true
        /// from IsSkippingChildren.
        /// </summary>
        public bool IsSkipping(int id)
        {
            return GetAction(id) == ImportModelAction.Skip;
        }

        public override string ToString()
        {
            return Type.Name + " (" + Pass + ", " + Importable + ", " + Processed + ")";
        }

        private void SetModelMetaData(int oldId, int? newId, ImportModelAction action)
        {
            var metaData = new ImportModelMetaData(oldId, newId, action);

            // AddOrUpdate lets a later call for the same old id replace the earlier entry, so the
            // last recorded action wins. The counters still count every call, so totals can exceed
            // the number of distinct ids.
            _modelMetaMap.AddOrUpdate(oldId,
                oid => metaData,
                (int id, ImportModelMetaData md) => metaData);
        }
    }

    public struct ImportModelMetaData
    {
        public int OldId;
        public int? NewId;
        public ImportModelAction Action;

        public ImportModelMetaData(int oldId, int? newId, ImportModelAction action)
        {
            OldId = oldId;
            NewId = newId;
            Action = action;
        }
    }
}
