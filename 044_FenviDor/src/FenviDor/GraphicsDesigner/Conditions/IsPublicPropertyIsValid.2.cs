/*
 * Decides whether the current selection in the active graphics design view can be handled by
 * commands such as copy and cut, which read graphic properties directly. It takes the active
 * design context and calls GetUnlockedItems on the root SelectionHelper service. It then takes the
 * selected items other than the root, maps them to IGraphic objects through the graphics provider
 * and orders them by ZIndex. It returns true only when at least one graphic remains and each one
 * is an instance of a type in the allowed list. Any exception on the way makes the result false.
 */
using System;
using System.Linq;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesign;
using ICSharpCode.WpfDesign.Extensions;
using DesignModel;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.MediaPlayerPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Components.Parts.XYChartPart;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class IsPublicPropertyIsValid : IConditionEvaluator
    {
        /// <remarks>
        /// 这是复制、剪切等必须直接使用IG的属性的时候的判断。
        /// </remarks>
        public bool IsValid(
            object owner,
            Condition condition)
        {
            try
            {
                // The root service is cast to SelectionHelper. If it is another type, the cast
                // throws. If the context is null, the member access throws. In both cases the
                // catch below returns false.
                var context = ActiveGraphicsViewHelper.GetActiveDesignContext();
                ((SelectionHelper)ServiceContainerExtension.GetRootService(context.Services))
                    .GetUnlockedItems();

                var graphicsProvider = context.Services.GetGraphicsProvider();

                // OfType drops null results and any result that is not an IGraphic, so selected
                // items with no graphic are left out instead of failing the check. For example, a
                // selection of one LineInfo and one item with no graphic is judged on the LineInfo
                // alone.
                var items = context.Services.Selection.SelectedItems
                    .ExceptRootItem()
                    .ToArray()
                    .Select(i => graphicsProvider.GetGraphic(i))
                    .OfType<IGraphic>()
                    .OrderBy(t => t.ZIndex)
                    .ToArray();

                //判断图形
                if (items.Length == 0)
                {
                    // There is nothing to check when no graphic is selected or only the root was
                    // selected, so the command is not offered.
                    return false;
                }

                for (int i = 0; i < items.Length; i++)
                {
                    var info = items[i];

                    // Each graphic must match one of these types, and the is test also accepts
                    // subclasses of them. For example, selecting a MeterInfo and a LineInfo passes
                    // both checks, but adding one graphic of an unlisted type makes the whole
                    // selection invalid at once.
                    if (info is ScaleInfo ||

                       info is PDFInfo ||
                       info is StaticPictureInfo ||

                       info is SingleSelectorInfo ||
                       info is MoveInfo ||
                       info is SectorRingInfo ||
                       info is PipelineInfo ||

                       info is FileBrowserInfo ||
                       info is AlertAndEventInfo ||
                       info is CanvasComponentInfo ||
                       info is RectangleInfo ||
                       info is HistoryDataInfo ||
                       info is ElbowComponentInfo ||
                       info is NumericCharInfo ||
                       info is MediaPlayerInfo ||
                       info is UserRightsBrowserInfo ||
                       info is VNCClientInfo ||
                       info is CalendarAndTimeInfo ||

                       info is PieChartInfo ||
                       info is RecipeDisplayInfo ||
                       info is TableInfo ||
                       info is SlidingInfo ||
                       info is ArcInfo ||
                       info is TouchSourceInfo ||
                       info is DiskCurveInfo ||
                       info is SectorInfo ||
                       info is XYChartInfo ||
                       info is TrendChartInfo ||
                       info is SwitchInfo ||

                       info is MeterInfo ||
                       info is LineInfo ||

                       info is DataBlockInfo ||
                       info is PolygonInfo ||
                       info is QRCodeInfo ||
                       info is BarInfo ||

                       info is SwitchChangeInfo ||

                       info is PopupWindowInfo ||

                       info is PolyLineInfo ||
                       info is EllipseInfo ||
                       info is OperateLogInfo ||
                       info is StaticTextInfo)
                    {
                        continue;
                    }
                    else
                    {
                        // A single unlisted graphic is enough to reject the selection, so the
                        // remaining items are not examined.
                        return false;
                    }
                }

                // This is reached only after the loop has matched every graphic in the non-empty
                // array.
                return true;
            }
            catch (Exception)
            {
                // The condition never throws to its caller; any failure while reading the context
                // or the selection counts as not valid.
                return false;
            }
        }
    }
}
