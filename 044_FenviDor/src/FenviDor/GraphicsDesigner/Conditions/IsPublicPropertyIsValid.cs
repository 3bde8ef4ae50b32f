/*
 * Decides whether the current designer selection is made up only of graphics from a fixed set of
 * info types. It reads the active design context's graphics provider and selection, maps each
 * selected item to its graphic, drops items with no graphic, then tests every remaining graphic
 * against the type list. An empty result, or any graphic outside the list, yields false. An
 * exception thrown while reading the context or testing the selection is also turned into false.
 * The owner and condition arguments are not consulted.
 */
using System;
using System.Linq;

using FenviDor.GraphicsDesign;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Conditions
{
    public class IsPublicPropertyIsValid : IConditionEvaluator
    {
        public bool IsValid(object owner, Condition condition)
        {
            bool result;

            try
            {
                // GetActiveDesignContext is called here and again in the next statement; if either
                // call throws, the catch below turns that into false.
                var provider = ActiveGraphicsViewHelper.GetActiveDesignContext().Services.GetGraphicsProvider();
                // Items for which the provider returns no graphic are filtered out, so a selection
                // of only such items ends up empty and fails below. ToArray runs the query once,
                // so the length check and the loop see the same set.
                var selectedGraphics = (from item in (ActiveGraphicsViewHelper.GetActiveDesignContext().Services.Selection.SelectedItems.ExceptRootItem().ToArray())
                                        let graph = provider.GetGraphic(item)
                                        where graph != null
                                        orderby graph.ZIndex
                                        select graph).ToArray();

                // Without this check an empty selection would skip the loop entirely and reach the
                // final return true.
                if (selectedGraphics.Length == 0)
                {
                    return false;
                }

                foreach (var graphic in selectedGraphics)
                {
                    // One graphic outside this list makes the whole selection invalid. For
                    // example, with three selected graphics where two are RectangleInfo and one is
                    // a type not listed, the result is false. Because "is" also matches derived
                    // types, a subclass of a listed type passes.
                    if (!(graphic is Components.Parts.SwitchPart.SwitchInfo
                          || graphic is Components.Parts.NumericCharPart.NumericCharInfo
                          || graphic is Components.Parts.SwitchChangePart.SwitchChangeInfo
                          || graphic is Components.Parts.SingleSelectorPart.SingleSelectorInfo
                          || graphic is Components.Parts.FileBrowserPart.FileBrowserInfo
                          || graphic is Components.Parts.UserRightsBrowserPart.UserRightsBrowserInfo
                          || graphic is Components.Parts.BarPart.BarInfo
                          || graphic is Components.Parts.MeterPart.MeterInfo
                          || graphic is Components.Parts.PieChartPart.PieChartInfo
                          || graphic is Components.Parts.DiskCurvePart.DiskCurveInfo
                          || graphic is Components.Parts.TrendChartPart.TrendChartInfo
                          || graphic is Components.Parts.XYChartPart.XYChartInfo
                          || graphic is Components.Parts.DataBlockPart.DataBlockInfo
                          || graphic is Components.Graphicses.ScaleInfo
                          || graphic is Components.Graphicses.TableInfo
                          || graphic is Components.Parts.SlidingPart.SlidingInfo
                          || graphic is Components.Parts.MovePart.MoveInfo
                          || graphic is Components.Parts.PopupWindowPart.PopupWindowInfo
                          || graphic is Components.Parts.AlertAndEventPart.AlertAndEventInfo
                          || graphic is Components.Parts.HistoryDataPart.HistoryDataInfo
                          || graphic is Components.Parts.OperateLogPart.OperateLogInfo
                          || graphic is Components.Parts.TouchSourcePart.TouchSourceInfo
                          || graphic is Components.Parts.CanvasComponentPart.CanvasComponentInfo
                          || graphic is Components.Parts.HelpToolsPart.CalendarAndTimeInfo
                          || graphic is Components.Parts.QRCodePart.QRCodeInfo
                          || graphic is Components.Parts.PDFPart.PDFInfo
                          || graphic is Components.Parts.MediaPlayerPart.MediaPlayerInfo
                          || graphic is Components.Parts.VNCClientPart.VNCClientInfo
                          || graphic is Components.Parts.PipelinePart.PipelineInfo
                          || graphic is Components.Parts.ElbowPart.ElbowComponentInfo
                          || graphic is Components.Parts.RecipePart.RecipeDisplayInfo
                          || graphic is Components.Graphicses.LineInfo
                          || graphic is Components.Graphicses.PolyLineInfo
                          || graphic is Components.Graphicses.RectangleInfo
                          || graphic is Components.Graphicses.PolygonInfo
                          || graphic is Components.Graphicses.EllipseInfo
                          || graphic is Components.Graphicses.ArcInfo
                          || graphic is Components.Graphicses.SectorInfo
                          || graphic is Components.Graphicses.SectorRingInfo
                          || graphic is Components.Graphicses.StaticPictureInfo
                          || graphic is Components.Graphicses.StaticTextInfo))
                    {
                        return false;
                    }
                }

                // Reached only when at least one graphic was found and every one matched the list.
                return true;
            }
            catch (Exception ex)
            {
                // A failure while resolving the context, provider or selection is reported as an
                // unmet condition instead of being passed to the caller.
                result = false;
            }
            return result;

        }
    }
}
