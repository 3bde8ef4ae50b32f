/*
 * Shows a modal dialog for a new KillGuiRequestViewModel through the window manager from the IoC
 * container, and returns the dialog's result to the caller.
 */
using System;
using Caliburn.Micro;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Build.Views;
using FenviDor.View;

namespace BuildMessages
{
    /// <summary>
    /// Provides communication channel for client which uses Build library with application.
    /// </summary>
    internal class KillGuiMessageService : IBuilderMessageService
    {
        public bool? ShowKillGuiRequest()
        {
            var vm = new KillGuiRequestViewModel();
            var windowManager = IoC.Resolve<IWindowManager>();
            // A null container result throws ArgumentNullException here instead of a
            // NullReferenceException on the next call.
            if (windowManager == null) throw new ArgumentNullException("windowManager");
            return windowManager.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
    }
}
