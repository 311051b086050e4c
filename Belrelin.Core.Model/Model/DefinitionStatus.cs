/*
 * Defines the status entity for definitions, with published and watermark flags and a multi-line
 * description on top of the base model entity. The parameterless Copy creates a new instance and
 * delegates to the overload that takes a source. That overload rejects a null or differently typed
 * source, copies base state, then copies the three status fields.
 */
namespace Belrelin.Core.Model
{
    using System;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using Miroro.Common.Core.Model;

    /// <summary>
    /// DefinitionStatus Model. This class represents status table for definitions. It inherits from <see cref="ModelEntity"/>.
    /// </summary>
    [Description("Definition Status")]
	public class DefinitionStatus : ModelEntity
    {
        public const int AllStatusId = 1;

        [Display(Name = "Published")]
        public bool IsPublished { get; set; }

        [Display(Name = "Watermark")]
        public bool IsWatermark { get; set; }

        /// <summary>
        ///     Gets or sets the description of the status.
        /// </summary>
        [DataType(System.ComponentModel.DataAnnotations.DataType.MultilineText)]
        public string Description { get; set; }

        /// <inheritdoc />
        public override ModelEntity Copy(bool deep = true, bool keepIds = true)
        {
            var copy = new DefinitionStatus();
            copy.Copy(this, deep, keepIds);
            return copy;
        }

        /// <inheritdoc />
        public override void Copy(ModelEntity sourceModel, bool deep = true, bool keepIds = true)
        {
            // A null source and one of another type both raise InvalidCastException, so a caller
            // handling that one exception covers both cases.
            if (sourceModel == null || !(sourceModel is DefinitionStatus))
            {
                throw new InvalidCastException("Model was expected to be non-null and of type: " +
                                               typeof(DefinitionStatus).Name);
            }

            var status = (DefinitionStatus)sourceModel;
            base.Copy(status, deep, keepIds);

            // deep and keepIds only reach the base copy; these three fields are copied the same
            // way in every case.
            IsPublished = status.IsPublished;
            IsWatermark = status.IsWatermark;
            Description = status.Description;
        }
    }
}
