/*
 * Copies browse-mode settings from a BrowseModeData object onto a TCmpList component during a
 * build. ApplyBrowseMode sets option bits through UpdateCmpFlags, shrinks the rectangle for a
 * scroll bar, and compiles page and hidden register addresses with the build context's services.
 */
using System;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;

namespace BrowseModeSync
{
    internal static class BrowseModeMapper
    {
        /// <summary>
        /// Wrongly typed arguments throw InvalidCastException before the component changes.
        /// </summary>
        public static void ApplyBrowseMode(this object data, object cmpList, object context)
        {
            var mode = (BrowseModeData)data;
            var cmpv = (TCmpList)cmpList;
            var services = ((IBuildContext)context).Services;

            UpdateCmpFlags(mode, cmpv);
            if (mode.UseScrollBar)
            {
                // Width 20 turns an _x2 of 300 into 280; Convert.ToInt16 throws OverflowException
                // past 32767.
                cmpv._rt._x2 -= Convert.ToInt16(mode.ScrollBarWidth);
                cmpv._rt._y2 -= Convert.ToInt16(mode.ScrollBarWidth);
            }
            if (mode.UsePageReg)
            {
                cmpv._brws = RegisterCompiler.BuildAddressValue(mode.PageAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false);
            }
            // Stored even when UseScrollBar is off.
            cmpv._brwsWd = Convert.ToUInt32(mode.ScrollBarWidth);
            if (mode.UseHiddenReg)
            {
                cmpv._hideCol = RegisterCompiler.BuildAddressValue(mode.HiddenAddress, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), false);
                // Must follow the assignment, which replaces _hideCol whole.
                Torvoto.BitHelper.SetBits(ref cmpv._hideCol._flag, 12, 4, 0);
            }
        }

        /// <summary>
        /// Bits are only ORed in, never cleared, so bits already set stay when an option is off;
        /// 0x2000000 needs UseScrollBar too.
        /// </summary>
        internal static void UpdateCmpFlags(object data, object cmpList)
        {
            var mode = (BrowseModeData)data;
            var cmpv = (TCmpList)cmpList;

            if (mode.UseScrollBar)
            {
                cmpv._flag |= 0x10u;
                if (mode.IsIgnoreScrollBarHeight)
                {
                    cmpv._flag |= 0x2000000u;
                }
            }
            if (mode.UseSlidingScreen)
            {
                cmpv._flag |= 0x20u;
            }
            if (mode.UsePageReg)
            {
                cmpv._flag |= 0x100u;
            }
            if (mode.UseHiddenReg)
            {
                cmpv._flag |= 0x100000u;
            }
            if (mode.ShowCheckBox)
            {
                cmpv._flag |= 0x8000000u;
            }
        }
    }
}
