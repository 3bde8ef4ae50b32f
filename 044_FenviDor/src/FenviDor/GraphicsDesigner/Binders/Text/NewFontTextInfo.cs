/*
 * Holds a NewFontData font with its text, alignments and margin as one observable bundle for
 * binding. Every setter assigns its field first and then notifies, so listeners that read the
 * property during the notification see the new value.
 */
using System.Windows;
using Caliburn.Micro;
using FenviDor.Hmi.Models.Font;

namespace FenviDor.GraphicsDesigner.Binders.Text
{
    public class NewFontTextInfo : PropertyChangedBase
    {
        /// <summary>
        /// Starts null, as does text, until assigned; readers must expect null before then.
        /// </summary>
        private NewFontData font;

        /// <summary>
        /// 字体信息
        /// </summary>
        public NewFontData Font
        {
            get { return font; }
            set
            {
                font = value;
                NotifyOfPropertyChange(() => Font);
            }
        }

        private string text;

        /// <summary>
        /// 字体文本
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

        private HorizontalAlignment hAlignment;

        public HorizontalAlignment HorizontalAlignment
        {
            get { return hAlignment; }
            set
            {
                hAlignment = value;
                // There is no equality check, so setting the same alignment again still raises a
                // notification.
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

        /// <summary>
        /// Thickness is a struct, so a caller holding a copy must assign a whole new margin for the
        /// change to be stored and notified.
        /// </summary>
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
