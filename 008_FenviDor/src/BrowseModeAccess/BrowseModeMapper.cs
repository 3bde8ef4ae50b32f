/*
 * Copies browse-mode settings onto a list component. It sets feature bits in the component's flag
 * word, shrinks its rectangle for a scroll bar, and stores the scroll bar width. It also builds
 * page and hidden-column register addresses using the build context's services.
 */
using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using BuildContexts;
using DeviceHosting;
using VariableFactories;

namespace BrowseModeAccess
{
    internal static class BrowseModeMapper
    {
        /// <summary>
        /// The arguments are cast from object, so any argument of another type throws
        /// InvalidCastException.
        /// </summary>
        public static void ApplyBrowseModeLayout(this object browseMode, object component, object context)
        {
            var data = (BrowseModeData)browseMode;
            var cmp = (TCmpList)component;
            var services = (StudioServiceContainer)((BuildContext)context).Services;

            UpdateBrowseFlags(data, cmp);

            if (data.UseScrollBar)
            {
                // The right and bottom edges shrink by the same width; with width 20, an _x2 of
                // 400 becomes 380.
                cmp._rt._x2 -= Convert.ToInt16(data.ScrollBarWidth);
                cmp._rt._y2 -= Convert.ToInt16(data.ScrollBarWidth);
            }

            if (data.UsePageReg)
            {
                cmp._brws = RegisterAddressBuilder.Build(
                    data.PageAddress,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetConnectionService(),
                    services.GetTagLibraryUpdater(),
                    false);
            }

            // This is stored whether or not the scroll bar is enabled.
            cmp._brwsWd = Convert.ToUInt32(data.ScrollBarWidth);

            if (data.UseHiddenReg)
            {
                cmp._hideCol = RegisterAddressBuilder.Build(
                    data.HiddenAddress,
                    services.GetTempStore(),
                    services.GetHmiProjectBuilder(),
                    services.GetAddressLabelService(),
                    services.GetConnectionService(),
                    services.GetTagLibraryUpdater(),
                    false);
                // This runs after Build, so the bit change applies to the newly built address.
                Torvoto.BitHelper.SetBits(ref cmp._hideCol._flag, 12, 4, 0);
            }
        }

        /// <summary>
        /// Bits are only ever ORed in, so bits already set on the component stay set when an option
        /// is off. The ignore-height bit is added only together with the scroll bar bit.
        /// </summary>
        private static void UpdateBrowseFlags(BrowseModeData data, TCmpList cmp)
        {
            if (data.UseScrollBar)
            {
                cmp._flag = cmp._flag | 16U;
                if (data.IsIgnoreScrollBarHeight)
                {
                    cmp._flag = cmp._flag | 33554432U;
                }
            }

            if (data.UseSlidingScreen)
            {
                cmp._flag = cmp._flag | 32U;
            }

            if (data.UsePageReg)
            {
                cmp._flag = cmp._flag | 256U;
            }

            if (data.UseHiddenReg)
            {
                cmp._flag = cmp._flag | 1048576U;
            }

            if (data.ShowCheckBox)
            {
                cmp._flag = cmp._flag | 134217728U;
            }
        }
    }
}
