/*
 * Turns a user-rights browser model and a build context into a TCmpUserLst build record.
 * BuildUserRightsList builds three fields: the compare list, a user flag word and a popup window
 * id. It turns any failure into a LocationFrames exception that points at the component and its
 * normal-property tab. BuildCompareList fills a TCmpList step by step and hands fonts, scroll,
 * title, table, search and display-condition pieces to other builders. Each builder is reached
 * through a small NoInlining helper that casts its object arguments to the concrete model, context
 * or service type. In both public builders, a is the browser model, b the build context and c the
 * offset added to the component's position.
 */
namespace UserRightsBrowserAdapters
{
    using global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
    using global::FenviDor.Hmi.Models.Components;
    using global::FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
    using global::FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
    using global::FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
    using global::System;
    using global::System.Runtime.CompilerServices;
    using global::System.Windows;
    using global::FenviDor.Locating;
    using WindowLookups;
    using GraphicsLayout;
    using BrowseModeSync;
    using BuildContexts;
    using TableRendering;
    using UserRightsBrowserBuild;
    using BuildServices;
    using FenviDor.Build.Common.Structs;
    using UserRightsQuerying;
    using LocationState;
    using ConditionControls;
    /// <summary>
    /// All members are static and keep no state; each helper works only from its arguments, so the
    /// builders can be called in any order for any number of components.
    /// </summary>
    internal static class UserRightsBrowserMapper
    {
        /// <summary>
        /// Extension entry point; the initializer runs top to bottom, so compare-list failures
        /// (such as an unknown overflow action or a negative spacing) surface before the
        /// mouse-action check in the user flags.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.TCmpUserLst BuildUserRightsList(
            this object a,
            object b,
            Vector c)
        {
            try
            {
                return new global::FenviDor.Build.Common.Structs.TCmpUserLst
                {
                    _lst = (global::FenviDor.Build.Common.Structs.TCmpList)CreateCompareList(a, b, c),
                    _userFlg = GetUserFlags(a),
                    _pop = GetUseViewDetailInfo(GetNormalProperty(a)) ? GetWindowBuildId3(GetServiceProvider(GetServices(b)), GetWindowId(GetNormalProperty(a))) : 0u,
                };
            }
            catch (global::System.Exception)
            {
                // Any exception from the three field builders, including invalid casts in the
                // helpers, is replaced by a LocationFrames that carries the component's own
                // location frame.
                global::LocationState.LocationFrames error = new global::LocationState.LocationFrames();
                SetLocationFrame(error, GetLocationFrame10(a));
                // The tab frame names the normal-property tab of the user-rights browser, so every
                // failure here is reported against that tab, even one raised by the table or
                // search builders.
                SetTabItemLocationFrame(error, global::FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.UserRightsBrowserLocationTable.UserRightsNormalPropertyInfo);
                throw error;
            }
        }

        /// <summary>
        /// Builds the user flag word: bit 1 means detail view is on, bit 2 means a single click
        /// opens it. With detail view off the result is 0 whatever the mouse action.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint BuildUserFlags(object a)
        {
            uint flags = 0u;
            if (!GetUseViewDetailInfo(GetNormalProperty(a)))
            {
                return flags;
            }

            // Bit 1 marks detail view as enabled; the mouse action below can only add to it.
            flags |= 1u;
            global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.MouseActionTypes mouseAction = GetMouseActionType(GetNormalProperty(a));
            if (mouseAction == global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.MouseActionTypes.DoubleClick)
            {
                // DoubleClick adds no bit, so it is told apart from Click only by bit 2 being
                // clear.
                flags |= 0u;
            }
            else if (mouseAction == global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.MouseActionTypes.Click)
            {
                // With detail view on and Click, the flags come to 1 | 2 = 3; with
                // DoubleClick they stay 1.
                flags |= 2u;
            }
            else
            {
                // Only DoubleClick and Click are accepted; any other mouse action stops the
                // build, but only when detail view is on, because the early return skips this
                // check otherwise.
                throw new InvalidOperationException(ConcatStrings("鼠标事件类型异常:", GetMouseActionType(GetNormalProperty(a)).ToString()));
            }

            return flags;
        }

