/*
 * Turns a user-rights browser component model into the table records used by the build.
 * BuildUserList wraps the compare list from BuildCompareList together with a user flag word and,
 * when detail viewing is on, the build id of the detail window. BuildCompareList fills the list's
 * flags, bounds, spacing, scroll, title, table style, query control and display condition from the
 * model and the build context. Any exception while building the user list is replaced by a located
 * build exception for the component.
 */
namespace UserRightsBrowserBuild
{
    using System;
    using System.Runtime.CompilerServices;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
    using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
    using UserRightsBrowserPart = FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
    using Vector = System.Windows.Vector;

    internal static class TableCompareBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpUserLst BuildUserList(this object component, object context, Vector offset)
        {
            // Everything inside the try, including the cast checks and the mouse-action check in
            // GetUserFlags, ends up in the same located exception, so the caller sees the
            // component's location rather than the original error.
            try
            {
                return new TCmpUserLst
                {
                    _lst = BuildCompareList(component, context, offset),
                    _userFlg = GetUserFlags(component),
                    _pop = GetNormalInfo(component).UseViewDetailInfo ? ((BuildContexts.BuildContext)context).Services.GetWindowManager().GetWindowBuildId(GetNormalInfo(component).Window) : 0u
                };
            }
            catch (Exception)
            {
                // The new exception is given the component's location frame and the
                // normal-property entry of the location table; the caught exception is not passed
                // into it.
                BuildErrors.LocatedBuildException problem = new BuildErrors.LocatedBuildException();
                problem.GcO7JdahHD(((ComponentBaseModel)component).GetLocationFrame());
                problem.F147ycQrkZ(UserRightsBrowserLocationTable.UserRightsNormalPropertyInfo);
                throw problem;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static uint GetUserFlags(object component)
        {
            UserRightsNormalPropertyModel normalInfo = GetNormalInfo(component);
            uint flags = 0;
            // With detail viewing off, the result is 0 and the mouse action is never checked, so
            // an unexpected action value raises nothing here.
            if (!normalInfo.UseViewDetailInfo)
            {
                return flags;
            }
            // Bit 1 marks detail viewing as on; bit 2 is added below for a right-button action.
            // For example, detail viewing with RightDone gives 3, and with LeftDone gives 1.
            flags |= 1;
            UserRightsBrowserPart.MouseActionTypes action = normalInfo.MouseActionType;
            if (action == UserRightsBrowserPart.MouseActionTypes.LeftDone)
            {
                flags |= 0;
            }
            else if (action == UserRightsBrowserPart.MouseActionTypes.RightDone)
            {
                flags |= 2;
            }
            else
            {
                // Any action other than LeftDone or RightDone is rejected, with the value added to
                // the message.
                throw new InvalidOperationException("鼠标事件类型异常:" + action.ToString());
            }
            return flags;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TCmpList BuildCompareList(this object component, object context, Vector offset)
        {
            // The casts fail with InvalidCastException unless component is a
            // UserRightsBrowserModel and context is a BuildContext.
            UserRightsBrowserModel model = (UserRightsBrowserModel)component;
            UserRightsNormalPropertyModel normalInfo = model.UserRightsNormalPropertyInfo;
            BuildContexts.BuildContext buildContext = (BuildContexts.BuildContext)context;
            TCmpList list = new TCmpList();
            ApplyOverflowFlags(normalInfo, list);
            list._rt = (Rect)RectHelpers.LayoutExtensions.GetBoundsWithOffset(model.DisplaySettings.Position, offset);
            BrowseModeAccess.BrowseModeMapper.ApplyBrowseModeLayout(normalInfo.BrowseMode, list, context);
            // Convert.ToUInt32 throws OverflowException for negative spacing values.
            list._rowSpace = Convert.ToUInt32(normalInfo.RowSpacing);
            list._colSpace = Convert.ToUInt32(normalInfo.ColumnSpacing);
            UserRightsBrowserBuild.YxldrOGhunDX04jvNUL.Ou9GBECH45(normalInfo, list, buildContext);
            list._inf = (ScrollInf)UserRightsBrowserBuild.YxldrOGhunDX04jvNUL.BuildScrollInfo(normalInfo);
            list._title = (ListItmInfOffsTab)UserRightsBrowserBuild.YxldrOGhunDX04jvNUL.BuildItemList(normalInfo, context);
            list._tab = (ListTableInf)TableStyling.TableStyleBuilder.BuildTableStyle(model.TableDrawing, context);
            list._sch = (SerchCtrl)UserRightsQuery.QueryControlBuilder.ToQueryControl(model.UserRightQueryPropertyInfo, context);
            list._dspCtrl = (CondCtrl)ConditionControlBuild.ConditionControlBuilder.BuildEffectiveCondition(model.DisplaySettings.Settings, buildContext.Services.GetTempStore(), buildContext.Services.GetHmiProjectBuilder(), buildContext.Services.GetAddressLabelService(), buildContext.Services.PPgnCCAGGI(), buildContext.Services.GetTagLibraryUpdater());
            return list;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyOverflowFlags(UserRightsNormalPropertyModel normalInfo, TCmpList list)
        {
            if (normalInfo.ShowTitle)
            {
                // 0x40 marks the title row as shown; the overflow bits below are OR-ed into the
                // same flag word. For example, ShowTitle with Displace gives 0x10040.
                list._flag |= 0x40;
            }
            UserRightsBrowserPart.ContentOverflowAction action = normalInfo.ContentOverflowAction;
            if (action == UserRightsBrowserPart.ContentOverflowAction.Cut)
            {
                list._flag |= 0;
                return;
            }
            if (action == UserRightsBrowserPart.ContentOverflowAction.Displace)
            {
                list._flag |= 0x10000;
                return;
            }
            // Only Cut and Displace are accepted; Cut leaves the flag word unchanged.
            throw new InvalidOperationException("内容超出表格动作类型异常:" + action.ToString());
        }

        private static UserRightsNormalPropertyModel GetNormalInfo(object component)
        {
            // Called twice by BuildUserList, so the cast and property read happen once per call.
            return ((UserRightsBrowserModel)component).UserRightsNormalPropertyInfo;
        }
    }
}
