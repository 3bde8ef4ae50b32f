/*
 * Converts a table component model into a TCmpTable record, filling bounds, colors, pens, grid
 * sizes, selection data and control conditions. BuildTableCompileData casts its inputs to
 * TableModel and IBuildContext and calls SetTableFlags first. It then fills the remaining fields
 * from NormalInfo, ControlSettingInfo and DisplaySettingInfo. Any exception on the way is replaced
 * by a LocationFrames exception describing where the component sits.
 */
namespace TableCompare
{
    using App.Rendering.Selection;
    using BuildContexts;
    using ComputeHelpers;
    using ConditionControls;
    using Torvoto.Presentation;
    using FenviDor.Build;
    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Models.Components;
    using FenviDor.Hmi.Models.Components.Graphicses.Table;
    using GraphicsLayout;
    using LocationState;
    using PenStyleConversion;
    using System;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Static extension helpers with no fields of their own.
    /// </summary>
    internal static class TableCompareBuilder
    {
        /// <summary>
        /// 表格构建
        /// </summary>
        /// <param name="component">表格组件</param>
        /// <param name="buildData">构建数据</param>
        /// <param name="location">偏移位置</param>
        /// <returns>表格静态显示数据</returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static TCmpTable BuildTableCompileData(
            this object component,
            object buildData,
            Vector location)
        {
            // The casts sit inside the try, so a component that is not a TableModel, or buildData
            // that is not an IBuildContext, also ends in the catch below.
            try
            {
                // 1.基本信息
                var cmpTableData = new TCmpTable();
                var services = ((IBuildContext)buildData).Services;
                // The local device's ColorBits and the current model's BGR setting are passed to
                // every ColorHelper.ToColor call below.
                var localDevice = services.HmiProjectService().GetLocalDevice();
                // SetTableFlags only ORs bits into _flag, so whatever value the new TCmpTable
                // starts with is kept.
                SetTableFlags((TableModel)component, cmpTableData);
                // The bounds are the model's position offset by the location vector supplied by
                // the caller.
                cmpTableData._rt = PositionExtensions.GetBoundsOffset(((TableModel)component).NormalInfo.Position, location);
                // _bk and _pat are both taken from the same background color.
                cmpTableData._bkGrd = new TBrush
                {
                    _flag = 1u,
                    _bk = ColorHelper.ToColor(((TableModel)component).NormalInfo.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = ColorHelper.ToColor(((TableModel)component).NormalInfo.BackgroundColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };
                // Convert.ToUInt16 throws OverflowException for a border size outside 0..65535,
                // and the catch turns that into LocationFrames.
                cmpTableData._frm = PenExtensions.CreatePenFromStyle(
                    ((TableModel)component).NormalInfo.OutlineBorderDashStyle,
                    Convert.ToUInt16(((TableModel)component).NormalInfo.OutlineBorderSize),
                    ColorHelper.ToColor(((TableModel)component).NormalInfo.OutlineBorderColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));
                // The split-line pen is built the same way as the outline pen, from the split-line
                // style, size and color.
                cmpTableData._split = PenExtensions.CreatePenFromStyle(
                    ((TableModel)component).NormalInfo.SplitlineDashStyle,
                    Convert.ToUInt16(((TableModel)component).NormalInfo.SplitlineSize),
                    ColorHelper.ToColor(((TableModel)component).NormalInfo.SplitlineColor, localDevice.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));
                // Convert.ToUInt32 throws on a negative count, which likewise ends in the catch.
                cmpTableData._rows = Convert.ToUInt32(((TableModel)component).NormalInfo.RowCount);
                cmpTableData._cols = Convert.ToUInt32(((TableModel)component).NormalInfo.ColumnCount);
                // Column widths and row heights become uint arrays, with one rounded entry per
                // value in the custom collections.
                cmpTableData._gridWd = ((TableModel)component).NormalInfo.GetCustomColumnWidthCollection().RoundToUInt32Collection().ToArray();
                cmpTableData._gridHt = ((TableModel)component).NormalInfo.GetCustomRowHeightCollection().RoundToUInt32Collection().ToArray();

                // 2.选择模式
                cmpTableData._sel = TableSelectionBuilder.CreateTableSelection(((TableModel)component).NormalInfo, buildData);
                // These four fields are built only for selectable tables; otherwise they keep the
                // values the new TCmpTable gave them.
                if (((TableModel)component).NormalInfo.CanSelected)
                {
                    cmpTableData._operPrm = ControlSettingsBuilder.BuildOperParam(((TableModel)component).ControlSettingInfo, buildData, null, null, null, null);
                    // Slot 0 holds the before-operation group and slot 1 the after-operation
                    // group, so _notify must already have at least two slots.
                    cmpTableData._notify[0] = ControlSettingsBuilder.BuildBeforeOperGroup(((TableModel)component).ControlSettingInfo, buildData);
                    cmpTableData._notify[1] = ControlSettingsBuilder.BuildAfterOperGroup(((TableModel)component).ControlSettingInfo, buildData);
                    cmpTableData._enbCtrl = ControlSettingsBuilder.BuildCondCtrl(
                        ((TableModel)component).ControlSettingInfo,
                        services.RegisterTableService(),
                        services.HmiProjectService(),
                        services.AddressLabelService(),
                        services.DeviceTagLibraryService(),
                        services.SessionCache());
                }

                // The visibility condition is built for every table, whether it is selectable or
                // not.
                cmpTableData._dspCtrl = ConditionControlExtensions.GetVisibilityCondition(
                    ((TableModel)component).DisplaySettingInfo,
                    services.RegisterTableService(),
                    services.HmiProjectService(),
                    services.AddressLabelService(),
                    services.DeviceTagLibraryService(),
                    services.SessionCache());

                return cmpTableData;
            }
            catch (Exception)
            {
                // The thrown LocationFrames carries the component's location frame together with
                // the table's NormalInfo frame.
                var exp = new LocationFrames();
                exp.ComponentLocationFrame = ((ComponentBaseModel)component).GetLocationFrame();
                exp.TabItemLocationFrame = TableLocationTable.NormalInfo;
                throw exp;
            }
        }

        /// <summary>
        /// 表格标志位
        /// </summary>
        /// <param name="component">表格组件</param>
        /// <param name="cmpTableData">表格静态显示数据</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void SetTableFlags(TableModel component, TCmpTable cmpTableData)
        {
            // 水平分割线
            if (component.NormalInfo.HorizontalSplitLine)
            {
                // Bit 4 marks horizontal split lines, bit 8 vertical split lines and bit 16 a
                // selectable table.
                cmpTableData._flag |= 4u;
            }

            // 垂直分割线
            if (component.NormalInfo.VerticalSplitLine)
            {
                cmpTableData._flag |= 8u;
            }

            // 可选择
            if (component.NormalInfo.CanSelected)
            {
                cmpTableData._flag |= 16u;
            }

            // The dirty-mark bit (256) and the hide-when-not-match bit (512) are set only when the
            // enable type is Condition. For example, a selectable table with both split lines and
            // both options set gets 4|8|16|256|512 = 796.
            if (component.ControlSettingInfo.EnableType == ControlSettingsEnableType.Condition)
            {
                if (component.ControlSettingInfo.IsShowDirtyMark)
                {
                    cmpTableData._flag |= 256u;
                }

                if (component.ControlSettingInfo.IsHideWhenNotMatch)
                {
                    cmpTableData._flag |= 512u;
                }
            }
        }
    }
}
