/*
 * Describes an image entity that reuses its own Id as the key of a File and may point to another
 * Image as its thumbnail. Name is read-only and comes from that File. The first Copy overload
 * creates a blank Image and fills it through the second, which validates the source, delegates
 * shared fields to the base and copies the image-specific values.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Newtonsoft.Json;
using Miroro.Common.Core.Utility;

namespace Miroro.Common.Core.Model
{
    [DataContract]
    public class Image : ModelEntity
    {
        [NotMapped]
        public override string Name
        {
            // Gives an empty string rather than null when the File navigation is absent.
            get { return File != null ? File.Name : string.Empty; }
        }

        [DataMember]
        [Required]
        public int Width { get; set; }

        [DataMember]
        [Required]
        public int Height { get; set; }

        /// <summary>
        /// ForeignKey("Id") makes the image's primary key double as the File key, so an Image and
        /// its File share one id.
        /// </summary>
        [ForeignKey("Id")]
        [JsonIgnore]
        public virtual File File { get; set; }

        [DataMember]
        public int? ThumbnailId { get; set; }

        [ForeignKey("ThumbnailId")]
        [JsonIgnore]
        public virtual Image Thumbnail { get; set; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var image = new Image();
            image.Copy(this, deep, keepIds);
            return image;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            if (sourceModel == null || !(sourceModel is Image))
                throw new System.InvalidCastException($"Model was expected to be non-null and of type: {nameof(Image)}");

            var image = (Image)sourceModel;
            base.Copy(image, deep, keepIds);
            Width = image.Width;
            Height = image.Height;
            // Only ThumbnailId is copied; the File and Thumbnail navigations are left untouched on
            // the target.
            ThumbnailId = image.ThumbnailId;
        }
    }
}
