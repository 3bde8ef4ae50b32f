using Reversible;
using Caliburn.Micro;
using Torvoto.Annotations;

// ReSharper disable once CheckNamespace
namespace FenviDor.View
{
    /// <summary>
    /// UI View中Model绑定ViewModel通用基类,例如:<code>Conductor(of T).WithCollection(of T).OneActive(of TModel)</code>
    /// </summary>
    /// <typeparam name="T">Model / Item类</typeparam>
    /// <typeparam name="TModel">Model类字段,不可以为 Nothing</typeparam>
    public partial class ConductorWithModelBase<T, TModel> : Conductor<T>
        where T : class
        where TModel : class
    {
        /// <summary>
        /// Null is allowed; subclasses must check for it before use.
        /// </summary>
        [CanBeNull]
        public TModel Model
        {
            get
            {
                return _model;
            }

            // The reference comparison makes assigning the same instance a no-op: no
            // OnModelChanged call and no change notification.
            set
            {
                if (_model == value)
                {
                    return;
                }

                var oldValue = _model;
                _model = value;
                // OnModelChanged runs before the change notification, so hooks are already moved
                // when bindings re-read Model.
                OnModelChanged(oldValue, value);
                NotifyOfPropertyChange(() => Model);
            }
        }

        private TModel _model;

        /// <summary>
        /// Called when the Model is changed and performs initializations.
        /// </summary>
        /// <param name="oldModel">The previously assigned model or Nothing</param>
        /// <param name="newModel">The newly assigned model(from the Model property) or Nothing</param>
        protected virtual void OnModelChanged(TModel oldModel, TModel newModel)
        {
        }
    }

    public partial class ConductorWithModelBase<T, TModel>
    {
        /// <summary>
        /// Provides Screen activation features for Collections.
        /// </summary>
        public class Collection
        {
            /// <summary>
            /// UI View中Model绑定ViewModel通用基类 在提供了通用OneActive特性的基础上增加了Model属性,例如:<code>Conductor(of T).WithCollection(of T).OneActive(of TModel)</code>
            /// </summary>
            /// <typeparam name="T">Model / Item类</typeparam>
            /// <typeparam name="TModel">Model类字段,不可以为 Nothing</typeparam>
            public class OneActive : Conductor<T>.Collection.OneActive
            {
                [CanBeNull]
                public TModel Model
                {
                    get
                    {
                        return _model;
                    }

                    set
                    {
                        // Reassigning the same instance is ignored and raises nothing.
                        if (_model == value)
                        {
                            return;
                        }

                        var oldValue = _model;
                        _model = value;
                        OnModelChanged(oldValue, value);
                        NotifyOfPropertyChange(() => Model);
                    }
                }

                private TModel _model;
                /// <summary>
                /// Called when the Model is changed and performs initializations.
                /// </summary>
                /// <param name="oldModel">The previously assigned model or Nothing</param>
                /// <param name="newModel">The newly assigned model(from the Model property) or Nothing</param>
                protected virtual void OnModelChanged(TModel oldModel, TModel newModel)
                {
                }
            }

            /// <summary>
            /// UI View中Model绑定ViewModel通用基类 在提供了通用AllActive特性的基础上增加了Model属性。例如:<code>Conductor(of T).WithCollection(of T).AllActive(of TModel)</code>
            /// </summary>
            /// <typeparam name="T">Model / Item类</typeparam>
            /// <typeparam name="TModel">Model类字段,不可以为 Nothing</typeparam>
            public class AllActive : Conductor<T>.Collection.AllActive
            {
                [CanBeNull]
                public TModel Model
                {
                    get
                    {
                        return _model;
                    }

                    set
                    {
                        // Reassigning the same instance is ignored and raises nothing.
                        if (_model == value)
                        {
                            return;
                        }

                        var oldValue = _model;
                        _model = value;
                        OnModelChanged(oldValue, value);
                        NotifyOfPropertyChange(() => Model);
                    }
                }

                private TModel _model;
                /// <summary>
                /// Called when the Model is changed and performs initializations.
                /// </summary>
                /// <param name="oldModel">The previously assigned model or Nothing</param>
                /// <param name="newModel">The newly assigned model(from the Model property) or Nothing</param>
                protected virtual void OnModelChanged(TModel oldModel, TModel newModel)
                {
                }
            }
        }
    }
}
