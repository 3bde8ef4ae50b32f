/*
 * Turns a table model into a selection descriptor for the build output. It returns null when the
 * model does not allow selection. Otherwise it sets the mode flag from the selected type, fills a
 * brush with the selected color converted for the local device's color depth and byte order, and
 * compiles the unit address into an output value. Both arguments arrive as object and are cast, so
 * an argument of the wrong type throws InvalidCastException.
 */
using System;

using AddressCompiler;
using BuildContexts;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;

namespace App.Rendering.Selection
{
    /// <summary>
    /// 表格选中颜色完整类型
    /// </summary>
    internal static class TableSelectionBuilder
    {
        /// <summary>
        /// This is a direct cast, so a model that is not a TableNormalModel throws instead of
        /// returning false.
        /// </summary>
        internal static bool IsTableSelectable(object model)
        {
            return ((TableNormalModel)model).CanSelected;
        }

        public static SelGridCtr CreateTableSelection(this object vm, object vs)
        {
            var model = (TableNormalModel)vm;
            var context = (IBuildContext)vs;
            var buildService = BuildService.Instance;

            SelGridCtr sel = null;
            if (!IsTableSelectable(model))
            {
                // A null result marks a table that cannot be selected, so callers must check for
                // null before using it.
                return sel;
            }

            var deivbceSvc = context.Services.HmiProjectService();
            // The local device supplies ColorBits, which the brush color conversion below needs.
            var device = deivbceSvc.GetLocalDevice();
            switch (model.TableSelectedType)
            {
                case TableSelectedType.SelectedRow:
                    sel = new SelGridCtr();
                    // Flag bit 1 alone encodes a row, bit 2 alone a column, and both bits (value
                    // 3) a unit.
                    sel._flag |= 1;
                    break;

                case TableSelectedType.SelectedColumn:
                    sel = new SelGridCtr();
                    sel._flag |= 2;
                    break;

                case TableSelectedType.SelectedUnit:
                    sel = new SelGridCtr();
                    sel._flag |= 1;
                    sel._flag |= 2;
                    break;

                default:
                    // Any selection type not listed above throws, so a new selection type has to
                    // be added here.
                    throw new InvalidOperationException("表格选中方式异常:" + model.TableSelectedType.ToString());
            }

            // Background and pattern receive the same converted color, computed twice from the
            // same inputs.
            sel._selBrh = new TBrush()
            {
                _flag = 1,
                _bk = ColorHelper.ToColor(model.SelectedColor, device.ColorBits, buildService.UseBgrForCurrentModel()),
                _pat = ColorHelper.ToColor(model.SelectedColor, device.ColorBits, buildService.UseBgrForCurrentModel())
            };

            var services = context.Services;
            // The unit address is compiled with the services of the build context passed in, not
            // the one held by BuildService.
            sel._outVal = RegisterCompiler.BuildAddressValue(model.UnitAddressInfo, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
            return sel;
        }
    }
}