        /// <summary>
        /// Fills a TCmpList from the model. When called directly rather than through
        /// BuildUserRightsList, its exceptions reach the caller unwrapped.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static global::FenviDor.Build.Common.Structs.TCmpList BuildCompareList(
            this object a,
            object b,
            Vector c)
        {
            global::FenviDor.Build.Common.Structs.TCmpList f = new global::FenviDor.Build.Common.Structs.TCmpList();
            // The overflow and title flags are set first; an unknown overflow action throws here,
            // before any other field is computed.
            ApplyContentOverflowAction(a, f);
            // The rectangle is the display-settings position shifted by the vector c, so the same
            // model can be placed at different offsets.
            f._rt = (global::FenviDor.Build.Common.Structs.Rect)OffsetRect(GetPosition(GetDisplaySettings(a)), c);
            ApplyBrowseMode(GetBrowseMode(GetNormalProperty(a)), f, b);
            // Row and column spacing go through Convert.ToUInt32, so a negative spacing throws
            // OverflowException rather than wrapping to a large unsigned value.
            f._rowSpace = ToUnsignedInt(GetRowSpacing(GetNormalProperty(a)));
            f._colSpace = ToUnsignedInt(GetColumnSpacing(GetNormalProperty(a)));
            // AppendFonts receives the list itself rather than returning a value, so it writes its
            // font data into f directly.
            UserRightsBrowserBuild.UserRightsBrowserPartBuild.AppendFonts((UserRightsNormalPropertyModel)GetNormalProperty(a), f, (IBuildContext)b);
            f._inf = (global::FenviDor.Build.Common.Structs.ScrollInf)GetScrollInfo(GetNormalProperty(a));
            f._title = (global::FenviDor.Build.Common.Structs.ListItmInfOffsTab)CreateTitleInfo(GetNormalProperty(a), b);
            f._tab = (global::FenviDor.Build.Common.Structs.ListTableInf)GetTableInfo(GetTableDrawing(a), b);
            f._sch = (global::FenviDor.Build.Common.Structs.SerchCtrl)GetSearchControl(GetUserRightQuery(a), b);
            // The display condition combines the settings without position with five services
            // taken from the context's service container, in the fixed order that
            // BuildEffectiveCondition expects.
            f._dspCtrl = (global::FenviDor.Build.Common.Structs.CondCtrl)CreateCondCtrl(GetSettings(GetDisplaySettings(a)), GetFirstCondition(GetServices(b)), GetRowCondition(GetServices(b)), GetColumnCondition(GetServices(b)), GetValueCondition(GetServices(b)), GetStateCondition(GetServices(b)));
            return f;
        }

        /// <summary>
        /// Sets bits in the list's _flag field from the normal property: 0x40 (64) when the title
        /// is shown and 0x10000 for Scroll. For example, a shown title with Scroll adds 0x10040.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetContentOverflowFlags(object a, object b)
        {
            global::FenviDor.Build.Common.Structs.TCmpList list = (global::FenviDor.Build.Common.Structs.TCmpList)b;
            // 0x40 is set independently of the overflow action, so it is applied even when the
            // action check below then throws.
            if (GetShowTitle(GetNormalProperty(a)))
            {
                list._flag |= 0x40;
            }

            global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction overflowAction = GetContentOverflowAction(GetNormalProperty(a));
            if (overflowAction == global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction.Cutoff)
            {
                // Cutoff contributes no bit; it is the state where bit 16 stays clear.
                list._flag |= 0;
            }
            else if (overflowAction == global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction.Scroll)
            {
                // Scroll sets bit 16 (65536 = 0x10000); Cutoff leaves that bit clear.
                list._flag |= 65536;
            }
            else
            {
                // Only Cutoff and Scroll are accepted; any other overflow action fails the
                // build, and the LocationFrames wrapper in BuildUserRightsList then reports it.
                throw new InvalidOperationException(ConcatStrings("内容超出表格动作类型异常:", GetContentOverflowAction(GetNormalProperty(a)).ToString()));
            }
        }

        /// <summary>
        /// Routes BuildCompareList through an object return; BuildUserRightsList casts the result
        /// back to TCmpList.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateCompareList(object a, object b, Vector c)
        {
            return BuildCompareList(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetUserFlags(object a)
        {
            return BuildUserFlags(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNormalProperty(object a)
        {
            // Every model getter casts its argument directly, so passing the wrong type throws
            // InvalidCastException instead of returning null.
            return ((UserRightsBrowserModel)a).UserRightsNormalPropertyInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseViewDetailInfo(object a)
        {
            return ((UserRightsNormalPropertyModel)a).UseViewDetailInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((IBuildContext)a).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServiceProvider(object a)
        {
            // Returns the window manager from the service container; GetWindowBuildId3 later uses
            // it through the IWindowLookup interface.
            return ((HmiServiceContainer)a).WindowManager();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetWindowId(object a)
        {
            return ((UserRightsNormalPropertyModel)a).Window;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetWindowBuildId3(object a, Guid b)
        {
            // Maps a window Guid to the numeric id stored in the _pop field.
            return ((IWindowLookup)a).GetWindowBuildId(b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLocationFrame10(object a)
        {
            // Gives the component-level frame used when a build failure is reported.
            return ((ComponentBaseModel)a).GetLocationFrame();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetLocationFrame(object a, object b)
        {
            ((LocationFrames)a).ComponentLocationFrame = (ComponentLocationFrame)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void SetTabItemLocationFrame(object a, object b)
        {
            ((LocationFrames)a).TabItemLocationFrame = (TabItemLocationFrame)b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.MouseActionTypes GetMouseActionType(
            object a)
        {
            return ((UserRightsNormalPropertyModel)a).MouseActionType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string ConcatStrings(object a, object b)
        {
            // Joins the fixed message prefix with the enum value's name, so the exception text
            // ends with the value that was rejected.
            return string.Concat((string)a, (string)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyContentOverflowAction(object a, object b)
        {
            SetContentOverflowFlags(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetDisplaySettings(object a)
        {
            return ((UserRightsBrowserModel)a).DisplaySettings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetPosition(object a)
        {
            return ((DisplaySettingsWithConditionModel)a).Position;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object OffsetRect(object a, Vector b)
        {
            // The position model is passed as object; GetBoundsOffset applies the vector b to it
            // and returns the bounds.
            return PositionExtensions.GetBoundsOffset(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetBrowseMode(object a)
        {
            return ((UserRightsNormalPropertyModel)a).BrowseMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void ApplyBrowseMode(object a, object b, object c)
        {
            // The browse-mode mapper gets the list b and the context c and writes browse-mode
            // settings into the list.
            BrowseModeMapper.ApplyBrowseMode(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetRowSpacing(object a)
        {
            return ((UserRightsNormalPropertyModel)a).RowSpacing;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ToUnsignedInt(int a)
        {
            // Convert.ToUInt32 checks the range: 5 becomes 5u, while -1 throws OverflowException.
            return Convert.ToUInt32(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetColumnSpacing(object a)
        {
            return ((UserRightsNormalPropertyModel)a).ColumnSpacing;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetScrollInfo(object a)
        {
            // Only the normal property is needed to build the scroll info; no context is passed.
            return UserRightsBrowserBuild.UserRightsBrowserPartBuild.CreateScrollInfo((UserRightsNormalPropertyModel)a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateTitleInfo(object a, object b)
        {
            // The result is cast to ListItmInfOffsTab and stored as the list's title info.
            return UserRightsBrowserBuild.UserRightsBrowserPartBuild.CreateListItems((UserRightsNormalPropertyModel)a, (IBuildContext)b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableDrawing(object a)
        {
            return ((UserRightsBrowserModel)a).TableDrawing;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetTableInfo(object a, object b)
        {
            // The table drawing model and the context are both passed as object; the converter's
            // result becomes the list's _tab.
            return TableDrawingConverter.CreateTableInfo(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUserRightQuery(object a)
        {
            return ((UserRightsBrowserModel)a).UserRightQueryPropertyInfo;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSearchControl(object a, object b)
        {
            // Builds the search control from the user-right query property; the result becomes the
            // list's _sch.
            return UserRightQueryMapper.BuildSearchControl(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetSettings(object a)
        {
            // These settings are later cast to DisplaySettingsWithoutPositionData inside
            // CreateCondCtrl.
            return ((DisplaySettingsWithConditionModel)a).Settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetFirstCondition(object a)
        {
            // Returns the container's register-table service, the second argument to
            // BuildEffectiveCondition.
            return ((HmiServiceContainer)a).RegisterTableService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRowCondition(object a)
        {
            // Returns the container's HMI project service, the third condition argument.
            return ((HmiServiceContainer)a).HmiProjectService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetColumnCondition(object a)
        {
            // Returns the container's address-label service, the fourth condition argument.
            return ((HmiServiceContainer)a).AddressLabelService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueCondition(object a)
        {
            // Returns the container's device tag library service, the fifth condition argument.
            return ((HmiServiceContainer)a).DeviceTagLibraryService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetStateCondition(object a)
        {
            // Returns the container's session cache, the last condition argument.
            return ((HmiServiceContainer)a).SessionCache();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateCondCtrl(
            object a,
            object b,
            object c,
            object f,
            object g,
            object i)
        {
            // Only a is cast here; the five service objects are passed through untyped, as they
            // came from the container.
            return ConditionControlExtensions.BuildEffectiveCondition((FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData)a, b, c, f, g, i);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetShowTitle(object a)
        {
            // Read by SetContentOverflowFlags to decide the 0x40 bit.
            return ((UserRightsNormalPropertyModel)a).ShowTitle;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static global::FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction GetContentOverflowAction(
            object a)
        {
            // Read twice by SetContentOverflowFlags: once for the choice and again for the error
            // message.
            return ((UserRightsNormalPropertyModel)a).ContentOverflowAction;
        }
    }
}
