/*
 * Lets a host raise a screen's opened, shown and closed notifications and carry a nullable dialog
 * result.
 */
using System;
using Caliburn.Micro;
using Screen = Caliburn.Micro.Screen;

namespace FenviDor.View
{
    public interface IWindowedScreen
    {
        void RaiseViewOpened();
        void RaiseViewClosed();
        Boolean? DialogResult { get; set; }
        void RaiseViewShown();
    }
}
