using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace Torvoto.Controls
{
    /// <summary>
    /// A colour button: it shows <see cref="SelectedColor"/> and opens a palette of the named colours, a "no colour"
    /// choice (<see cref="NullOperationVisibility"/>) and an eyedropper that picks a colour from the screen
    /// (<see cref="GetColorWindow"/>). Hovering a palette colour previews it; leaving the palette cancels the preview.
    /// Without a theme style the control uses the template built here.
    /// </summary>
    [TemplatePart(Name = "PART_Border", Type = typeof(Border))]
    [TemplatePart(Name = "PART_Palette", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_Popup", Type = typeof(Popup))]
    [TemplatePart(Name = "PART_NullColor", Type = typeof(Button))]
    [TemplatePart(Name = "PART_EyeDropper", Type = typeof(Button))]
    public class ColorPicker : Control
    {
        public static readonly DependencyProperty SelectedColorProperty =
            DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorPicker),
                new FrameworkPropertyMetadata(Colors.Black, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnSelectedColorPropertyChanged));

        public static readonly DependencyProperty RefColorProperty =
            DependencyProperty.Register("RefColor", typeof(Brush), typeof(ColorPicker), new FrameworkPropertyMetadata(Brushes.Black));

        public static readonly DependencyProperty NullOperationVisibilityProperty =
            DependencyProperty.Register("NullOperationVisibility", typeof(Visibility), typeof(ColorPicker), new FrameworkPropertyMetadata(Visibility.Visible));

        public static readonly RoutedEvent SelectedColorChangedEvent = EventManager.RegisterRoutedEvent(
            "SelectedColorChanged", RoutingStrategy.Bubble, typeof(RoutedPropertyChangedEventHandler<Color>), typeof(ColorPicker));

        private static readonly ControlTemplate DefaultTemplate = CreateDefaultTemplate();

        /// <summary>The colour button; disabled while the eyedropper window is open.</summary>
        public Border _border;

        private Popup _popup;
        private Color? _previewedColor;

        static ColorPicker()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ColorPicker), new FrameworkPropertyMetadata(typeof(ColorPicker)));
        }

        public ColorPicker()
        {
            // A theme style may set its own template; this one is only the value in use until then.
            SetCurrentValue(TemplateProperty, DefaultTemplate);
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged
        {
            add { AddHandler(SelectedColorChangedEvent, value); }
            remove { RemoveHandler(SelectedColorChangedEvent, value); }
        }

        public Color SelectedColor
        {
            get { return (Color)GetValue(SelectedColorProperty); }
            set { SetValue(SelectedColorProperty, value); }
        }

        /// <summary>The brush the colour button shows: the selected colour, or the one under the eyedropper.</summary>
        public Brush RefColor
        {
            get { return (Brush)GetValue(RefColorProperty); }
            set { SetValue(RefColorProperty, value); }
        }

        public Visibility NullOperationVisibility
        {
            get { return (Visibility)GetValue(NullOperationVisibilityProperty); }
            set { SetValue(NullOperationVisibilityProperty, value); }
        }

        /// <summary>The screenshot file the eyedropper reads; <see cref="GetColorWindow"/> deletes it when it closes.</summary>
        public string MyUrl { get; set; }

        /// <summary>The named colours of <see cref="Colors"/>, in the order of their hue and brightness.</summary>
        public static IList<ColorItem> GetAvailableColors()
        {
            return typeof(Colors).GetProperties(BindingFlags.Public | BindingFlags.Static)
                                 .Select(p => new ColorItem((Color)p.GetValue(null, null), p.Name))
                                 .Where(c => c.Color.A == 255)
                                 .OrderBy(c => System.Drawing.Color.FromArgb(c.Color.R, c.Color.G, c.Color.B).GetHue())
                                 .ThenBy(c => System.Drawing.Color.FromArgb(c.Color.R, c.Color.G, c.Color.B).GetBrightness())
                                 .ToList();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _border = GetTemplateChild("PART_Border") as Border;
            _popup = GetTemplateChild("PART_Popup") as Popup;

            var palette = GetTemplateChild("PART_Palette") as Panel;
            if (palette != null)
            {
                palette.Children.Clear();
                foreach (ColorItem item in GetAvailableColors())
                {
                    palette.Children.Add(CreatePaletteButton(item));
                }

                palette.MouseLeave += (s, e) => CancelPreview();
            }

            var nullColor = GetTemplateChild("PART_NullColor") as Button;
            if (nullColor != null)
            {
                nullColor.Click += (s, e) => Choose(Colors.Transparent);
            }

            var eyeDropper = GetTemplateChild("PART_EyeDropper") as Button;
            if (eyeDropper != null)
            {
                eyeDropper.Click += (s, e) => PickFromScreen();
            }
        }

        public virtual void OnSelectedColorChanged(Color oldValue, Color newValue)
        {
            RefColor = new SolidColorBrush(newValue);
            RaiseEvent(new RoutedPropertyChangedEventArgs<Color>(oldValue, newValue) { RoutedEvent = SelectedColorChangedEvent });
        }

        /// <summary>A palette colour is hovered: <paramref name="newValue"/> is shown in place of <paramref name="oldValue"/>.</summary>
        protected virtual void OnPreviewColor(Color oldValue, Color newValue)
        {
            RefColor = new SolidColorBrush(newValue);
        }

        /// <summary>The pointer left the palette: the previewed <paramref name="oldValue"/> gives way to <paramref name="newValue"/> again.</summary>
        protected virtual void OnCancelPreviewColor(Color oldValue, Color newValue)
        {
            RefColor = new SolidColorBrush(newValue);
        }

        private static void OnSelectedColorPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ColorPicker)d).OnSelectedColorChanged((Color)e.OldValue, (Color)e.NewValue);
        }

        private Button CreatePaletteButton(ColorItem item)
        {
            var button = new Button
            {
                Width = 16,
                Height = 16,
                Margin = new Thickness(1),
                Background = new SolidColorBrush(item.Color),
                ToolTip = item.Name
            };
            button.MouseEnter += (s, e) =>
            {
                _previewedColor = item.Color;
                OnPreviewColor(SelectedColor, item.Color);
            };
            button.Click += (s, e) => Choose(item.Color);
            return button;
        }

        private void CancelPreview()
        {
            if (_previewedColor.HasValue)
            {
                Color previewed = _previewedColor.Value;
                _previewedColor = null;
                OnCancelPreviewColor(previewed, SelectedColor);
            }
        }

        private void Choose(Color color)
        {
            _previewedColor = null;
            if (_popup != null)
            {
                _popup.IsOpen = false;
            }

            SelectedColor = color;
        }

        private void PickFromScreen()
        {
            if (_popup != null)
            {
                _popup.IsOpen = false;
            }

            // The eyedropper window shows a screenshot of the whole desktop and reads the pixel under the pointer.
            int left = (int)SystemParameters.VirtualScreenLeft;
            int top = (int)SystemParameters.VirtualScreenTop;
            int width = (int)SystemParameters.VirtualScreenWidth;
            int height = (int)SystemParameters.VirtualScreenHeight;
            MyUrl = Path.Combine(Path.GetTempPath(), "ColorPicker_" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new System.Drawing.Bitmap(width, height))
            {
                using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                {
                    graphics.CopyFromScreen(left, top, 0, 0, bitmap.Size);
                }

                bitmap.Save(MyUrl, System.Drawing.Imaging.ImageFormat.Png);
            }

            if (_border != null)
            {
                _border.IsEnabled = false;
            }

            new GetColorWindow(this).Show();
        }

        private static ControlTemplate CreateDefaultTemplate()
        {
            var border = new FrameworkElementFactory(typeof(Border), "PART_Border");
            border.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            border.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            border.SetValue(FrameworkElement.MinWidthProperty, 40.0);
            border.SetValue(FrameworkElement.MinHeightProperty, 18.0);
            border.SetBinding(Border.BackgroundProperty, new Binding("RefColor") { RelativeSource = RelativeSource.TemplatedParent });

            var toggle = new FrameworkElementFactory(typeof(ToggleButton), "PART_Toggle");
            toggle.SetValue(Control.PaddingProperty, new Thickness(2));
            toggle.AppendChild(border);

            var palette = new FrameworkElementFactory(typeof(WrapPanel), "PART_Palette");
            palette.SetValue(FrameworkElement.WidthProperty, 18.0 * 12);

            var nullColor = new FrameworkElementFactory(typeof(Button), "PART_NullColor");
            nullColor.SetValue(ContentControl.ContentProperty, "None");
            nullColor.SetBinding(UIElement.VisibilityProperty, new Binding("NullOperationVisibility") { RelativeSource = RelativeSource.TemplatedParent });

            var eyeDropper = new FrameworkElementFactory(typeof(Button), "PART_EyeDropper");
            eyeDropper.SetValue(ContentControl.ContentProperty, "Pick from screen...");

            var panel = new FrameworkElementFactory(typeof(StackPanel));
            panel.SetValue(FrameworkElement.MarginProperty, new Thickness(4));
            panel.AppendChild(palette);
            panel.AppendChild(nullColor);
            panel.AppendChild(eyeDropper);

            var popupBorder = new FrameworkElementFactory(typeof(Border));
            popupBorder.SetValue(Border.BackgroundProperty, SystemColors.WindowBrush);
            popupBorder.SetValue(Border.BorderBrushProperty, Brushes.Gray);
            popupBorder.SetValue(Border.BorderThicknessProperty, new Thickness(1));
            popupBorder.AppendChild(panel);

            var popup = new FrameworkElementFactory(typeof(Popup), "PART_Popup");
            popup.SetValue(Popup.StaysOpenProperty, false);
            popup.SetValue(Popup.PlacementProperty, PlacementMode.Bottom);
            popup.SetBinding(Popup.IsOpenProperty, new Binding("IsChecked") { ElementName = "PART_Toggle", Mode = BindingMode.TwoWay });
            popup.AppendChild(popupBorder);

            var root = new FrameworkElementFactory(typeof(Grid));
            root.AppendChild(toggle);
            root.AppendChild(popup);

            var template = new ControlTemplate(typeof(ColorPicker)) { VisualTree = root };
            template.Seal();
            return template;
        }
    }
}
