/*
 * Holds the definition service's configuration state: two nullable timestamps and three
 * pending-change counters. Copy() creates a new instance and fills it from this one. Copy(source)
 * checks the source type, copies the base fields, then copies these five.
 */
using Miroro.Common.Core.Model ;
using Newtonsoft.Json ;
using System ;
using System.ComponentModel ;
using System.ComponentModel.DataAnnotations ;

namespace Iris.Core.Model
{
    [Description("Definition Service Configuration")]
    public class DefinitionConfig :  ModelEntity
    {

        [DataType(DataType.DateTime)]
        [Display(Name = "Last Update")]
        public DateTime? LastUpdate { get ; set ; }

        [DataType(DataType.DateTime)]
        [Display(Name = "Last Headers Update")]
        public DateTime? LastHeadersUpdate { get ; set ; }

        [Display(Name = "Pending Adds")]
        public int PendingAdds { get ; set ; }
        [Display(Name = "Pending Updates")]
        public int PendingUpdates { get ; set ; }
        [Display(Name = "Pending Obsoletes")]
        public int PendingObsoletes { get ; set ; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            // The new instance is filled by the Copy(ModelEntity, ...) override below, with this
            // as the source.
            var copy = new DefinitionConfig() ;
            copy.Copy(this, deep, keepIds);
            return copy;
        }
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null source, or one of another type, throws InvalidCastException before any field
            // is changed, so the target is left untouched.
            if (sourceModel == null || !(sourceModel is DefinitionConfig))
            {
                throw new InvalidCastException("Model was expected to be non-null and of type: " + typeof(DefinitionConfig).Name);
            }
            var srcEntity = (DefinitionConfig)sourceModel;
            // Base fields are copied first, then the fields declared here.
            base.Copy(srcEntity, deep, keepIds);

            // Null timestamps stay null on the copy. The counters are plain int values, so the
            // copy does not share them with the source.
            LastUpdate = srcEntity.LastUpdate;
            LastHeadersUpdate = srcEntity.LastHeadersUpdate;
            PendingAdds = srcEntity.PendingAdds;
            PendingUpdates = srcEntity.PendingUpdates;
            PendingObsoletes = srcEntity.PendingObsoletes;
        }
    }
}
