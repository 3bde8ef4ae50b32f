/*
 * Turns an output-settings model into an OutputCtrl struct during a build. The extension method
 * reads the model and build context only through small helpers that take object and cast it back
 * to the concrete type, so passing the wrong type fails at runtime with InvalidCastException. Bits
 * 0 and 1 of _flag record whether position and size are output. _ctl is built from the output
 * address plus five values taken from the build context's service container.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Timers;
using System.Linq.Expressions;
using System.Web;
using System.Windows;
using System.Windows.Forms;
using ICSharpCode.Core;
using Unity;
using Csla;
using Reversible;
using ContinuousLinq;
namespace OutputBuilding
{
    static
        class OutputControlBuilder
    {
        public static global::FenviDor.Build.Common.Structs.OutputCtrl ToOutputCtrl([global::Torvoto.Annotations.NotNull] this global::FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsData obj, [global::Torvoto.Annotations.NotNull] global::BuildContexts.BuildContext buildContext)
        {
            // Returned unchanged when output is unused or Usage is null, so both flag bits stay
            // clear and _ctl keeps its default value.
            global::FenviDor.Build.Common.Structs.OutputCtrl result = new global::FenviDor.Build.Common.Structs.OutputCtrl();
            if (!IsOutputUsed(obj))
                return result;
            if (GetUsage(obj) == null)
                return result;
            // Usage is read again through GetUsage on every call rather than being held in a
            // local.
            if (HasOutputPosition(GetUsage(obj)))
                global::Torvoto.BitHelper.SetBitOn(ref result._flag, 0);
            if (HasOutputSize(GetUsage(obj)))
                global::Torvoto.BitHelper.SetBitOn(ref result._flag, 1);
            // The five service arguments are passed in a fixed order, primary through quinary, and
            // each call reads Services from the context anew.
            result._ctl = global::VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(GetOutputAddress(GetUsage(obj)), GetPrimaryService(GetServices(buildContext)), GetSecondaryService(GetServices(buildContext)), GetTertiaryService(GetServices(buildContext)), GetQuaternaryService(GetServices(buildContext)), GetQuinaryService(GetServices(buildContext)), false);
            return result;
        }
        internal static bool IsOutputUsed(object a)
        {
            // A null argument ends in NullReferenceException when the property is read.
            return ((global::FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsData)a).UseOutput;
        }
        internal static object GetUsage(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsData)a).Usage;
        }
        internal static bool HasOutputPosition(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsUsageData)a).OutputPosition;
        }
        internal static bool HasOutputSize(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsUsageData)a).OutputSize;
        }
        internal static object GetOutputAddress(object a)
        {
            return ((global::FenviDor.Hmi.Models.Components.Common.OutputSettings.OutputSettingsUsageData)a).OutputAddress;
        }
        /// <summary>
        /// Returned as object; the helpers below cast it back to StudioServiceContainer.
        /// </summary>
        internal static object GetServices(object a)
        {
            return ((global::BuildContexts.BuildContext)a).Services;
        }
        internal static object GetPrimaryService(object a)
        {
            return ((global::DeviceHosting.StudioServiceContainer)a).GetTempStore();
        }
        internal static object GetSecondaryService(object a)
        {
            return ((global::DeviceHosting.StudioServiceContainer)a).GetHmiProjectBuilder();
        }
        internal static object GetTertiaryService(object a)
        {
            return ((global::DeviceHosting.StudioServiceContainer)a).GetAddressLabelService();
        }
        internal static object GetQuaternaryService(object a)
        {
            // The fourth service argument comes from PPgnCCAGGI on the container.
            return ((global::DeviceHosting.StudioServiceContainer)a).PPgnCCAGGI();
        }
        internal static object GetQuinaryService(object a)
        {
            return ((global::DeviceHosting.StudioServiceContainer)a).GetTagLibraryUpdater();
        }
    }
}
