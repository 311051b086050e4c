using System;

namespace Miroro.Common.Core.Model
{
    /// <summary>
    /// A class defining model event arguments.
    /// </summary>
    /// <typeparam name="TModel">The model type.</typeparam>
    public class ModelEventArgs<TModel> : EventArgs
        where TModel : ModelBase
    {
        #region Properties

        /// <summary>
        /// Gets the model.
        /// </summary>
        public TModel Model { get; protected set; }

        /// <summary>
        /// Gets a boolean value indicating whether or not this event is part of a unified update.
        /// </summary>
        public bool IsUnified { get; protected set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelEventArgs{TModel}"/> class.
        /// </summary>
        /// <param name="model"></param>
        public ModelEventArgs(TModel model, bool isUnified = false)
        {
            // Model is stored as given, and null is not rejected. The setters are protected, so
            // only subclasses can change these values later.
            this.Model = model;
            this.IsUnified = isUnified;
        }

        #endregion
    }

    /// <summary>
    /// A class defining model "update" event arguments.
    /// </summary>
    /// <typeparam name="TModel">The model type.</typeparam>
    public class ModelUpdateEventArgs<TModel> : ModelEventArgs<TModel>
        where TModel : ModelBase
    {
        #region Properties

        /// <summary>
        /// Gets the model that was updated.
        /// </summary>
        public TModel OriginalModel { get; protected set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ModelUpdateEventArgs{TModel}"/> class.
        /// </summary>
        /// <param name="originalModel"></param>
        /// <param name="model"></param>
        public ModelUpdateEventArgs(TModel originalModel, TModel model, bool isUnified = false)
            : base(model, isUnified)
        {
            // The constructor takes originalModel first, then the updated model. Both are kept as
            // the references passed in, so a handler sees later changes made to either object.
            this.OriginalModel = originalModel;
        }

        #endregion
    }
}
