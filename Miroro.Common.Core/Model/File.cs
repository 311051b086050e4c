/*
 * Represents a stored file as a persisted entity with its size and a link to its MIME type, from
 * which the file category and its display text are derived. The unmapped Path is excluded from
 * JSON. The Copy overloads work as a pair: the first builds a blank File and fills it through the
 * second. The second checks the source type, lets the base copy shared fields, then copies the
 * file-specific ones.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    [DataContract]
    public class File : ModelEntity
    {
        [DataMember]
        [StringLength(255)]
        public override string Name { get; set; }

        [DataMember]
        [Required]
        public long Size { get; set; }

        [DataMember]
        [Required]
        public int MimeTypeId { get; set; }

        [ForeignKey("MimeTypeId")]
        [JsonIgnore]
        public virtual MimeType MimeType { get; set; }

        [NotMapped]
        public FileType Type
        {
            // The nullable cast lets ?? apply, so a null MimeType navigation yields
            // FileType.Unknown instead of throwing.
            get { return (FileType?)MimeType?.FileType ?? FileType.Unknown; }
        }

        [NotMapped]
        [Display(Name = "Type")]
        public string TypeName
        {
            // Looks up the FileType description for the enum member's name, so the display text
            // follows Type.
            get { return typeof(FileType).GetDescription(Type.ToString()); }
        }

        [NotMapped]
        [JsonIgnore]
        public string Path { get; set; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var file = new File();
            file.Copy(this, deep, keepIds);
            return file;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null source or one of another entity type is rejected before any field is
            // overwritten.
            if (sourceModel == null || !(sourceModel is File))
                throw new System.InvalidCastException($"Model was expected to be non-null and of type: {nameof(File)}");

            var file = (File)sourceModel;
            base.Copy(file, deep, keepIds);
            Size = file.Size;
            MimeTypeId = file.MimeTypeId;
            // Only MimeTypeId is copied; the MimeType navigation is not, so the copy does not
            // share it.
            Path = file.Path;
        }
    }
}
