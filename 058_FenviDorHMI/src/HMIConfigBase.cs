/*
 * Base class for HMI configuration entries: it stores the IHMIConfig identity, display name, icon
 * data and the view-model and model types, and raises Caliburn.Micro change notifications whenever
 * one of them changes. All setters are protected, so only derived classes assign these values.
 * Consumers such as HMIConfigService match entries by ModelType and open them by Id.
 */
using System;

using Caliburn.Micro;

using Torvoto.Presentation;

namespace FenviDor.HMI
{
    public class HMIConfigBase : PropertyChangedBase, IHMIConfig
    {
        /// <summary>
        /// Icon size defaults to 16 by 16; derived classes can overwrite it through the protected
        /// setters.
        /// </summary>
        public HMIConfigBase()
        {
            IconHeight = 16;
            IconWidth = 16;
        }
        #region Implementation of IHMIConfig

        private Guid _id;

        public Guid Id
        {
            get
            {
                return _id;
            }

            protected set
            {
                // Each setter returns early when the value is unchanged, so a same-value
                // assignment raises no PropertyChanged event.
                if (value == _id)
                {
                    return;
                }

                _id = value;
                NotifyOfPropertyChange(() => Id);
            }
        }

        private string _name;

        public string Name
        {
            get
            {
                return _name;
            }

            protected set
            {
                if (value == _name)
                {
                    return;
                }

                _name = value;
                NotifyOfPropertyChange(() => Name);
            }
        }

        private double _iconWidth;

        public double IconWidth
        {
            get
            {
                return _iconWidth;
            }

            protected set
            {
                // Doubles are compared with DoubleUtil.AreClose rather than ==, so a value within
                // its tolerance of the stored width counts as unchanged and is not stored.
                if (DoubleUtil.AreClose(value, _iconWidth))
                {
                    return;
                }

                _iconWidth = value;
                NotifyOfPropertyChange(() => IconWidth);
            }
        }

        private double _iconHeight;

        public double IconHeight
        {
            get
            {
                return _iconHeight;
            }

            protected set
            {
                if (DoubleUtil.AreClose(value, _iconHeight))
                {
                    return;
                }

                _iconHeight = value;
                NotifyOfPropertyChange(() => IconHeight);
            }
        }

        private string _iconKey;

        public string IconKey
        {
            get
            {
                return _iconKey;
            }

            protected set
            {
                if (value == _iconKey)
                {
                    return;
                }

                _iconKey = value;
                NotifyOfPropertyChange(() => IconKey);
            }
        }

        private Type _viewModelType;

        public Type ViewModelType
        {
            get
            {
                return _viewModelType;
            }

            protected set
            {
                // Types are compared with ==, so only the exact same Type counts as unchanged.
                if (value == _viewModelType)
                {
                    return;
                }

                _viewModelType = value;
                NotifyOfPropertyChange(() => ViewModelType);
            }
        }

        private Type _modelType;

        public Type ModelType
        {
            get
            {
                return _modelType;
            }

            protected set
            {
                if (value == _modelType)
                {
                    return;
                }

                _modelType = value;
                NotifyOfPropertyChange(() => ModelType);
            }
        }

        #endregion
    }
}
