/*
 * Maps a user-rights browser model to a BrowserRightsRecord. BuildRightsRecord is the entry point.
 * It gets its part state from BuildPartRightsState and its mouse flag bits from
 * GetMouseActionFlagsValue, and it asks the context's services for a window build id.
 * BuildPartRightsState first sets flag bits through ApplyContentOverflow, then fills position,
 * browse mode, spacing, layout, table drawing, right query and tab layout from helper calls. The
 * object parameters are cast to UserRightsBrowserModel and BuildContext, so other types fail with
 * InvalidCastException.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.Hmi.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using Hmi.BrowseModeBindings;

namespace UserRightsBrowserAdapters
{
    internal static class UserRightsBrowserMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static BrowserRightsRecord BuildRightsRecord(this object model, object context, Vector offset)
        {
            // Any exception in the build, including a cast failure or an unexpected enum value, is
            // turned into a LocationException, and the original exception is not passed to its
            // constructor.
            try
            {
                // WindowBuildNumber is 0 when view detail is off; otherwise the provider resolves
                // an id for the configured Window.
                return new BrowserRightsRecord
                {
                    PartState = BuildPartRightsState(model, context, offset),
                    MouseActionFlags = GetMouseActionFlagsValue(model),
                    WindowBuildNumber = ((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.UseViewDetailInfo
                        ? ((BuildContext)context).Services.WindowBuildProvider.GetWindowBuildId(((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.Window)
                        : 0u,
                };
            }
            catch (Exception)
            {
                var exception = new LocationException();
                // Both the component's location frame and the tab-item frame are recorded, so the
                // exception points at the property group that was being built.
                exception.SetComponentLocationFrame(((ComponentBaseModel)model).GetLocationFrame());
                exception.SetTabItemLocationFrame(UserRightsBrowserLocationTable.UserRightsNormalPropertyInfo);
                throw exception;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static uint GetMouseActionFlagsValue(object model)
        {
            // Bits accumulate with OR. View detail off returns 0, OneClick returns 1 and
            // DoubleClick returns 1|2 = 3.
            uint flags = default;

            if (((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.UseViewDetailInfo)
            {
                flags |= 1u;
                var mouseActionType = ((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.MouseActionType;
                switch (mouseActionType)
                {
                    case MouseActionTypes.OneClick:
                        break;
                    case MouseActionTypes.DoubleClick:
                        flags |= 2u;
                        break;
                    // Unknown mouse action types throw only when view detail is on, because the
                    // switch is never reached otherwise.
                    default:
                        throw new System.InvalidOperationException($"鼠标事件类型异常:{((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.MouseActionType}");
                }
            }

            return flags;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static OperateLogSettings BuildPartRightsState(this object model, object context, Vector offset)
        {
            var settings = new OperateLogSettings();
            // Content-overflow flags are set before the browse mode and layout helpers receive the
            // same settings object.
            ApplyContentOverflow(model, settings);
            // The stored position is combined with the caller's offset vector.
            settings.DisplayPosition = ComponentFactory.CreateDisplayPosition(((UserRightsBrowserModel)model).DisplaySettings.Position, offset);
            BrowseModeExtensions.ApplyBrowseModeSettings(((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.BrowseMode, settings, context);
            // A negative or too-large spacing makes Convert.ToUInt32 throw OverflowException,
            // which BuildRightsRecord rethrows as a LocationException.
            settings.RowSpacing = System.Convert.ToUInt32(((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.RowSpacing);
            settings.ColumnSpacing = System.Convert.ToUInt32(((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.ColumnSpacing);
            LayoutHelper.ApplyLayout(((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo, settings, (BuildContext)context);
            settings.LayoutInfo = LayoutHelper.GetLayoutInfo(((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo);
            settings.MergedLayoutInfo = LayoutHelper.MergeLayoutInfo(((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo, context);
            settings.TableDrawing = TableDrawingCalculator.Calculate(((UserRightsBrowserModel)model).TableDrawing, context);
            settings.RightQuery = RightQueryResolver.Resolve(((UserRightsBrowserModel)model).UserRightQueryPropertyInfo, context);
            // The tab layout comes from the display settings plus the bindings, adapter target,
            // source and options held in the context's services.
            settings.TabLayout = ColumnQueryExecutor.Execute(
                ((UserRightsBrowserModel)model).DisplaySettings.Settings,
                ((BuildContext)context).Services.ServiceBindings,
                ((BuildContext)context).Services.AdapterTarget,
                ((BuildContext)context).Services.AdapterSource,
                ((BuildContext)context).Services.AdapterOptions);
            return settings;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void ApplyContentOverflow(object model, object settings)
        {
            // Bits are ORed onto any existing flags. A shown title adds 64 and Paging adds 65536,
            // so with both the result is 65600.
            if (((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.ShowTitle)
            {
                ((OperateLogSettings)settings).Flags |= 64u;
            }

            var rightExportType = ((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.ContentOverflowAction;
            switch (rightExportType)
            {
                case FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction.StopScrolling:
                    // StopScrolling adds no bit, and any other value besides Paging throws.
                    break;
                case FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.ContentOverflowAction.Paging:
                    ((OperateLogSettings)settings).Flags |= 65536u;
                    break;
                default:
                    throw new System.InvalidOperationException($"内容超出表格动作类型异常:{((UserRightsBrowserModel)model).UserRightsNormalPropertyInfo.ContentOverflowAction}");
            }
        }
    }
}
