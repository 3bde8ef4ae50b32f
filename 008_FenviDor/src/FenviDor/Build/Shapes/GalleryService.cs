/*
 * Builds gallery parameters for a graphic and the DrawPrm values used to draw shapes. The service
 * entry and the internal helper both reach BuildGalleryParam with no state info, while
 * GetGalleryParam lets a caller pass one. BuildGalleryParam sizes the gallery to the graphic's
 * width and height and fills it from the strategy chosen for that graphic. CreateDrawPrm fills in
 * only the parts whose settings are present and enabled.
 */
using System.Windows;
using Torvoto.Core;
using FenviDor.Components;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery;
using FenviDor.HMI;

namespace FenviDor.Build.Shapes {
    public class GalleryService {
        [Service("HMI.GetGalleryParam")]
        public static GalleryParam GetGalleryParamPublish(GraphStatusInfo graphStatusInfo) {
            return GetGalleryParamFromStatus(graphStatusInfo);
        }

        internal static GalleryParam GetGalleryParamFromStatus(GraphStatusInfo graphStatusInfo) {
            // Passing null means the items are built without extra state info.
            return GetGalleryParam(graphStatusInfo, null);
        }

        public static GalleryParam GetGalleryParam(GraphStatusInfo graphStatusInfo, GraphStateInfo extendedColor)
        {
            return BuildGalleryParam(graphStatusInfo, extendedColor);
        }

        internal static GalleryParam BuildGalleryParam(GraphStatusInfo graphStatusInfo, GraphStateInfo stateInfo) {
            GalleryParam galleryParam = new GalleryParam(new Rect(0d, 0d, graphStatusInfo.GraphInfo.Width, graphStatusInfo.GraphInfo.Height));
            // The default Vector is (0,0), and this same offset goes to every generator.
            Vector offset = default(Vector);
            GalleryStrategies.GraphicParamStrategy strategy = GalleryStrategies.GraphicParamStrategy.ForGraphic(graphStatusInfo);
            // Items are added in the order the strategy yields them.
            foreach (var item in strategy.CreateParamGenerators(graphStatusInfo, offset, stateInfo)) {
                galleryParam.GraphItems.Add(item);
            }
            return galleryParam;
        }

        /// <summary>
        /// Every parameter is optional, and a null or disabled setting leaves its part of the
        /// default DrawPrm untouched. stateInfo reaches the brush or pen only when the matching
        /// apply flag is true. Radius and arrow only OR bits into _flag, while brush, pen, shadow
        /// and rotate also call their Use method.
        /// </summary>
        internal static DrawPrm CreateDrawPrm(GraphicsFill fill = null, GraphicsDashStyle dash = null, GraphicsShadow shadow = null, GraphicsRadius radius = null, GraphicsRotate rotate = null, GraphicsArrow arrow = null, GraphStateInfo stateInfo = null, bool applyStateToPen = false, bool applyStateToBrush = false) {
            DrawPrm drawPrm = default(DrawPrm);
            if (fill != null && fill.UseFill) {
                drawPrm._brh = GraphicsFillBrushes.BrushConverter.CopyToWin32Brush(fill, 32, applyStateToBrush ? stateInfo : null);
                drawPrm.UseBrush();
            }
            if (dash != null && dash.IsLineUsed) {
                drawPrm._pen = PenStyleConversion.PenExtensions.ConvertPen(dash, 32, applyStateToPen ? stateInfo : null);
                drawPrm.UsePen();
            }
            if (shadow != null && shadow.UseShadow) {
                drawPrm._shd = ShadowFactories.ShadowExtensions.ToWin32ShadowStruct(shadow, 32);
                drawPrm.UseShadow();
            }
            if (radius != null && radius.UseRadius) {
                drawPrm._flag |= RadiusConverters.RadiusFlagsExtensions.GetRadiusFlags(radius);
            }
            if (rotate != null) {
                drawPrm._rot = RotateConverters.RotateFlagsExtensions.ToWin32RotateStruct(rotate);
                drawPrm.UseRotate();
            }
            if (arrow != null && arrow.UseArrow) {
                drawPrm._flag |= GraphicsArrowHelpers.ArrowStyleExtensions.GetArrowFlags(arrow);
            }
            return drawPrm;
        }
    }
}
