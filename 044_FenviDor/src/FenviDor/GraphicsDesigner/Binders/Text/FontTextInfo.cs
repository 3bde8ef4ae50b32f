/*
 * Bundles a font, a text string, horizontal and vertical alignment and a margin into one
 * observable object, so a bound view can update when any of them changes. Each setter stores the
 * value and then raises a change notification, even when the new value equals the old one.
 */
using System.Windows;
using Caliburn.Micro;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Binders.Text
{
    public class FontTextInfo : PropertyChangedBase
    {
        /// <summary>
        /// Font and text start as null until a caller assigns them.
        /// </summary>
        private FontInfo font;

        /// <summary>
        ///     字体信息
        /// </summary>
        public FontInfo Font
        {
            get { return font; }
            set
            {
                font = value;
                // The lambda supplies the property name, so the notified name stays correct if the
                // property is renamed.
                NotifyOfPropertyChange(() => Font);
            }
        }

        private string text;

        /// <summary>
        ///     字体文本
        /// </summary>
        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                NotifyOfPropertyChange(() => Text);
            }
        }

        /// <summary>
        /// The alignments and the margin are value types, so they start as Left, Top and a zero
        /// Thickness.
        /// </summary>
        private HorizontalAlignment hAlignment;

        public HorizontalAlignment HorizontalAlignment
        {
            get { return hAlignment; }
            set
            {
                hAlignment = value;
                NotifyOfPropertyChange(() => HorizontalAlignment);
            }
        }

        private VerticalAlignment vAlignment;

        public VerticalAlignment VerticalAlignment
        {
            get { return vAlignment; }
            set
            {
                vAlignment = value;
                NotifyOfPropertyChange(() => VerticalAlignment);
            }
        }

        private Thickness margin;

        public Thickness Margin
        {
            get { return margin; }
            set
            {
                margin = value;
                NotifyOfPropertyChange(() => Margin);
            }
        }
    }
}
