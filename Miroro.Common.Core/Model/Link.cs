/*
 * Describes a named hyperlink entity whose Address must be a valid URL of at most 2000 characters.
 * The first Copy overload creates a blank Link and fills it through the second, which validates
 * the source and copies the address after the base fields.
 */
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;

namespace Miroro.Common.Core.Model
{
    [DataContract]
    public class Link : ModelEntity
    {
        [DataMember]
        [StringLength(100)]
        public override string Name { get; set; }

        [DataMember]
        [Required]
        [Url]
        [StringLength(2000)]
        [ViewOptions(Tooltip = "Enter a Uniform Resource Locator (URL).  URL stands for Uniform Resource Locator, and is used to specify addresses on the World Wide Web. A URL is the fundamental network identification for any resource connected to the web (e.g., hypertext pages, images, and sound files). For example, the URL for Google's home page is: http://www.google.com .")]
        public string Address { get; set; }

        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var link = new Link();
            link.Copy(this, deep, keepIds);
            return link;
        }

        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // Throws InvalidCastException for a null or non-Link source, so mixed-type copies fail
            // before anything is written.
            if (sourceModel == null || !(sourceModel is Link))
                throw new System.InvalidCastException($"Model was expected to be non-null and of type: {nameof(Link)}");

            var link = (Link)sourceModel;
            base.Copy(link, deep, keepIds);
            Address = link.Address;
        }
    }
}
