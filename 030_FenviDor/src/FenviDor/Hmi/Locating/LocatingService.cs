/*
 * Routes a location to the project service that owns its first frame. Attach has to run before
 * Locate or CanLocate, because both build a LocatingContext from the stored project and read that
 * project's Services. Each call wraps the location in a new context and dequeues the root identity
 * frame. It then compares the root with RootLocationTable entries top to bottom and returns at the
 * first match. The IoT label library root is handled here by opening a dialog instead of being
 * delegated, and an unmatched root throws NotRecognizedLocationFrameException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts.IOT.IotPlatformVariable;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Macro;
using FenviDor.View;

namespace FenviDor.Hmi.Locating
{
    public class LocatingService : ILocatingService
    {
        /// <summary>
        /// Set by Attach and read by Locate and CanLocate through its Services property.
        /// </summary>
        private IHmiProject _project;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public LocatingService()
        {
        }

        public bool IsLocating { get; set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Attach([NotNull] IHmiProject project)
        {
            if (project == null)
            {
                throw new ArgumentNullException(nameof(project));
            }

            // A later Attach replaces the project, and calls after that route through the new
            // project's services.
            _project = project;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Task Locate([NotNull] Location location, CancellationToken token, Action<Error> errorCallback, LocatingOption option = LocatingOption.None)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            // The callback is required even though the IoT branch below never invokes it.
            if (errorCallback == null)
            {
                throw new ArgumentNullException(nameof(errorCallback));
            }

            // Locate checks for emptiness through the context's HasFrame after building it, while
            // CanLocate checks location.HasFrames before building one.
            var context = new LocatingContext(location, _project);

            if (!context.HasFrame)
            {
                throw new InvalidOperationException("The location can not be empty.");
            }

            // The root is taken off the context as an IdentityLocationFrame, and the chosen
            // service receives that same context, continuing from the frame after the root.
            var root = context.Dequeue<IdentityLocationFrame>();

            if (root == RootLocationTable.Windows)
            {
                // The token, callback and option are passed to each service unchanged.
                return _project.Services.WindowService.Locate(context, token, errorCallback, option);
            }

            if (root == RootLocationTable.Configurations)
            {
                return _project.Services.ConfigurationService.Locate(context, token, errorCallback, option);
            }

            if (root == RootLocationTable.Devices)
            {
                return _project.Services.DeviceService.Locate(context, token, errorCallback, option);
            }

            if (root == RootLocationTable.AddressLabelLibrary)
            {
                return _project.Services.AddressLabelService.Locate(context, token, errorCallback, option);
            }

            if (root == RootLocationTable.Formula)
            {
                return _project.Services.FormulaService.Locate(context, token, errorCallback, option);
            }

            //增加Macro定位的支持
            if (root == RootLocationTable.Macro)
            {
                return _project.Services.MacroService.Locate(context, token, errorCallback, option);
            }

            if (root == RootLocationTable.WatchAddressTable)
            {
                return _project.Services.WatchAddressTableLocationService.Locate(context, token, errorCallback, option);
            }

            // OpenHMISetting goes to DeviceService, the same service as Devices, so DeviceService
            // has to handle contexts coming from both roots.
            if (root == RootLocationTable.OpenHMISetting)
            {
                return _project.Services.DeviceService.Locate(context, token, errorCallback, option);
            }

            if (root == RootLocationTable.IotPlatformLabelLib)
            {
                // No service is involved here: the IoT platform variable dialog is opened through
                // the IoC window manager, and the remaining frames, token and option are not used.
                var winManager = Caliburn.Micro.IoC.Get<IWindowManager>();
                var vm = new IotPlatformVariableViewModel(true);
                winManager.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
                // ShowDialog is modal, so the already completed task is returned only after the
                // dialog closes.
                return TaskExtensions.FromResult();

            }

            // Any root that matches none of the branches above ends up here.
            throw new NotRecognizedLocationFrameException(root);
        }

        /// <summary>
        /// Uses the same routing as Locate without acting, and returns the matched service's
        /// answer.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CanLocate([NotNull] Location location)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            // The emptiness check runs on the raw location before a context exists.
            if (!location.HasFrames)
            {
                throw new InvalidOperationException("The location can not be empty.");
            }

            var context = new LocatingContext(location, _project);

            var root = context.Dequeue<IdentityLocationFrame>();

            if (root == RootLocationTable.Windows)
            {
                return _project.Services.WindowService.CanLocate(context);
            }

            if (root == RootLocationTable.Configurations)
            {
                return _project.Services.ConfigurationService.CanLocate(context);
            }

            if (root == RootLocationTable.Devices)
            {
                return _project.Services.DeviceService.CanLocate(context);
            }

            if (root == RootLocationTable.AddressLabelLibrary)
            {
                return _project.Services.AddressLabelService.CanLocate(context);
            }

            if (root == RootLocationTable.Formula)
            {
                return _project.Services.FormulaService.CanLocate(context);
            }

            //增加Macro定位的支持
            if (root == RootLocationTable.Macro)
            {
                return _project.Services.MacroService.CanLocate(context);
            }
            
            if (root == RootLocationTable.WatchAddressTable)
            {
                return _project.Services.WatchAddressTableLocationService.CanLocate(context);

            }

            if (root == RootLocationTable.OpenHMISetting)
            {
                return _project.Services.DeviceService.CanLocate(context);
            }

            if (root == RootLocationTable.IotPlatformLabelLib)
            {
                // Always true for this root, matching Locate, which opens the dialog whatever
                // frames follow.
                return true;
            }



            // An unknown root throws instead of returning false, so callers of CanLocate must
            // handle the exception.
            throw new NotRecognizedLocationFrameException(root);
        }
    }
}
