/*
 * Describes a MIME type entity that maps a name to a FileType category. File.Type reads that
 * category through its MimeType navigation. The first Copy overload creates a blank MimeType and
 * fills it through the second, which checks the source and copies FileType after the base fields.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    [DataContract]
    [Description("Mime Type")]
    public class MimeType : ModelEntity
    {
        [DataMember]
        [StringLength(255)]
        public override string Name { get; set; }

        [DataMember]
        [Required]
        public FileType FileType { get; set; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var mimeType = new MimeType();
            mimeType.Copy(this, deep, keepIds);
            return mimeType;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null or foreign source type throws before the base copy runs.
            if (sourceModel == null || !(sourceModel is MimeType))
                throw new System.InvalidCastException($"Model was expected to be non-null and of type: {nameof(MimeType)}");

            var mimeType = (MimeType)sourceModel;
            base.Copy(mimeType, deep, keepIds);
            FileType = mimeType.FileType;
        }
    }
}
