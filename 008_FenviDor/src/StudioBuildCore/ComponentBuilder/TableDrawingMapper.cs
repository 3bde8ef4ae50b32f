/*
 * Converts a table's drawing model into TableDrawingData. Every color goes through ColorHelper
 * with the local device's color bits and reverse-color setting, taken from the build context. The
 * outline border and the split lines become dash data, and the two split-line switches become bits
 * in PartFlags. The table and title backgrounds become solid fills. The caller must pass a
 * non-null context whose device service returns an ILocalDevice, because the cast fails otherwise.
 */
using Torvoto.Presentation;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts;
using Options;
using System;
using System.Runtime.CompilerServices;

namespace StudioBuildCore.ComponentBuilder
{
    internal static class TableDrawingMapper
    {
        private const uint RowSplitLineFlag = 256u;
        private const uint ColumnSplitLineFlag = 512u;
        private const uint SolidFillType = 1u;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TableDrawingData BuildTableStyle(
            this TableDrawingModel model,
            BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }
            // The device is read once so that all the colors below use the same color depth and
            // reverse setting.
            ILocalDevice localDevice = (ILocalDevice)buildContext.Services.DeviceService.GetLocalDevice();
            var informaton = new TableDrawingData()
            {
                OutlineBorderDash = DashStyleFactory.ToData(
                    model.OutlineBorderDashStyle,
                    model.DisableOutlineBorder ? Convert.ToUInt16(0) : Convert.ToUInt16(model.OutlineBorderSize),
                    ColorHelper.ToColor(
                        model.OutlineBorderColor,
                        localDevice.ColorBits,
                        localDevice.ReverseColor)),
                SplitlineDash = DashStyleFactory.ToData(
                    model.SplitlineDashStyle,
                    Convert.ToUInt16(model.SplitlineSize),
                    ColorHelper.ToColor(
                        model.SplitlineColor,
                        localDevice.ColorBits,
                        localDevice.ReverseColor))
            };
            // The row and column bits are independent, and turning both on gives 256 | 512 = 768.
            if (model.UseRowSplitLine)
            {
                informaton.PartFlags |= RowSplitLineFlag;
            }

            if (model.UseColumnSplitLine)
            {
                informaton.PartFlags |= ColumnSplitLineFlag;
            }

            // With fill type 1, Color and EndColor get the same converted value, so the fill has
            // no gradient.
            informaton.TableBackgroundColor = new BorderColors()
            {
                FillType = SolidFillType,
                Color = ColorHelper.ToColor(model.TableBackgroundColor, localDevice.ColorBits, localDevice.ReverseColor),
                EndColor = ColorHelper.ToColor(model.TableBackgroundColor, localDevice.ColorBits, localDevice.ReverseColor)
            };

            // The title background follows the same solid-fill rule as the table background.
            informaton.TitleBackgroundColor = new BorderColors()
            {
                FillType = SolidFillType,
                Color = ColorHelper.ToColor(model.TitleBackgroundColor, localDevice.ColorBits, localDevice.ReverseColor),
                EndColor = ColorHelper.ToColor(model.TitleBackgroundColor, localDevice.ColorBits, localDevice.ReverseColor)
            };
            return informaton;
        }
    }
}
