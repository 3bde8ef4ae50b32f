/*
 * Event data that carries one window's settings; the constructor rejects null, so Window is always
 * set.
 */
using System;
using FenviDor.Hmi.Window;
using Torvoto.Annotations;

namespace FenviDor.HMI.Window
{
    public class HmiWindowEventArgs : EventArgs
    {
        public HmiWindowEventArgs([NotNull]IWindowSettings window)
        {
            if (window == null) throw new ArgumentNullException("window");
            Window = window;
        }

        [NotNull]
        public IWindowSettings Window { get; private set; }
    }
}
