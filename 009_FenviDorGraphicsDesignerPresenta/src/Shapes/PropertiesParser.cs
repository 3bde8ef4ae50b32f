/*
 * Collects an element's attached shape settings into one DrawPrm for the drawing routines. Parse
 * adds a brush, a pen and a shadow only when the matching use flag is set. It also writes radius
 * and arrow style into bit fields of _flag and always sets rotation. ParseForMatrix fills in
 * rotation alone.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Win32;
using JetBrains.Annotations;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    ///     Shape Properties 转换为 Win32 Param
    /// </summary>
    public class PropertiesParser
    {
        [NotNull]
        public static DrawPrm Parse([CanBeNull] UIElement element, int colorBits)
        {
            DrawPrm prm = new DrawPrm();

            if (ShapeFill.GetUseFill(element))
            {
                prm._brh = MediaHelper.GetTBrush(element, colorBits);
                prm.UseBrush();
            }

            if (ShapeDashStyle.GetIsLineUsed(element))
            {
                prm._pen = MediaHelper.GetTPen(element, colorBits);
                prm.UsePen();
            }

            if (ShapeShadow.GetUseShadow(element))
            {
                prm._shd = MediaHelper.GetTShadow(element, colorBits);
                prm.UseShadow();
            }

            if (ShapeRadius.GetUseRadius(element))
            {
                // The AND mask zeroes the radius field of _flag before GetRadius is OR-ed in, so a
                // new radius replaces the old bits instead of merging with them.
                prm._flag &= 0xFFC000FFu;
                prm._flag |= MediaHelper.GetRadius(element);
            }

            if (ShapeArrow.GetUseArrow(element))
            {
                // Same clear-then-set step for the arrow style field, done after the radius so
                // both values end up in _flag.
                prm._flag &= 0xF81FFFFFu;
                prm._flag |= MediaHelper.GetArrowStyle(element);
            }

            // Rotation is set and enabled whether or not any other feature is used.
            prm._rot = MediaHelper.GetTRotate(element);
            prm.UseRotate();

            return prm;
        }

        /// <summary>
        /// Fill, pen, shadow, radius and arrow stay at DrawPrm defaults here; only the rotation is
        /// carried.
        /// </summary>
        [NotNull]
        public static DrawPrm ParseForMatrix([CanBeNull] UIElement element)
        {
            DrawPrm prm = new DrawPrm {_rot = MediaHelper.GetTRotate(element)};
            prm.UseRotate();

            return prm;
        }
    }
}
