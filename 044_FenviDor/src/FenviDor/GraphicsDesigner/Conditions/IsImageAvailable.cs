/*
 * Decides whether a menu command is enabled by checking the graphics selected in the active design
 * view. The public condition method gathers the selected graphics and tests each one against a
 * rule for its type: the rotation pivot must be the centre, and filled shapes must also have no
 * active image fill. Groups are handed to the private overload, which applies the same rules to
 * the group's children and recurses into nested groups. The first graphic that fails ends the
 * check with false, and any exception thrown during the lookup or the tests also gives false.
 * Graphics of types not listed here never fail the check themselves, but at the top level they
 * decide the result when no recognised graphic passed.
 */
using System;
using System.Linq;
using ICSharpCode.Core;
using FenviDor.GraphicsDesign;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Components.Graphicses.StaticPicture;

namespace FenviDor.GraphicsDesigner.Conditions
{
    /// <summary>
    /// Menu condition that enables the command only when every selected graphic keeps the centre
    /// rotation pivot (the pivot a new graphic gets), filled shapes have no active image fill, and a lone picture keeps the
    /// default origin.
    /// </summary>
    public class IsImageAvailable : IConditionEvaluator
    {
        /// <summary>
        /// The result is true when no recognised graphic fails and at least one passes. If none
        /// passes, the result is the flag r. For example, a centre-pivot line plus an unrecognised
        /// graphic gives count 1, so true. The unrecognised graphic alone sets r to false, so
        /// false. An empty selection leaves count at 0 and r true, so true.
        /// </summary>
        public bool IsValid(object owner, Condition condition)
        {
            // Looking up the context and the provider, and every cast and property read below, all
            // run inside this try. A failure in any of them disables the command through the catch
            // instead of reaching the caller.
            try
            {
                var context = ActiveGraphicsViewHelper.GetActiveDesignContext();
                var gp = context.Services.GetGraphicsProvider();
                // The root item is excluded first. Mapped values that are not IGraphic are dropped
                // by OfType, so they are neither counted nor able to clear r. The rest are sorted
                // by ascending ZIndex.
                var gps = (context.Services.Selection.SelectedItems.ExceptRootItem()).ToArray().Select(gp.GetGraphic).OfType<IGraphic>().ToArray().OrderBy(x =>
                    {
                        return x.ZIndex;
                    }).ToArray();

                // Set to false only when a graphic matches none of the listed types. It is read
                // only when count stays zero.
                bool r = true;
                // Number of top-level graphics that passed their type's check. A passing group
                // counts once, however many children it has.
                int count = 0;
                for (int index = 0; index < gps.Length; index++)
                {
                    var g = gps[index];

                    var l = g as LineInfo;
                    if (l != null)
                    {
                        // Every recognised type must keep the centre pivot, and one graphic
                        // failing a check disables the command for the whole selection.
                        if (l.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    var pl = g as PolyLineInfo;
                    if (pl != null)
                    {
                        if (pl.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    var re = g as RectangleInfo;
                    if (re != null)
                    {
                        // Rectangles, polygons, ellipses and sectors also fail when their fill is
                        // on and its type is Image. With the fill off, any fill type passes.
                        // Lines, polylines, arcs and sector rings are checked only for the pivot.
                        if ((!re.NormalInfo.Fill.UseFill || re.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                            && re.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    var pg = g as PolygonInfo;
                    if (pg != null)
                    {
                        if ((!pg.NormalInfo.Fill.UseFill || pg.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                            && pg.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    var el = g as EllipseInfo;
                    if (el != null)
                    {
                        if ((!el.NormalInfo.Fill.UseFill || el.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                            && el.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    var a = g as ArcInfo;
                    if (a != null)
                    {
                        if (a.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    var s = g as SectorInfo;
                    if (s != null)
                    {
                        if ((!s.NormalInfo.Fill.UseFill || s.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                            && s.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }
                    var sr = g as SectorRingInfo;
                    if (sr != null)
                    {
                        if (sr.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    var sp = g as StaticPictureInfo;
                    if (sp != null)
                    {
                        // The origin is checked only when this picture is the sole selected
                        // graphic. With two or more selected, a non-default origin passes as long
                        // as the pivot is the centre.
                        if (sp.NormalInfo.PictureOrigin != PictureOriginType.None && gps.Length <= 1)
                        {
                            return false;
                        }

                        if (sp.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    // A group counts as valid here only when its children pass the same checks.
                    if (g is GroupGraphicInfo)
                    {
                        // The group is tested by the private overload. Its failure rejects the
                        // whole selection just like a failing shape.
                        if (IsValid(g as GroupGraphicInfo))
                        {
                            count++;
                            continue;
                        }

                        return false;
                    }

                    // Reached only for a graphic of an unlisted type. The loop keeps going, so
                    // later graphics can still fail or pass.
                    r = false;
                }

                // A count of zero means no recognised graphic passed. Either the selection was
                // empty (r is still true) or it held only unrecognised graphics (r is false).
                if (count <= 0)
                {
                    return r;
                }

                // At least one graphic passed and none failed, so any unrecognised graphics in the
                // selection are ignored.
                return true;

            }
            catch (Exception)
            {

                // Any exception from the context lookup, the selection mapping or a property read
                // disables the command.
                return false;
            }
        }

        /// <summary>
        /// Applies the top-level rules to a group's children, with two differences. A static
        /// picture must always have origin None, whatever the group's size. Children of unlisted
        /// types are skipped with no effect. It has no try of its own, so exceptions reach the
        /// public method's catch.
        /// </summary>
        private bool IsValid(GroupGraphicInfo s)
        {
            int count = 0;
            IGraphic[] gs;
            // The children are copied to an array once, and the loop indexes that array.
            gs = s.Graphicses.ToArray();
            for (int index = 0; index < gs.Length; index++)
            {
                var g = gs[index];
                var l = g as LineInfo;
                if (l != null)
                {
                    if (l.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }

                var pl = g as PolyLineInfo;
                if (pl != null)
                {
                    if (pl.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }

                var re = g as RectangleInfo;
                if (re != null)
                {
                    if ((!re.NormalInfo.Fill.UseFill || re.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                        && re.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }

                var pg = g as PolygonInfo;
                if (pg != null)
                {
                    if ((!pg.NormalInfo.Fill.UseFill || pg.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                        && pg.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }

                var el = g as EllipseInfo;
                if (el != null)
                {
                    if ((!el.NormalInfo.Fill.UseFill || el.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                        && el.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }

                var a = g as ArcInfo;
                if (a != null)
                {
                    if (a.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }

                var se = g as SectorInfo;
                if (se != null)
                {
                    if ((!se.NormalInfo.Fill.UseFill || se.NormalInfo.Fill.FillType != BackgroundFillType.Image)
                        && se.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }
                var sr = g as SectorRingInfo;
                if (sr != null)
                {
                    if (sr.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }
                    return false;
                }
                var sp = g as StaticPictureInfo;
                if (sp != null)
                {
                    // Both conditions must hold. Unlike the top level, the origin is checked
                    // regardless of how many graphics are involved.
                    if (sp.NormalInfo.PictureOrigin == PictureOriginType.None
                        && sp.NormalInfo.Rotate.RotatePosition == RotatePositionType.Center)
                    {
                        count++;
                        continue;
                    }

                    return false;
                }

                if (g is GroupGraphicInfo)
                {
                    // Recursion goes as deep as the groups are nested, and a failure at any depth
                    // returns false all the way up.
                    var b = IsValid(g as GroupGraphicInfo);
                    if (b)
                    {
                        // A passing nested group is not counted, so it cannot make this group pass
                        // on its own. A group holding only a passing subgroup still returns false
                        // below.
                        continue;
                    }

                    return false;
                }
            }
            // The group passes only if at least one direct child of a listed non-group type
            // passed. An empty group, or one holding only unrecognised children, returns false.
            if (count > 0)
            {
                return true;
            }
            return false;
        }
    }
}
