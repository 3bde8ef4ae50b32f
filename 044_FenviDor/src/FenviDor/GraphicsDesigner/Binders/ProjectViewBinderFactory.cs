/*
 * Keeps a table from model type to binder, filled by RegisterBinder and read by GetBinder. The
 * lookup uses only the model's exact runtime type.
 */
namespace FenviDor.GraphicsDesigner.Binders
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Windows;

    using Torvoto.Annotations;
    using FenviDor.GraphicsDesign;

    #endregion

    public class ProjectViewBinderFactory : IProjectViewBinderFactory
    {
        # region Fields

        private readonly Dictionary<Type, IProjectViewBinder> _binderDictionary = new Dictionary<Type, IProjectViewBinder>();

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The view argument plays no part in the lookup. A subclass of a registered type gets
        /// null, and a null model fails at GetType.
        /// </summary>
        public IProjectViewBinder GetBinder(UIElement view, IGraphic model)
        {
            var modelType = model.GetType();

            if (this._binderDictionary.ContainsKey(modelType))
            {
                return this._binderDictionary[modelType];
            }

            return null;
        }

        public void RegisterBinder([NotNull] Type modelType, [NotNull] IProjectViewBinder binder)
        {
            if (modelType == null)
            {
                throw new ArgumentNullException("modelType");
            }

            if (binder == null)
            {
                throw new ArgumentNullException("binder");
            }

            // Dictionary.Add throws ArgumentException if this model type is already registered, so
            // each type can be registered only once.
            this._binderDictionary.Add(modelType, binder);
        }

        #endregion
    }
}
