/*
 * A read-only IEditableGraphicsPosition for a graph status. It sits at the origin, has a minimum
 * size of zero and a maximum of double.MaxValue, and is never locked. Width and height are read
 * live from the status's owning graph on each get. Every setter throws NotSupportedException, so
 * callers cannot move or resize a status through this object.
 */
using System;
using System.ComponentModel;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;

namespace FenviDor.HMI
{
    class GraphStatusGraphicsPosition : IEditableGraphicsPosition
    {
        private readonly GraphStatusInfo _graphStatusInfo;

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
            get { return _graphStatusInfo.GraphInfo.Width; }
            set { throw new NotSupportedException(); }
        }

        public double Height
        {
            get { return _graphStatusInfo.GraphInfo.Height; }
            set { throw new NotSupportedException(); }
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

        public GraphStatusGraphicsPosition([NotNull]GraphStatusInfo graphStatusInfo)
        {
            if (graphStatusInfo == null)
            {
                throw new ArgumentNullException("graphStatusInfo");
            }
            _graphStatusInfo = graphStatusInfo;
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local first means a subscriber removed between the null
            // check and the call cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
