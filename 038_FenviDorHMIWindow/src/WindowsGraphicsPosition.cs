using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// Position of a window as the root of its design surface: always at 0,0 and never locked; its size is the
    /// window's Width and Height, and follows them.
    /// </summary>
    class WindowsGraphicsPosition : IEditableGraphicsPosition
    {
        private readonly HMIWindowInfo _windowInfo;

        public WindowsGraphicsPosition([NotNull] HMIWindowInfo windowInfo)
        {
            if (windowInfo == null)
            {
                throw new ArgumentNullException("windowInfo");
            }
            _windowInfo = windowInfo;
            _windowInfo.PropertyChanged += (sender, e) =>
            {
                if (e.PropertyName == "Width" || e.PropertyName == "Height")
                {
                    OnPropertyChanged(e.PropertyName);
                }
            };
        }

        public double X
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public double Y
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public double Width
        {
            get { return _windowInfo.Width; }
            set { _windowInfo.Width = (int)Math.Round(value); }
        }

        public double Height
        {
            get { return _windowInfo.Height; }
            set { _windowInfo.Height = (int)Math.Round(value); }
        }

        public double MinWidth
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public double MinHeight
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        public double MaxWidth
        {
            get { return double.MaxValue; }
            set { throw new NotSupportedException(); }
        }

        public double MaxHeight
        {
            get { return double.MaxValue; }
            set { throw new NotSupportedException(); }
        }

        public bool IsLocked
        {
            get { return false; }
            set { throw new NotSupportedException(); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
