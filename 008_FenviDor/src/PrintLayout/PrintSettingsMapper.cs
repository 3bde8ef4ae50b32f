/*
 * Turns a print-settings model into a ListPrint record. Statistic options become bits in one flag
 * field, header and footer windows become build ids through the build context's window manager,
 * and the trigger address is compiled with the context's services.
 */
using System.Windows;
namespace PrintLayout
{
    using Torvoto;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models;
    using BuildContexts;
    using AddressCompiler;
    internal static class PrintSettingsMapper
    {
        #region Factory Methods
        public static ListPrint BuildListPrint(this object settings, object buildContext, Vector paperMargin)
        {
            // Both casts throw InvalidCastException for any other argument type, so callers must
            // pass the settings model and an IBuildContext.
            var model = (PrinttingSettingModel)settings;
            var services = ((IBuildContext)buildContext).Services;
            var listPrint = new ListPrint();
            // Each enabled statistic sets its own bit: minimum 8, maximum 9, average 10.
            if (model.IsPrinMax)
                BitHelper.SetBitOn(ref listPrint._flag, 9);
            if (model.IsPrinMin)
                BitHelper.SetBitOn(ref listPrint._flag, 8);
            if (model.IsPrinAvg)
                BitHelper.SetBitOn(ref listPrint._flag, 10);
            if (model.IsPrintHeader)
            {
                // If the option is off, the window number keeps its value from construction.
                listPrint._headWinNo = services.WindowManager()
                    .GetWindowBuildId(model.HeaderWindow);
            }
            if (model.IsPrintFooter)
            {
                listPrint._footWinNo = services.WindowManager()
                    .GetWindowBuildId(model.FooterWindow);
            }
            // The trigger is compiled every time, whichever print options are enabled.
            listPrint._trig = RegisterCompiler.BuildAddressValue(
                                model.TriggerAddress,
                                services.RegisterTableService(),
                                services.HmiProjectService(),
                                services.AddressLabelService(),
                                services.DeviceTagLibraryService(),
                                services.SessionCache());
            return listPrint;
        }
        #endregion
    }
}
