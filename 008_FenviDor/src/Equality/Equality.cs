/*
 * Compares text library items by value and builds drawing and gallery parameters for graphics.
 * TxtLibItmEquality checks that two items have the same exact type and flag, then compares their
 * language-string lists element by element with TLangStrComparer. GetDrawPrm passes its five style
 * objects to CreateDrawPrm, which fills a DrawPrm with one part for each style that is present and
 * switched on. The gallery path sizes a GalleryParam to the graph's width and height, then fills
 * it with the items a resolved provider yields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Components;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.HMI;
using TBrush = FenviDor.GraphicsDesigner.Presentation.Win32.TBrush;
using TPen = FenviDor.GraphicsDesigner.Presentation.Win32.TPen;
using TRotate = FenviDor.GraphicsDesigner.Presentation.Win32.TRotate;
using TShadow = FenviDor.GraphicsDesigner.Presentation.Win32.TShadow;

namespace Equality {
    internal class TxtLibItmEquality {
        /// <summary>
        /// Checks run in order and the first mismatch wins: same reference is equal, one null is
        /// unequal, then type, flag and list presence, then list contents. If either item has no
        /// _lang list or no References, the result is false, so two distinct items that both lack a
        /// list are unequal.
        /// </summary>
        public static bool AreEqual(object a, object b) {
            if (object.ReferenceEquals(a, b)) {
                return true;
            }
            if (a == null || b == null) {
                return false;
            }
            // Compares exact runtime types, so a derived instance never equals a base one. If both
            // objects share a type other than TxtLibItm, the casts below throw
            // InvalidCastException.
            if (AreDifferentTypes(a.GetType(), b.GetType())) {
                return false;
            }
            if (((TxtLibItm)a)._flag != ((TxtLibItm)b)._flag) {
                return false;
            }
            if ((object)((TxtLibItm)a)._lang == null) {
                return false;
            }
            if ((object)((TxtLibItm)b)._lang == null) {
                return false;
            }
            if (((ReferenceList<TLangStr>)((TxtLibItm)a)._lang).References == null) {
                return false;
            }
            if (((ReferenceList<TLangStr>)((TxtLibItm)b)._lang).References == null) {
                return false;
            }
            // SequenceEqual needs the same count and the same order, so the same strings in a
            // different order make the items unequal.
            return Enumerable.SequenceEqual<TLangStr>((System.Collections.Generic.IEnumerable<TLangStr>)((ReferenceList<TLangStr>)((TxtLibItm)a)._lang).References, (System.Collections.Generic.IEnumerable<TLangStr>)((ReferenceList<TLangStr>)((TxtLibItm)b)._lang).References, (System.Collections.Generic.IEqualityComparer<TLangStr>)new LangStrComparers.TLangStrComparer());
        }

        internal static bool AreDifferentTypes(Type a, Type b) {
            return a != b;
        }
    }
}

namespace LangStrComparers {
    internal class TLangStrComparer : IEqualityComparer<TLangStr> {
        /// <summary>
        /// Two language strings are equal only if they have the same exact type, both flags and
        /// equal text.
        /// </summary>
        public bool Equals(TLangStr a, TLangStr b) {
            if ((object)a == (object)b) {
                return true;
            }
            if ((object)a == null) {
                return false;
            }
            if ((object)b == null) {
                return false;
            }
            if (AreDifferentTypes(((object)a).GetType(), ((object)b).GetType())) {
                return false;
            }
            if (a._flag != b._flag) {
                return false;
            }
            if (a._flag2 != b._flag2) {
                return false;
            }
            // Both _str values are cast to string, so a non-string value throws. Two null strings
            // count as equal.
            return AreStringsEqual(a._str, b._str);
        }

        /// <summary>
        /// Returns the reference-based hash, so two value-equal TLangStr objects usually get
        /// different hashes. SequenceEqual calls only Equals, so the comparison above does not
        /// depend on this hash.
        /// </summary>
        public int GetHashCode(TLangStr a) {
            return ((object)a).GetHashCode();
        }

        internal static bool AreDifferentTypes(Type a, Type b) {
            return a != b;
        }

        internal static bool AreStringsEqual(object a, object b) {
            return (string)a == (string)b;
        }
    }
}

namespace FenviDor.Build.Shapes {
    public class CommonPropertyService {
        [Torvoto.Core.Service("HMI.GetDrawPrm")]
        public static DrawPrm GetDrawPrm(GraphicsFill fill,
            GraphicsDashStyle dash,
            GraphicsShadow shadow,
            GraphicsRadius radius,
            GraphicsRotate rotate) {
            // Passes no arrow or state info and both switches as false. The brush and pen
            // therefore never receive state info on this path.
            return GalleryService.CreateDrawPrm(fill, dash, shadow, radius, rotate, null, null, false, false);
        }
    }


    public class GalleryService {
        [Torvoto.Core.Service("HMI.GetGalleryParam")]
        public static GalleryParam GetGalleryParamPublish(GraphStatusInfo graphStatusInfo) {
            return BuildGalleryParam((object)graphStatusInfo);
        }

        internal static GalleryParam BuildGalleryParam(object a) {
            // The null extendedColor means items from this service entry get no extra state info.
            return GetGalleryParam((GraphStatusInfo)a, null);
        }

        public static GalleryParam GetGalleryParam(GraphStatusInfo graphStatusInfo,
            FenviDor.Components.Parts.SwitchPart.GraphStateInfo extendedColor) {
            return CollectGraphItems(graphStatusInfo, extendedColor);
        }

        internal static GalleryParam CollectGraphItems(GraphStatusInfo graphStatusInfo,
            FenviDor.Components.Parts.SwitchPart.GraphStateInfo extendedColor) {
            // The rectangle starts at the origin. For a graph that is 200 wide and 100 high, the
            // bounds are Rect(0, 0, 200, 100).
            GalleryParam galleryParam = new GalleryParam(new System.Windows.Rect(0d,
                0d,
                graphStatusInfo.GraphInfo.Width,
                graphStatusInfo.GraphInfo.Height));
            // A zero offset places the items relative to the graph's own origin.
            System.Windows.Vector offset = default(System.Windows.Vector);
            // The provider is chosen from the status info itself, which is then passed again as
            // the graphic to read.
            GraphParamProviders.GraphParamProvider provider = (GraphParamProviders.GraphParamProvider)GetGraphParamProvider(graphStatusInfo);
            foreach (Tuple<GraphicsType, IGraphParamGenerator> item in provider.GetGraphParams((IGraphic)graphStatusInfo, offset, extendedColor)) {
                galleryParam.GraphItems.Add(item);
            }
            return galleryParam;
        }

        internal static DrawPrm CreateDrawPrm(GraphicsFill a = null,
                                           GraphicsDashStyle b = null,
                                           GraphicsShadow c = null,
                                           GraphicsRadius f = null,
                                           GraphicsRotate g = null,
                                           GraphicsArrow i = null,
                                           FenviDor.Components.Parts.SwitchPart.GraphStateInfo o = null,
                                           bool p = false,
                                           bool t = false) {
            // Starts from the struct default, so any style that is null or switched off leaves its
            // part unset.
            DrawPrm w = default(DrawPrm);
            if (a != null) {
                if (a.UseFill) {
                    // The flag t decides whether the state info o reaches the brush. The flag p
                    // does the same for the pen below.
                    w._brh = GalleryService.CreateBrush((object)a,
                        32,
                        t ? (object)o : (object)null);
                    w.UseBrush();
                }
            }
            if (b != null) {
                if (b.IsLineUsed) {
                    w._pen = GalleryService.CreatePen((object)b,
                        32,
                        p ? (object)o : (object)null);
                    w.UsePen();
                }
            }
            if (c != null) {
                if (c.UseShadow) {
                    w._shd = GalleryService.CreateShadow((object)c,
                        32);
                    w.UseShadow();
                }
            }
            if (f != null) {
                if (f.UseRadius) {
                    // Radius bits are OR-ed into _flag so they combine with the arrow bits added
                    // later instead of replacing them.
                    w._flag |= GalleryService.GetFillFlags((object)f);
                }
            }
            if (g != null) {
                // Unlike the other styles, rotation has no enable check, so any non-null rotate
                // object is applied.
                w._rot = GalleryService.CreateRotate((object)g);
                w.UseRotate();
            }
            if (i != null) {
                if (i.UseArrow) {
                    w._flag |= GalleryService.GetArrowFlags((object)i);
                }
            }
            return w;
        }

        internal static object GetGraphParamProvider(object a) {
            // The provider is resolved per call from the given object, and the caller casts the
            // result to GraphParamProvider.
            return GraphParamProviders.GraphParamProvider.Resolve(a);
        }

        internal static TBrush CreateBrush(object a, int b, object c) {
            // Each of these helpers takes an untyped object and passes it on to a converter
            // unchanged, along with the given int and optional state object.
            return BrushFactories.BrushFactory.BuildWin32Brush(a, b, c);
        }

        internal static TPen CreatePen(object a, int b, object c) {
            return PenServices.GraphicPenExtensions.ConvertToPen(a, b, c);
        }

        internal static TShadow CreateShadow(object a, int b) {
            return ShadowConversion.ShadowConverter.ToWin32Shadow(a, b);
        }

        internal static uint GetFillFlags(object a) {
            return Numerics.RadiusConverter.GetRadiusFlags(a);
        }

        internal static TRotate CreateRotate(object a) {
            return RotateConversion.RotateConverter.ToWin32Rotate(a);
        }

        internal static uint GetArrowFlags(object a) {
            return Arrows.ArrowStyleFlagsBuilder.GetGraphicsArrowFlags(a);
        }
    }
}
