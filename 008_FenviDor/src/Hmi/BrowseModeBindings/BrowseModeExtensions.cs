/*
 * Copies browse-mode options from a BrowseModeData model into an OperateLogSettings object.
 * ApplyBrowseModeSettings first ORs flag bits into zItoCu3Pka through ApplyBrowseModeFlagsOf. When
 * the scroll bar is used, it then reduces two short fields of the U7noyd4HrI object by the scroll
 * bar width. It also builds address bindings for the page and hidden registers from the
 * BuildContext's ServiceContainer, and stores the width in I7VoSkGYZa. Each small helper casts its
 * object argument and reads one member, so an argument of the wrong type makes the cast throw
 * InvalidCastException.
 */
namespace Hmi.BrowseModeBindings {
    using System;
    using System.Runtime.CompilerServices;
    
    
    /// <summary>
    /// Stateless helpers; all state lives in the data, settings and context objects passed in, and
    /// only the settings object is written.
    /// </summary>
    internal static class BrowseModeExtensions {
        
        /// <summary>
        /// Besides the guarded steps, I7VoSkGYZa always receives the scroll bar width, even when
        /// UseScrollBar is false; Convert.ToUInt32 throws OverflowException for a negative width.
        /// Calling this twice on the same settings subtracts the width twice.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyBrowseModeSettings(this object data, object settings, object context) {
            // The flags step reads only data, so it can run first without depending on the
            // adjustments below.
            ApplyBrowseModeFlagsOf(data, settings);
            if (IsScrollBarUsed(data)) {
                object f;
                // Example: if fWhDbRWcRB is 480 and ScrollBarWidth is 20, it becomes 460;
                // Convert.ToInt16 throws OverflowException for a width outside the short range.
                f = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).U7noyd4HrI;
                ((Ddoj6nCIYWrNmkIPCbv.U565X8CMHTh8tIeDolU)(f)).fWhDbRWcRB = ((short)((((Ddoj6nCIYWrNmkIPCbv.U565X8CMHTh8tIeDolU)(f)).fWhDbRWcRB - ToShortValue(GetScrollBarWidth(data)))));
                // JOUDWvDlP0 is reduced by the same width as fWhDbRWcRB; g and f are read from the
                // same property.
                object g;
                g = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).U7noyd4HrI;
                ((Ddoj6nCIYWrNmkIPCbv.U565X8CMHTh8tIeDolU)(g)).JOUDWvDlP0 = ((short)((((Ddoj6nCIYWrNmkIPCbv.U565X8CMHTh8tIeDolU)(g)).JOUDWvDlP0 - ToShortValue(GetScrollBarWidth(data)))));
            }
            // Services are looked up again for each argument; every lookup reads the same Services
            // property of the context.
            if (IsPageRegUsed(data)) {
                ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).pHvR1NXPgp = CreateBrowseBinding(GetPageAddress(data), GetBrowsePrimaryAddress(GetBrowseServices(context)), GetBrowseRgfSetting(GetBrowseServices(context)), GetBrowseSecondaryAddress(GetBrowseServices(context)), GetBrowseTertiaryAddress(GetBrowseServices(context)));
            }
            ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).I7VoSkGYZa = ToUIntValue(GetScrollBarWidth(data));
            // The hidden-register binding reuses the same four service values as the page binding,
            // only with HiddenAddress.
            if (IsHiddenRegUsed(data)) {
                ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).PfORH3juh7 = CreateBrowseBinding(GetHiddenAddress(data), GetBrowsePrimaryAddress(GetBrowseServices(context)), GetBrowseRgfSetting(GetBrowseServices(context)), GetBrowseSecondaryAddress(GetBrowseServices(context)), GetBrowseTertiaryAddress(GetBrowseServices(context)));
                // This must run after PfORH3juh7 is assigned, because it writes into the register
                // field of the newly created binding.
                Torvoto.BitHelper.SetBits(ref ((PartLayoutModels.BitfieldRegister)(((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).PfORH3juh7)).wHakuCmD0s, 12, 4, 0);
            }
        }
        
        /// <summary>
        /// Each enabled option ORs one bit into zItoCu3Pka; existing bits are kept and none are
        /// cleared. The scroll-bar-height bit is added only inside the scroll bar branch, so
        /// IsIgnoreScrollBarHeight alone adds nothing. Example: scroll bar and check box on, the
        /// rest off, adds 16 | 134217728 = 134217744.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyBrowseModeFlags(object data, object settings) {
            if (IsScrollBarUsed(data)) {
                ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka | 16u;
                if (IsScrollBarHeightIgnored(data)) {
                    ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka | 33554432u;
                }
            }
            if (IsSlidingScreenUsed(data)) {
                ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka | 32u;
            }
            if (IsPageRegUsed(data)) {
                ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka | 256u;
            }
            if (IsHiddenRegUsed(data)) {
                ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka | 1048576u;
            }
            if (IsCheckBoxShown(data)) {
                ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka = ((HWv5pVLGv0jXwEqZEZ1.OperateLogSettings)(settings)).zItoCu3Pka | 134217728u;
            }
        }
        
        /// <summary>
        /// Internal entry point to the private flag step; ApplyBrowseModeSettings calls this rather
        /// than ApplyBrowseModeFlags directly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyBrowseModeFlagsOf(object data, object settings) {
            ApplyBrowseModeFlags(data, settings);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsScrollBarUsed(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).UseScrollBar;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetScrollBarWidth(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).ScrollBarWidth;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ToShortValue(int value) {
            return System.Convert.ToInt16(value);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsPageRegUsed(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).UsePageReg;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPageAddress(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).PageAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseServices(object context) {
            return ((BuildContextModels.BuildContext)(context)).Services;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowsePrimaryAddress(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).O5N1rFN8Pw;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseRgfSetting(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).Rgf1MADah6;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseSecondaryAddress(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).Y6i1DgRi6H;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseTertiaryAddress(object services) {
            return ((BindingSourceModels.ServiceContainer)(services)).MR01u5XruZ;
        }
        
        /// <summary>
        /// Passes the address and the four service values in this order to p8PewGoNxn; the cursor
        /// file uses EydeORtg1x instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateBrowseBinding(object address, object primary, object rgfSetting, object secondary, object tertiary) {
            return Addressing.AddressBindingFactory.p8PewGoNxn(address, primary, rgfSetting, secondary, tertiary);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUIntValue(int value) {
            return System.Convert.ToUInt32(value);
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsHiddenRegUsed(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).UseHiddenReg;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetHiddenAddress(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).HiddenAddress;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsScrollBarHeightIgnored(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).IsIgnoreScrollBarHeight;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsSlidingScreenUsed(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).UseSlidingScreen;
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsCheckBoxShown(object data) {
            return ((FenviDor.Hmi.Models.Components.Common.BrowserMode.BrowseModeData)(data)).ShowCheckBox;
        }
    }
}
