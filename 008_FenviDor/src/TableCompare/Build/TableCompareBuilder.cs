/*
 * Turns a table component model into a TCmpTable build record. It fills in the bounds shifted by
 * an offset, rounded column widths and row heights, row and column counts, the background brush,
 * the outline and split-line pens and the selection grid. Selectable tables also get operation
 * parameters, notifications and enable control. Display control and the flag bits come last. Any
 * exception while building is replaced by a LocatedBuildException that points at the component's
 * location frame and the normal-info tab.
 */
using System;
using System.Linq;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using FenviDor.Hmi.Models.Components.Graphicses.Table;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using BuildContexts;
using ConditionControlBuild;
using ControlSettingMapping;
using DeviceHosting;
using PenServices;
using RectHelpers;
using TableSelection;

namespace TableCompare.Build
{
    internal static class TableCompareBuilder
    {
        /// <summary>
        /// locTableModel must be a TableModel whose NormalInfo is a TableNormalModel, and obj a
        /// BuildContext whose Services is a StudioServiceContainer. Any failed cast or null lookup
        /// is rethrown as the located exception below.
        /// </summary>
        public static TCmpTable BuildCompareTable(this object locTableModel, object obj, System.Windows.Vector offset)
        {
            try
            {
                var ret = new TCmpTable();
                var table = (TableModel)locTableModel;
                var tableM = table.NormalInfo as TableNormalModel;
                var services = (StudioServiceContainer)((BuildContext)obj).Services;
                var localdev = ((IReadonlyDeviceService)services.GetHmiProjectBuilder()).GetLocalDevice() as ILocalDevice;
                ret._rt = tableM.Position.GetBoundsWithOffset(offset);

                // Each custom column width is rounded to a uint, giving one entry per column.
                ret._gridWd =
                    tableM.GetCustomColumnWidthCollection().RoundToUInt32Collection().ToArray();

                var rowwd = tableM.GetCustomRowHeightCollection().RoundToUInt32Collection();

                // Row heights are copied into an array of the same length. The loop calls Count
                // and ElementAt on the enumerable on every pass.
                ret._gridHt = new uint[rowwd.Count()];
                for (var i = 0; i < rowwd.Count(); i++)
                {
                    ret._gridHt[i] = rowwd.ElementAt(i);
                }

                ret._cols = Convert.ToUInt32(tableM.ColumnCount);
                ret._rows = Convert.ToUInt32(tableM.RowCount);

                // _bk and _pat get the same colour, converted for the local device's colour depth
                // and the model's BGR setting.
                ret._bkGrd = new TBrush()
                {
                    _flag = 1,
                    _bk = tableM.BackgroundColor.ToColor(localdev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()),
                    _pat = tableM.BackgroundColor.ToColor(localdev.ColorBits, BuildService.Instance.UseBgrForCurrentModel())
                };

                // Convert.ToUInt16 throws OverflowException for a border size below 0 or above
                // 65535, which the catch below turns into the located exception.
                ret._frm =
                     tableM.OutlineBorderDashStyle.CreatePenFromDashStyle(Convert.ToUInt16(tableM.OutlineBorderSize), tableM.OutlineBorderColor.ToColor(localdev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));

                ret._split =
                    tableM.SplitlineDashStyle.CreatePenFromDashStyle(Convert.ToUInt16(tableM.SplitlineSize), tableM.SplitlineColor.ToColor(localdev.ColorBits, BuildService.Instance.UseBgrForCurrentModel()));

                ret._sel = TableSelectionBuilder.BuildSelectionGrid(tableM, obj);

                // For a table that cannot be selected, the operation parameters, both
                // notifications and the enable control keep whatever defaults TCmpTable gives
                // them. The code relies on _notify already having at least two slots.
                if (tableM.CanSelected)
                {
                    ret._operPrm = ControlSettingMapper.BuildOperPrm(table.ControlSettingInfo, obj, null, null, null, null);

                    ret._notify[0] = ControlSettingMapper.BuildEnableNotify(table.ControlSettingInfo, obj);
                    ret._notify[1] = ControlSettingMapper.BuildDisplayNotify(table.ControlSettingInfo, obj);

                    ret._enbCtrl = ControlSettingMapper.BuildCondCtrl(table.ControlSettingInfo,
                        services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                        services.GetPageModel(), services.GetTagLibraryUpdater());
                }

                // Display control is built for every table, whether or not it can be selected.
                ret._dspCtrl = ConditionControlBuilder.BuildIfVisible(table.DisplaySettingInfo,
                    services.GetTempStore(), services.GetHmiProjectBuilder(), services.GetAddressLabelService(),
                    services.GetPageModel(), services.GetTagLibraryUpdater());

                ProcessAppendAttr(table, ref ret);
                return ret;
            }
            catch (Exception ex)
            {
                LocatedBuildException ex1 = new LocatedBuildException();
                // The location frame is read from locTableModel as a ComponentBaseModel, so this
                // line also needs that cast to succeed.
                ex1.SetLocationFrame(((ComponentBaseModel)locTableModel).GetLocationFrame());
                ex1.SetTabItemLocation(TableLocationTable.NormalInfo);

                throw ex1;
            }
        }
        /// <summary>
        /// ORs bits into _flag and keeps any bits already set. Horizontal split line adds 4,
        /// vertical adds 8 and selectable adds 16. The dirty mark adds 256 and hide-when-not-match
        /// adds 512, but only when the enable type is Ctrl. For example, a selectable table with a
        /// horizontal line, Ctrl enable and the dirty mark gets 4|16|256 = 276.
        /// </summary>
        private static void ProcessAppendAttr(TableModel model, ref TCmpTable table)
        {
            var normal = model.NormalInfo as TableNormalModel;
            if (normal.HorizontalSplitLine)
            {
                table._flag = table._flag | 4u;
            }
            if (normal.VerticalSplitLine)
            {
                table._flag = table._flag | 8u;
            }
            if (normal.CanSelected)
            {
                table._flag = table._flag | 16u;
            }
            // If ControlSettingInfo is not a ControlSettingsPropertyModel, tablectrol is null and
            // the next line throws. Because this method runs inside the caller's try, that error
            // also surfaces as a LocatedBuildException.
            var tablectrol = model.ControlSettingInfo as ControlSettingsPropertyModel;
            if (tablectrol.EnableType == ControlSettingsEnableType.Ctrl)
            {
                if (tablectrol.IsShowDirtyMark)
                {
                    table._flag = table._flag | 256u;
                }
                if (tablectrol.IsHideWhenNotMatch)
                {
                    table._flag = table._flag | 512u;
                }
            }
        }
    }
}
