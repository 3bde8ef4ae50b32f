/*
 * Templated control that finds two named parts in its template and exposes them to other code. The
 * static constructor sets the default style key to this type, so the control's look comes from a
 * style keyed to CalendarAndTime. When a template is applied, OnApplyTemplate looks up the parts
 * by name and stores them in TextBlock and GalleryViewer. Those properties are null until a
 * template has been applied, and they stay null if a part is missing. The two style properties and
 * the clock type are only stored here.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner.Presentation.Win32.Struct;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 代表日历和时间图形的类
    /// </summary>
    [TemplatePart(Name = "PART_GalleryViewer", Type = typeof(GalleryViewer))]
    [TemplatePart(Name = "PART_TextBlock", Type = typeof(TextBlock))]
    public class CalendarAndTime : ControlBase, IHasTextBlock
    {
        static CalendarAndTime()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CalendarAndTime),
               new FrameworkPropertyMetadata(typeof(CalendarAndTime)));
        }

        /// <summary>
        /// Defaults to NumberCalender. No change callback is registered, so changing the value does
        /// nothing in this class beyond storing it.
        /// </summary>
        public static readonly DependencyProperty CalenderClocksTypeProperty = DependencyProperty.Register(
         "CalenderClocksType", typeof(CalenderClocksType), typeof(CalendarAndTime),
         new FrameworkPropertyMetadata(CalenderClocksType.NumberCalender));

        public CalenderClocksType CalenderClocksType
        {
            get { return (CalenderClocksType)GetValue(CalenderClocksTypeProperty); }
            set { SetValue(CalenderClocksTypeProperty, value);


            }
        }

        public override void OnApplyTemplate()
        {
            // The base call comes first so the template is in place before the parts are looked
            // up.
            base.OnApplyTemplate();

            // The as casts yield null when a part is missing or has another type, so callers must
            // null-check both properties.
            TextBlock = GetTemplateChild("PART_TextBlock") as TextBlock;
            GalleryViewer = GetTemplateChild("PART_GalleryViewer") as GalleryViewer;
        }

        /// <summary>
        /// The setter is private, so only OnApplyTemplate assigns this property; applying a new
        /// template replaces the reference.
        /// </summary>
        public TextBlock TextBlock
        {
            get;
            private set;
        }

        [CanBeNull]
        public GalleryViewer GalleryViewer
        {
            get;
            private set;
        }

        #region Dependency Properties

        public static readonly DependencyProperty TextBlockStyleProperty =
            DependencyProperty.Register("TextBlockStyle", typeof(Style), typeof(CalendarAndTime),
                                        new FrameworkPropertyMetadata(null));

        public Style TextBlockStyle
        {
            get { return (Style)GetValue(TextBlockStyleProperty); }
            set { SetValue(TextBlockStyleProperty, value); }
        }

        public static readonly DependencyProperty GalleryViewerStyleProperty =
            DependencyProperty.Register("GalleryViewerStyle", typeof(Style), typeof(CalendarAndTime),
                                        new FrameworkPropertyMetadata(null));

        public Style GalleryViewerStyle
        {
            get { return (Style)GetValue(GalleryViewerStyleProperty); }
            set { SetValue(GalleryViewerStyleProperty, value); }
        }

        #endregion

    }
}
