/*
 * Caliburn screen holding a nullable model. Setting Model to a different instance calls
 * OnModelChanged with the old and new values and then raises the change notification; assigning
 * the same instance does nothing.
 */
using Caliburn.Micro;
using Torvoto.Annotations;

namespace FenviDor.View
{
    public class ScreenWithModelBase<TModel> : Screen where TModel : class
    {
        private TModel _model;

        [CanBeNull]
        public TModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                if (ReferenceEquals(_model, value))
                {
                    return;
                }

                var oldModel = _model;
                _model = value;
                OnModelChanged(oldModel, value);
                NotifyOfPropertyChange(() => Model);
            }
        }

        protected virtual void OnModelChanged(TModel oldModel, TModel newModel)
        {
        }
    }    
}
