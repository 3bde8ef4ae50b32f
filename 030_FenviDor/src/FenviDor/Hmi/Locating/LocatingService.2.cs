/*
 * Routes a navigation request for an HMI project to the service that owns the target. Locate and
 * CanLocate each wrap the location in a LocatingContext and take its first frame as an identity
 * root. They compare that root against RootLocationTable entries in a fixed order, and the
 * matching project service receives the same context holding the remaining frames. Attach must run
 * first, because both methods read _project.Services. A root that matches no entry ends in
 * NotRecognizedLocationFrameException in both methods.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.WatchAddressTable;
using FenviDor.Locating;
using FenviDor.Components;
using FenviDor.Components.Parts.IOT.IotPlatformVariable;
using FenviDor.View;
using IOC = Caliburn.Micro.IoC;
namespace FenviDor.Hmi.Locating
{
    public class LocatingService : ILocatingService
    {
        /// <summary>
        /// Set only by Attach and null until then.
        /// </summary>
        [NotNull] private IHmiProject _project;
        /// <summary>
        /// Backing field for IsLocating.
        /// </summary>
        private bool isLocating;

        /// <summary>
        /// A plain stored flag that neither Locate nor CanLocate reads or changes.
        /// </summary>
        public bool IsLocating
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => isLocating;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => isLocating = value;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Attach([NotNull] IHmiProject project)
        {
            if (project is null)
                throw new ArgumentNullException(nameof(project));
            _project = project;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task Locate([NotNull] Location location, CancellationToken token,
            Action<Error> errorCallback, LocatingOption option = LocatingOption.ScopeNode)
        {
            if (location is null)
                throw new ArgumentNullException(nameof(location));
            if (errorCallback is null)
                throw new ArgumentNullException(nameof(errorCallback));

            // The context carries the project so that downstream services can resolve the
            // remaining frames against it.
            var context = new LocatingContext(location, _project);
            // Emptiness is checked on the context here, whereas CanLocate checks
            // location.HasFrames before it builds a context.
            if (!context.HasFrame)
                throw new InvalidOperationException("The location can not be empty.");
            // Removes the root frame, so each service below starts at the frame after it; a Macro
            // location, for example, hands MacroService only the frames that follow the Macro
            // root.
            var root = context.Dequeue<IdentityLocationFrame>();
            if (root == RootLocationTable.Windows)
                return _project.Services.WindowService.Locate(context, token, errorCallback, option);
            if (root == RootLocationTable.Configurations)
                return _project.Services.ConfigurationService.Locate(context, token, errorCallback, option);
            if (root == RootLocationTable.Devices)
                return _project.Services.DeviceService.Locate(context, token, errorCallback, option);
            if (root == RootLocationTable.AddressLabelLibrary)
                return _project.Services.AddressLabelService.Locate(context, token, errorCallback, option);
            if (root == RootLocationTable.Formula)
                return _project.Services.FormulaService.Locate(context, token, errorCallback, option);
            if (root == RootLocationTable.Macro)
                return _project.Services.MacroService.Locate(context, token, errorCallback, option);

            if (root == RootLocationTable.WatchAddressTable)
                return _project.Services.WatchAddressTableLocationService.Locate(context, token, errorCallback, option);
            // OpenHMISetting roots are handled by DeviceService, the same service that handles
            // Devices.
            if (root == RootLocationTable.OpenHMISetting)
                return _project.Services.DeviceService.Locate(context, token, errorCallback, option);
            // Handled here rather than by a project service: it opens a modal dialog in locate
            // mode and returns an already completed task, so token, errorCallback, option and any
            // further frames are not used.
            if (root == RootLocationTable.IotPlatformLabelLib)
            {
                var windowManager = IOC.Get<Caliburn.Micro.IWindowManager>();
                var viewModel = new IotPlatformVariableViewModel(locateMode: true);
                // The dialog is modal, so Locate does not return its completed task until the
                // dialog closes.
                windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
                return TaskExtensions.FromResult();
            }

            // Reached for any root that matched none of the checks above.
            throw new NotRecognizedLocationFrameException(root);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanLocate([NotNull] Location location)
        {
            if (location is null)
                throw new ArgumentNullException(nameof(location));
            if (!location.HasFrames)
                throw new InvalidOperationException("The location can not be empty.");

            var context = new LocatingContext(location, _project);
            var root = context.Dequeue<IdentityLocationFrame>();
            if (root == RootLocationTable.Windows)
                return _project.Services.WindowService.CanLocate(context);
            if (root == RootLocationTable.Configurations)
                return _project.Services.ConfigurationService.CanLocate(context);
            if (root == RootLocationTable.Devices)
                return _project.Services.DeviceService.CanLocate(context);
            if (root == RootLocationTable.AddressLabelLibrary)
                return _project.Services.AddressLabelService.CanLocate(context);
            if (root == RootLocationTable.Formula)
                return _project.Services.FormulaService.CanLocate(context);
            if (root == RootLocationTable.Macro)
                return _project.Services.MacroService.CanLocate(context);
            if (root == RootLocationTable.WatchAddressTable)
                return _project.Services.WatchAddressTableLocationService.CanLocate(context);
            if (root == RootLocationTable.OpenHMISetting)
                return _project.Services.DeviceService.CanLocate(context);
            if (root == RootLocationTable.IotPlatformLabelLib)
            {
                // Always true for this root, because the dialog path in Locate never looks at
                // further frames.
                return true;
            }
            throw new NotRecognizedLocationFrameException(root);
        }
    }
}
