/*
 * Builds a MediaPlayerPartDescriptor from a media player model, a build context and a vector.
 * CreatePartDescriptor takes a device, part options, a binding source, an address-label service
 * and screen settings from the context's service container. It then reads the model's normal and
 * display settings through small accessor methods. The background color is converted using the
 * device's color bits and reverse flag, and the path, control and condition addresses are resolved
 * into bindings. A status binding is added only when the normal settings request it.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using Torvoto.Presentation;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;

namespace MediaPlayerParts
{
    /// <summary>
    /// Each accessor takes object and casts it to one concrete model or service type, so passing
    /// any other type throws InvalidCastException at run time, not at compile time.
    /// </summary>
    internal static class MediaPlayerPartBuilder
    {
        /// <summary>
        /// This is an extension on MediaPlayerModel, so it can be called as
        /// model.CreatePartDescriptor(context, vector). All five services are fetched before the
        /// descriptor is built, and the container is read again from buildContext for each one.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [global::Torvoto.Annotations.NotNullAttribute()]
        public static global::MediaPlayerPartDescriptor CreatePartDescriptor(
            [global::Torvoto.Annotations.NotNullAttribute()]
            this global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerModel obj,
            [global::Torvoto.Annotations.NotNullAttribute()]
            global::BuildContextModels.BuildContext buildContext,
            global::System.Windows.Vector a )
        {
            // The device service is the container member read by GetPrimarySource. GetLocalDevice
            // is called on it, and the result's ColorBits and ReverseColor feed both color
            // conversions below.
            global::FenviDor.Hmi.Device.ILocalDevice localDevice = (global::FenviDor.Hmi.Device.ILocalDevice)MediaPlayerPartBuilder.InvokeGetLocalDevice(MediaPlayerPartBuilder.GetPrimarySource(MediaPlayerPartBuilder.GetServices(buildContext)));
            global::PartOptions partOptions = (global::PartOptions)MediaPlayerPartBuilder.GetOutputSource(MediaPlayerPartBuilder.GetServices(buildContext));
            // The container member used for the device service above is cast here to
            // BindingSource, so the object stored there must be both an IReadonlyDeviceService and
            // a BindingSource, or one of the two casts throws.
            global::BindingSource bindingSource = (global::BindingSource)MediaPlayerPartBuilder.GetPrimarySource(MediaPlayerPartBuilder.GetServices(buildContext));
            global::FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService addressLabelService = (global::FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)MediaPlayerPartBuilder.GetAddressLabelService(MediaPlayerPartBuilder.GetServices(buildContext));
            global::ScreenSettings screenSettings = (global::ScreenSettings)MediaPlayerPartBuilder.GetMainSource(MediaPlayerPartBuilder.GetServices(buildContext));

            // Every binding call in this initializer gets the same four service objects, in the
            // same order, after its own address or settings argument.
            global::MediaPlayerPartDescriptor descriptor = new global::MediaPlayerPartDescriptor
            {
                // Both color fields of ColorInfo get the same value, computed from BackgroundColor
                // with identical arguments, so they start out equal.
                NFfR0hFyZH = new global::ColorInfo(){S4W5B2m8Za = 1u, Inp5kGEvTb = MediaPlayerPartBuilder.ConvertToColor(MediaPlayerPartBuilder.GetBackgroundColor(MediaPlayerPartBuilder.GetNormalSettings(obj)), MediaPlayerPartBuilder.GetColorBits(localDevice), MediaPlayerPartBuilder.GetReverseColor(localDevice)), rex50FcbZ7 = MediaPlayerPartBuilder.ConvertToColor(MediaPlayerPartBuilder.GetBackgroundColor(MediaPlayerPartBuilder.GetNormalSettings(obj)), MediaPlayerPartBuilder.GetColorBits(localDevice), MediaPlayerPartBuilder.GetReverseColor(localDevice))}, Dw1RBHRRRk = MediaPlayerPartBuilder.ApplyOffset(MediaPlayerPartBuilder.GetPosition(MediaPlayerPartBuilder.GetDisplaySettings(obj)), a), ymlRkOe3lk = MediaPlayerPartBuilder.ResolveBinding(MediaPlayerPartBuilder.GetPathAddress(MediaPlayerPartBuilder.GetNormalSettings(obj)), partOptions, bindingSource, addressLabelService, screenSettings), yb3R9fppRs = MediaPlayerPartBuilder.ResolveBinding(MediaPlayerPartBuilder.GetControlAddress(MediaPlayerPartBuilder.GetNormalSettings(obj)), partOptions, bindingSource, addressLabelService, screenSettings), JJlRaR2n9c = MediaPlayerPartBuilder.ResolveConditionBinding(MediaPlayerPartBuilder.GetConditionSettings(MediaPlayerPartBuilder.GetDisplaySettings(obj)), partOptions, bindingSource, addressLabelService, screenSettings)
            };

            // Only when UseStatus is true is the status bit set and StatusAddress resolved;
            // otherwise NrsRVi2YID keeps whatever value the descriptor has after construction.
            if (MediaPlayerPartBuilder.GetUseStatus(MediaPlayerPartBuilder.GetNormalSettings(obj)))
            {
                // The OR sets only the lowest bit and keeps any others: a value of 4 becomes 5,
                // and 1 stays 1.
                descriptor.Xn9Rx4JTm2 |= 1u;
                descriptor.NrsRVi2YID = MediaPlayerPartBuilder.ResolveBinding(MediaPlayerPartBuilder.GetStatusAddress(MediaPlayerPartBuilder.GetNormalSettings(obj)), partOptions, bindingSource, addressLabelService, screenSettings);
            }

            return descriptor;
        }

        /// <summary>
        /// Casts the context back to BuildContext and returns its Services object, which the other
        /// getters cast to ServiceContainer; a null argument throws NullReferenceException.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((global::BuildContextModels.BuildContext)a).Services;
        }

        /// <summary>
        /// Returns the container member that CreatePartDescriptor uses both as the device service
        /// and as the binding source.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrimarySource(object a)
        {
            return ((global::BindingSourceModels.ServiceContainer)a).Rgf1MADah6;
        }

        /// <summary>
        /// Calls GetLocalDevice on the device service and returns the result as object; the caller
        /// casts it to ILocalDevice.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeGetLocalDevice(object a)
        {
            return ((global::FenviDor.Hmi.Device.IReadonlyDeviceService)a).GetLocalDevice();
        }

        /// <summary>
        /// Returns the container member that CreatePartDescriptor casts to PartOptions.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetOutputSource(object a)
        {
            return ((global::BindingSourceModels.ServiceContainer)a).O5N1rFN8Pw;
        }

        /// <summary>
        /// Returns the container member that the caller casts to IReadonlyAddressLabelService.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressLabelService(object a)
        {
            return ((global::BindingSourceModels.ServiceContainer)a).Y6i1DgRi6H;
        }

        /// <summary>
        /// Returns the container member that the caller casts to ScreenSettings.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMainSource(object a)
        {
            return ((global::BindingSourceModels.ServiceContainer)a).MR01u5XruZ;
        }

        /// <summary>
        /// The MediaPlayerNormalData returned here supplies the background color, the path, control
        /// and status addresses, and the UseStatus flag.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetNormalSettings(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerModel)a).NormalSettings;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBackgroundColor(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerNormalData)a).BackgroundColor;
        }

        /// <summary>
        /// The local device's ColorBits value is passed unchanged as the int argument of
        /// ColorHelper.ToColor.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetColorBits(object a)
        {
            return ((global::FenviDor.Hmi.Device.ILocalDevice)a).ColorBits;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetReverseColor(object a)
        {
            return ((global::FenviDor.Hmi.Device.ILocalDevice)a).ReverseColor;
        }

        /// <summary>
        /// BackgroundColor is cast to string here, so it must be a string or null. The bit count
        /// and reverse flag go on to ColorHelper.ToColor, whose uint result is stored in ColorInfo.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ConvertToColor(object a, int b, bool c)
        {
            return global::Torvoto.Presentation.ColorHelper.ToColor((string)a, b, c);
        }

        /// <summary>
        /// DisplaySettings must be a DisplaySettingsWithConditionModel, because GetPosition and
        /// GetConditionSettings both cast it to that type.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerModel)a).DisplaySettings;
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPosition(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Position;
        }

        /// <summary>
        /// Forwards the model position and the vector given to CreatePartDescriptor to
        /// ComponentFactory.CTNYHkjb7C; the result is stored in Dw1RBHRRRk.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ApplyOffset(
            object a,
            global::System.Windows.Vector b )
        {
            return global::ComponentFactory.CTNYHkjb7C(a, b);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPathAddress(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerNormalData)a).PathAddress;
        }

        /// <summary>
        /// Shared by the path, control and status addresses. The address comes first, then part
        /// options, binding source, address-label service and screen settings, all passed in that
        /// order to AddressBindingFactory.p8PewGoNxn.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveBinding(
            object a,
            object b,
            object c,
            object e,
            object f )
        {
            return global::Addressing.AddressBindingFactory.p8PewGoNxn(a, b, c, e, f);
        }

        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetControlAddress(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerNormalData)a).ControlAddress;
        }

        /// <summary>
        /// Returns the condition settings that ResolveConditionBinding turns into JJlRaR2n9c.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetConditionSettings(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition.DisplaySettingsWithConditionModel)a).Settings;
        }

        /// <summary>
        /// Takes the same argument order as ResolveBinding but forwards to
        /// ColumnQueryExecutor.kXTKO4Ce8I, and it is used only for the condition settings.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveConditionBinding(
            object a,
            object b,
            object c,
            object e,
            object f )
        {
            return global::ColumnQueryExecutor.kXTKO4Ce8I(a, b, c, e, f);
        }

        /// <summary>
        /// Decides whether CreatePartDescriptor sets the status bit and resolves StatusAddress into
        /// NrsRVi2YID.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool GetUseStatus(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerNormalData)a).UseStatus;
        }

        /// <summary>
        /// Read only when UseStatus is true, after the status bit has been set.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImplAttribute(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetStatusAddress(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart.MediaPlayerNormalData)a).StatusAddress;
        }
    }
}
