using System;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.HMI
{
    /// <summary>
    /// The view of a graph state in the graph designer (GraphStatusInfo.ViewType): a canvas that tells when it
    /// has been arranged, so the state can refresh its layout.
    /// </summary>
    public class GraphStatusCanvas : Canvas
    {
        public event EventHandler Arranged;

        protected override Size ArrangeOverride(Size arrangeSize)
        {
            var size = base.ArrangeOverride(arrangeSize);
            Arranged?.Invoke(this, EventArgs.Empty);
            return size;
        }
    }
}
