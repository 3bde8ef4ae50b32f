/*
 * Converts a table's drawing settings into a ListTableInf record for the build output. It sets
 * flag bits for split lines and parity colouring, fills brushes for the grid, alternate rows and
 * title, and builds pens for the outer frame and divider lines. Every colour is converted with the
 * local device's colour depth and the build service's BGR choice, so both must be available before
 * the call.
 */
using BuildContexts;
using DeviceHosting;
using Torvoto.Presentation;
using FenviDor.Build;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts;
using PenServices;
using System;

namespace TableStyling
{
    internal static class TableStyleBuilder
    {
        private const uint BrushPatternFlag = 1u;
        /// <summary>
        /// Bit values OR-ed into ListTableInf._flag; with both split lines and parity colouring on,
        /// the flag becomes 512 | 256 | 1024 = 1792.
        /// </summary>
        private const uint RowSplitFlag = 256u;
        private const uint ColumnSplitFlag = 512u;
        private const uint ParityColorFlag = 1024u;
        private const string DefaultParityColor = "#FFEBEBEB";

        public static ListTableInf BuildTableStyle(this TableDrawingModel tableInfo, BuildContext buildContext)
        {
            if (buildContext == null)
                throw new ArgumentNullException(nameof(buildContext));

            // The local device's ColorBits and the useBgr setting are passed to every ToColor call
            // below, so all colours share one pixel format.
            var local = (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.GetHmiProjectBuilder()).GetLocalDevice();
            var useBgr = BuildService.Instance.UseBgrForCurrentModel();

            var list = new ListTableInf();

            if (tableInfo.UseColumnSplitLine)
            {
                list._flag |= ColumnSplitFlag;
            }

            if (tableInfo.UseRowSplitLine)
            {
                list._flag |= RowSplitFlag;
            }

            if (tableInfo.UseParityColor)
            {
                // The default colour is written back to the model, so tableInfo keeps it after the
                // build.
                if (string.IsNullOrEmpty(tableInfo.ParityColor))
                {
                    // Base RGB(235, 235, 235)
                    tableInfo.ParityColor = DefaultParityColor;
                }

                if (tableInfo.ParityColor != null && tableInfo.ParityColor != "")
                {
                    list._flag |= ParityColorFlag;
                    // The parity colour is used as both the background and the pattern colour, as
                    // with the grid and title brushes.
                    list._interlaceBrh = new TBrush
                    {
                        _flag = BrushPatternFlag,
                        _bk = tableInfo.ParityColor.ToColor(local.ColorBits, useBgr),
                        _pat = tableInfo.ParityColor.ToColor(local.ColorBits, useBgr)
                    };
                }
            }

            list._gridBrh = new TBrush
            {
                _flag = BrushPatternFlag,
                _bk = tableInfo.TableBackgroundColor.ToColor(local.ColorBits, useBgr),
                _pat = tableInfo.TableBackgroundColor.ToColor(local.ColorBits, useBgr)
            };

            //枠線幅
            ushort width = 0;

            //枠線色
            uint borderColor = 0;

            //枠線スタイル
            var borderType = tableInfo.OutlineBorderDashStyle;

            // The outline colour and dash style are set even when the outline is disabled; in that
            // case only the width drops to zero.
            borderColor = tableInfo.OutlineBorderColor.ToColor(local.ColorBits, useBgr);

            if (!tableInfo.DisableOutlineBorder)
            {
                // Convert.ToUInt16 throws OverflowException for a size outside 0 to 65535.
                width = Convert.ToUInt16(tableInfo.OutlineBorderSize);
            }
            else
            {
                width = Convert.ToUInt16(0);
            }

            // The width, colour and style locals are reused for the divider pen, so the frame pen
            // must be built first.
            list._frmPen = GraphicPenExtensions.CreatePenFromDashStyle(borderType, width, borderColor);

            //分割線色
            borderColor = tableInfo.SplitlineColor.ToColor(local.ColorBits, useBgr);

            //分割線スタイル
            borderType = tableInfo.SplitlineDashStyle;

            //分割線幅
            width = Convert.ToUInt16(tableInfo.SplitlineSize);

            // The divider pen is built whether or not either split-line flag is set.
            list._divPen = GraphicPenExtensions.CreatePenFromDashStyle(borderType, width, borderColor);

            list._titleBrh = new TBrush
            {
                _flag = BrushPatternFlag,
                _bk = tableInfo.TitleBackgroundColor.ToColor(local.ColorBits, useBgr),
                _pat = tableInfo.TitleBackgroundColor.ToColor(local.ColorBits, useBgr)
            };

            return list;
        }
    }
}
