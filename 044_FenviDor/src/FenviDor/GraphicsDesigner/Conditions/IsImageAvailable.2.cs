/*
 * Decides whether the current designer selection qualifies, returning true only when each selected
 * graphic is a recognised kind that passes its checks. It reads the active design context, maps
 * each selected item other than the root to its graphic model, orders them by ZIndex and tests
 * each one. Some kinds fail on a non-default fill type, the shape kinds fail on a non-default
 * rotate position, static pictures also fail unless their origin is Script, groups pass, and any
 * other kind fails. Any exception during evaluation makes the answer false.
 */
using System;
using System.Linq;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.ViewModels;
using FenviDor.Hmi.Components.Graphicses;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Conditions
{
    /// <summary>
    /// Implements the ICSharpCode.Core condition evaluator contract and holds no state between
    /// calls, so each answer comes from IsValid alone.
    /// </summary>
    public class IsImageAvailable : IConditionEvaluator
    {
        /// <summary>
        /// Neither owner nor condition is read. The result depends only on the active design
        /// context's current selection, so repeated calls can differ as the selection changes.
        /// </summary>
        public bool IsValid(object owner, Condition condition)
        {
            try
            {
                // If this yields null, the member access on the next line throws a
                // NullReferenceException, and the catch below turns that into false.
                var designContext = ActiveGraphicsViewHelper.GetActiveDesignContext();
                var graphicsProvider = designContext.Services.GetGraphicsProvider();
                // OfType drops any mapped result that is null or not an IGraphic, so such items
                // are skipped rather than failing the check. Ordering by ZIndex only decides which
                // item is tested first. It cannot change the answer, because no step ever turns a
                // failure back into true.
                var items = designContext.Services.Selection.SelectedItems.ExceptRootItem().ToArray().Select(graphicsProvider.GetGraphic).OfType<IGraphic>()
                    .OrderBy(r => r.ZIndex).ToArray();
                // Starts true so that an empty selection, with nothing to test, evaluates as true.
                // It is only ever set to false.
                var result = true;
                // Counts the recognised shapes that passed their checks; nothing reads it.
                var count = 0;
                // Zero or one graphic takes this branch, and two or more take the else branch.
                // Both branches apply the same checks and differ only in how a static picture with
                // a non-Script origin is handled.
                if (items.Count() <= 1)
                {
                    foreach (var item in items)
                    {
                        switch (item)
                        {
                            case RectangleInfo rectangleInfo:
                                // Fill fails only when UseFill is true and FillType is not the
                                // enum's default value. For example, UseFill false with any
                                // FillType passes, and UseFill true with the default FillType also
                                // passes.
                                if (rectangleInfo.NormalInfo.Fill.UseFill &&
                                    rectangleInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                // Any rotate position other than the enum's default fails the
                                // whole selection at once, without looking at the remaining items.
                                if (rectangleInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            // This kind, like LineInfo, ArcInfo and SectorRingInfo, has only its
                            // rotation checked, with no fill test.
                            case PolyLineInfo polyLineInfo:
                                if (polyLineInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case PolygonInfo polygonInfo:
                                if (polygonInfo.NormalInfo.Fill.UseFill &&
                                    polygonInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                if (polygonInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case LineInfo lineInfo:
                                if (lineInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case EllipseInfo ellipseInfo:
                                if (ellipseInfo.NormalInfo.Fill.UseFill &&
                                    ellipseInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                if (ellipseInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case ArcInfo arcInfo:
                                if (arcInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case SectorInfo sectorInfo:
                                if (sectorInfo.NormalInfo.Fill.UseFill &&
                                    sectorInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                if (sectorInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case SectorRingInfo sectorRingInfo:
                                if (sectorRingInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case StaticPictureInfo staticPictureInfo:
                                // With a single selected picture, a non-Script origin returns
                                // false immediately.
                                if (staticPictureInfo.NormalInfo.PictureOrigin != StaticPicture.PictureOriginType.Script)
                                    return false;
                                if (staticPictureInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            // A group passes without any check on its contents or rotation.
                            case GroupGraphicInfo _:
                                count++;
                                break;
                            // An unrecognised graphic kind marks the result false, but the loop
                            // goes on, so later items may still return false early. The answer is
                            // false either way.
                            default:
                                result = false;
                                break;
                        }
                    }
                }
                else
                {
                    // Applies the same per-kind checks as the branch above to each of the several
                    // selected graphics, in ZIndex order.
                    foreach (var item in items)
                    {
                        switch (item)
                        {
                            case RectangleInfo rectangleInfo:
                                if (rectangleInfo.NormalInfo.Fill.UseFill &&
                                    rectangleInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                if (rectangleInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case PolyLineInfo polyLineInfo:
                                if (polyLineInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case PolygonInfo polygonInfo:
                                if (polygonInfo.NormalInfo.Fill.UseFill &&
                                    polygonInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                if (polygonInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case LineInfo lineInfo:
                                if (lineInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case EllipseInfo ellipseInfo:
                                if (ellipseInfo.NormalInfo.Fill.UseFill &&
                                    ellipseInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                if (ellipseInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case ArcInfo arcInfo:
                                if (arcInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case SectorInfo sectorInfo:
                                if (sectorInfo.NormalInfo.Fill.UseFill &&
                                    sectorInfo.NormalInfo.Fill.FillType != default(BackgroundFillType))
                                    return false;
                                if (sectorInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case SectorRingInfo sectorRingInfo:
                                if (sectorRingInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case StaticPictureInfo staticPictureInfo:
                                // Here a non-Script origin only clears result, and the loop
                                // continues to the rotation check and to later items. The returned
                                // value is still false, the same as in the single-item branch.
                                if (staticPictureInfo.NormalInfo.PictureOrigin != StaticPicture.PictureOriginType.Script)
                                    result = false;
                                if (staticPictureInfo.NormalInfo.Rotate.RotatePosition != default(RotatePositionType))
                                    return false;
                                count++;
                                break;
                            case GroupGraphicInfo _:
                                count++;
                                break;
                            default:
                                result = false;
                                break;
                        }
                    }
                }

                // True only when every tested graphic was a recognised kind that passed its
                // checks, or when nothing was selected.
                return result;
            }
            catch (Exception)
            {
                // Any exception raised while reading the context, the selection or the graphics
                // counts as the condition not holding.
                return false;
            }
        }
    }
}
