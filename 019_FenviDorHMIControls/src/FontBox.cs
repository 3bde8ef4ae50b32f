/*
 * Edits a FontInfo object through a templated WPF control. OnApplyTemplate fetches the named
 * template parts and binds their visibility or enabled state to this control's own dependency
 * properties. It also binds their values two-way to FontInfo, which it places in the root grid's
 * DataContext. A preview ItemsControl gets one-way bindings and multi-bindings that turn
 * FontInfo's settings into font family, size, weight, style, decorations, brush, layout transform
 * and effect. Assigning FontInfo resets that DataContext and refreshes the default preview text.
 * The Import, Save and Advanced buttons copy a chosen template into FontInfo, insert FontInfo as a
 * new project template, and run a dialog that applies or cancels an edit begun on FontInfo.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Caliburn.Micro;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.Font;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using Reversible;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// The template is expected to supply every part listed here with the declared type, because
    /// OnApplyTemplate uses each fetched part directly.
    /// </summary>
    [TemplatePart(Name = "root", Type = typeof(Grid))]
    [TemplatePart(Name = "btnImport", Type = typeof(Button))]
    [TemplatePart(Name = "rbVector", Type = typeof(RadioButton))]
    [TemplatePart(Name = "rbGraphic", Type = typeof(RadioButton))]
    [TemplatePart(Name = "cbIsMonospaced", Type = typeof(CheckBox))]
    [TemplatePart(Name = "cbxFontName", Type = typeof(ComboBox))]
    [TemplatePart(Name = "cbxFontSize", Type = typeof(ComboBox))]
    [TemplatePart(Name = "tgIsBold", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "tgIsItalic", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "tgIsUnderline", Type = typeof(ToggleButton))]
    [TemplatePart(Name = "btnSelectColor", Type = typeof(Torvoto.Controls.ColorPicker))]
    [TemplatePart(Name = "tgLeft", Type = typeof(RadioButton))]
    [TemplatePart(Name = "tgCenter", Type = typeof(RadioButton))]
    [TemplatePart(Name = "tgRight", Type = typeof(RadioButton))]
    [TemplatePart(Name = "btnSave", Type = typeof(Button))]
    [TemplatePart(Name = "btnAdvanced", Type = typeof(Button))]
    [TemplatePart(Name = "txtPreview", Type = typeof(ItemsControl))]
    public class FontBox : Control, ILocator
    {
        #region Fields

        /// <summary>
        /// Template parts, set in OnApplyTemplate and null until then; OnFontInfoChanged checks
        /// _root for that reason.
        /// </summary>
        private Grid _root;
        private Button _btnImport;
        private RadioButton _rbVector;
        private RadioButton _rbGraphic;
        private CheckBox _cbIsMonospaced;
        private ComboBox _cbxFontName;
        private ComboBox _cbxFontSize;
        private ToggleButton _tgIsBold;
        private ToggleButton _tgIsItalic;
        private ToggleButton _tgIsUnderline;
        private Torvoto.Controls.ColorPicker _btnSelectColor;
        private RadioButton _tgLeft;
        private RadioButton _tgCenter;
        private RadioButton _tgRight;
        private Button _btnSave;
        private Button _btnAdvanced;
        private ItemsControl _txtPreview;

        #endregion
        #region DependencyProperty
        /// <summary>
        /// Holds the object being edited; its change callback moves it into the root grid's
        /// DataContext and recomputes the default preview text.
        /// </summary>
        public static readonly DependencyProperty FontInfoProperty =
            DependencyProperty.Register(
                "FontInfo",
                typeof(FontInfo),
                typeof(FontBox),
                new UIPropertyMetadata(null, OnFontInfoChanged)
                );

        /// <summary>
        /// Bound to the graphic radio button's IsEnabled, so a host can keep the graphic font type
        /// from being chosen while still showing it.
        /// </summary>
        public static readonly DependencyProperty GraphicFontIsEnabledProperty =
            DependencyProperty.Register(
                "GraphicFontIsEnabled",
                typeof(bool),
                typeof(FontBox),
                new UIPropertyMetadata(true));

        public static readonly DependencyProperty GraphicFontIsVisibilityProperty =
            DependencyProperty.Register(
                "GraphicFontIsVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new PropertyMetadata(Visibility.Visible));
        /// <summary>
        /// Unlike the other visibility properties, this one starts collapsed, so the monospaced
        /// check box is hidden unless a host turns it on.
        /// </summary>
        public static readonly DependencyProperty IsMonospacedVisibilityProperty =
            DependencyProperty.Register(
                "IsMonospacedVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new UIPropertyMetadata(Visibility.Collapsed));

        /// <summary>
        /// Drives both the font name combo box and the Import button, since an import also
        /// overwrites FontName.
        /// </summary>
        public static readonly DependencyProperty FontNameIsEnabledProperty =
            DependencyProperty.Register(
                "FontNameIsEnabled",
                typeof(bool),
                typeof(FontBox),
                new UIPropertyMetadata(true)
                );

        public static readonly DependencyProperty AlignmentVisibilityProperty =
            DependencyProperty.Register(
                "AlignmentVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new UIPropertyMetadata(Visibility.Visible)
                );

        public static readonly DependencyProperty ColorVisibilityProperty =
            DependencyProperty.Register(
                "ColorVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new UIPropertyMetadata(Visibility.Visible)
                );

        public static readonly DependencyProperty SaveButtonVisibilityProperty =
            DependencyProperty.Register(
                "SaveButtonVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new UIPropertyMetadata(Visibility.Visible)
                );

        public static readonly DependencyProperty AdvancedButtonVisibilityProperty =
            DependencyProperty.Register(
                "AdvancedButtonVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new UIPropertyMetadata(Visibility.Visible)
                );
        /// <summary>
        /// Text meant for the preview; it falls back to the font's display name while PreviewText
        /// is blank, and copies PreviewText once one is set.
        /// </summary>
        public static readonly DependencyProperty DefaultPreviewTextProperty =
            DependencyProperty.Register(
                "DefaultPreviewText",
                typeof(string),
                typeof(FontBox),
                new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Setting this copies the new value into DefaultPreviewText through OnPreviewTextChanged.
        /// </summary>
        public static readonly DependencyProperty PreviewTextProperty =
            DependencyProperty.Register(
                "PreviewText",
                typeof(string),
                typeof(FontBox),
                new UIPropertyMetadata(string.Empty, OnPreviewTextChanged));

        /// <summary>
        /// Produced by a self-binding in OnApplyTemplate from FontInfo.WordSpace and
        /// FontInfo.LineSpace; assigning a local value replaces that binding.
        /// </summary>
        public static readonly DependencyProperty CharacterMarginProperty =
            DependencyProperty.Register(
                "CharacterMargin",
                typeof(Thickness),
                typeof(FontBox),
                new UIPropertyMetadata(new Thickness(0, 0, 0, 0)));

        /// <summary>
        /// Not bound to any part here; together with ShadowEffectVisibility it is passed to the
        /// advanced dialog's view model when that dialog opens.
        /// </summary>
        public static readonly DependencyProperty OrientationVisibilityProperty =
            DependencyProperty.Register(
                "OrientationVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new FrameworkPropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty ShadowEffectVisibilityProperty =
            DependencyProperty.Register(
                "ShadowEffectVisibility",
                typeof(Visibility),
                typeof(FontBox),
                new FrameworkPropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Chooses between the two Save paths and is passed, inverted, to the template picker on
        /// Import.
        /// </summary>
        public static readonly DependencyProperty IsInHmiConfigurationViewProperty =
                DependencyProperty.Register(
                    "IsInHmiConfigurationView",
                    typeof(bool),
                    typeof(FontBox),
                     new FrameworkPropertyMetadata(Torvoto.Boxes.False));

        #endregion

        static FontBox()
        {
            // Points the default style key at this type so WPF looks up the control's default
            // template by FontBox.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FontBox), new FrameworkPropertyMetadata(typeof(FontBox)));
        }

        /// <summary>
        /// Item list for the font size combo box, created once in the constructor and bound as its
        /// ItemsSource.
        /// </summary>
        private readonly ObservableCollection<double> FontSizeScope;

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // In the designer no parts are fetched and no bindings or handlers are set up.
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // Each part is fetched by the name declared in the TemplatePart attributes; a mismatch
            // between name and type gives null from the as-cast.
            _root = GetTemplateChild("root") as Grid;
            _btnImport = GetTemplateChild("btnImport") as Button;

            _rbVector = GetTemplateChild("rbVector") as RadioButton;
            _rbGraphic = GetTemplateChild("rbGraphic") as RadioButton;

            _cbIsMonospaced = GetTemplateChild("cbIsMonospaced") as CheckBox;

            _cbxFontName = GetTemplateChild("cbxFontName") as ComboBox;
            _cbxFontSize = GetTemplateChild("cbxFontSize") as ComboBox;
            _tgIsBold = GetTemplateChild("tgIsBold") as ToggleButton;
            _tgIsItalic = GetTemplateChild("tgIsItalic") as ToggleButton;
            _tgIsUnderline = GetTemplateChild("tgIsUnderline") as ToggleButton;
            _btnSelectColor = GetTemplateChild("btnSelectColor") as Torvoto.Controls.ColorPicker;

            _tgLeft = GetTemplateChild("tgLeft") as RadioButton;
            _tgCenter = GetTemplateChild("tgCenter") as RadioButton;
            _tgRight = GetTemplateChild("tgRight") as RadioButton;

            _btnSave = GetTemplateChild("btnSave") as Button;
            _btnAdvanced = GetTemplateChild("btnAdvanced") as Button;

            _txtPreview = GetTemplateChild("txtPreview") as ItemsControl;

            // Font name items come from FontNameCollection.Fetch; each item exposes Key, which is
            // stored in FontName, and Value, which is shown.
            var fontNameSource = new Binding
            {
                Source = FontNameCollection.Fetch()
            };

            // Because SelectedValuePath is Key, the two-way binding below writes an item's Key
            // into FontInfo.FontName, not its displayed text.
            _cbxFontName.SelectedValuePath = "Key";
            _cbxFontName.DisplayMemberPath = "Value";
            var fontNameBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.FontNameProperty.Name),
                Mode = BindingMode.TwoWay
            };
            // Binding paths take their strings from the registered property names on the FontInfo
            // type, so they stay in step with those registrations.
            _cbxFontName.SetBinding(Selector.SelectedValueProperty, fontNameBinding);
            _cbxFontName
                .SetBinding(
                    ItemsControl.ItemsSourceProperty, fontNameSource);

            // The size combo box binds SelectedValue to FontSize below; with no SelectedValuePath,
            // the selected double itself is written.
            var fontSizeSource = new Binding
            {
                Source = FontSizeScope
            };
            _cbxFontSize.SetBinding(
                    ItemsControl.ItemsSourceProperty, fontSizeSource);

            // Bindings to this control's own properties set Source = this, so they don't depend on
            // the DataContext the parts inherit.
            _rbGraphic
                .SetBinding(
                    UIElement.IsEnabledProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(GraphicFontIsEnabledProperty)
                    });
            _rbGraphic
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(GraphicFontIsVisibilityProperty)
                    });
            _cbIsMonospaced
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(IsMonospacedVisibilityProperty)
                    });
            // The name combo box and the Import button share one source property, so disabling
            // font name editing disables both.
            _cbxFontName
                .SetBinding(
                    UIElement.IsEnabledProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(FontNameIsEnabledProperty)
                    });
            _btnImport
                .SetBinding(
                    UIElement.IsEnabledProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(FontNameIsEnabledProperty)
                    });
            _btnSelectColor
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(ColorVisibilityProperty)
                    });
            // All three alignment buttons are tied to AlignmentVisibility.
            _tgLeft
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(AlignmentVisibilityProperty)
                    });
            _tgCenter
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(AlignmentVisibilityProperty)
                    });
            _tgRight
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(AlignmentVisibilityProperty)
                    });

            _btnSave
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
                        Source = this,
                        Path = new PropertyPath(SaveButtonVisibilityProperty)
                    }
                );

            _btnAdvanced
                .SetBinding(
                    UIElement.VisibilityProperty,
                    new Binding
                    {
						Source = this,
                        Path = new PropertyPath(AdvancedButtonVisibilityProperty)
                    }
                );

            // Parts whose bindings set no Source resolve their paths against the inherited
            // DataContext, so FontInfo is installed here and again in OnFontInfoChanged whenever
            // it is replaced.
            _root.DataContext = FontInfo;

            // Vector and Graphic radio buttons bind to the same FontType path; the converter
            // parameter tells each which font type it stands for.
            var fontTypeVectorBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.FontTypeProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new FontTypeToBoolConverter(),
                ConverterParameter = "Vector"
            };
            _rbVector.SetBinding(ToggleButton.IsCheckedProperty, fontTypeVectorBinding);

            var fontTypeGraphicBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.FontTypeProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new FontTypeToBoolConverter(),
                ConverterParameter = "Graphic"
            };
            _rbGraphic.SetBinding(ToggleButton.IsCheckedProperty, fontTypeGraphicBinding);

            var isMonospacedBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.IsMonospacedProperty.Name),
                Mode = BindingMode.TwoWay
            };
            _cbIsMonospaced.SetBinding(ToggleButton.IsCheckedProperty, isMonospacedBinding);

            // FontSize is stored exactly as picked in the combo box; the preview alone passes it
            // through PtToPxConverter.
            var fontSizeBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.FontSizeProperty.Name),
                Mode = BindingMode.TwoWay
            };
            _cbxFontSize.SetBinding(Selector.SelectedValueProperty, fontSizeBinding);

            var isBoldBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.IsBoldProperty.Name),
                Mode = BindingMode.TwoWay
            };
            _tgIsBold.SetBinding(ToggleButton.IsCheckedProperty, isBoldBinding);

            var isItalicBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.IsItalicProperty.Name),
                Mode = BindingMode.TwoWay
            };
            _tgIsItalic.SetBinding(ToggleButton.IsCheckedProperty, isItalicBinding);

            var isUnderlineBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.IsUnderlineProperty.Name),
                Mode = BindingMode.TwoWay
            };
            _tgIsUnderline.SetBinding(ToggleButton.IsCheckedProperty, isUnderlineBinding);

            // Same pattern as the other bindings, using the path constructor; with no Source the
            // path resolves against FontInfo as DataContext.
            var fontColorBinding = new Binding(FontInfo.FontColorProperty.Name)
            {
                Mode = BindingMode.TwoWay
            };
            _btnSelectColor.SetBinding(Torvoto.Controls.ColorPicker.SelectedColorProperty, fontColorBinding);

            // Left, Center and Right bind to one Alignment path with separate converter instances,
            // told apart by their converter parameter.
            var alignmentBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.AlignmentProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new FontAlignmentToBoolConverter(),
                ConverterParameter = "Left"
            };
            _tgLeft.SetBinding(ToggleButton.IsCheckedProperty, alignmentBinding);

            var centerAlignmentBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.AlignmentProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new FontAlignmentToBoolConverter(),
                ConverterParameter = "Center"
            };
            _tgCenter.SetBinding(ToggleButton.IsCheckedProperty, centerAlignmentBinding);

            var rightAlignmentBinding = new Binding
            {
                Path = new PropertyPath(FontInfo.AlignmentProperty.Name),
                Mode = BindingMode.TwoWay,
                Converter = new FontAlignmentToBoolConverter(),
                ConverterParameter = "Right"
            };
            _tgRight.SetBinding(ToggleButton.IsCheckedProperty, rightAlignmentBinding);

            //Preview TextBlock's Properties Binding
            Binding binding = null;
            MultiBinding multiBinding = null;
            // Preview bindings are one-way reads of FontInfo; binding and multiBinding are reused
            // for each property in turn.
            binding = new Binding
            {
                Path = new PropertyPath(FontInfo.FontNameProperty.Name)
            };
            _txtPreview.SetBinding(ItemsControl.FontFamilyProperty, binding);

            // The preview size goes through PtToPxConverter, while the combo box above binds
            // FontSize without a converter.
            binding = new Binding
            {
                Path = new PropertyPath(FontInfo.FontSizeProperty.Name),
                Converter = new PtToPxConverter()
            };
            _txtPreview.SetBinding(ItemsControl.FontSizeProperty, binding);

            binding = new Binding
            {
                Path = new PropertyPath(FontInfo.IsBoldProperty.Name),
                Converter = new BoolToFontWeightConverter()
            };
            _txtPreview.SetBinding(ItemsControl.FontWeightProperty, binding);

            binding = new Binding
            {
                Path = new PropertyPath(FontInfo.IsItalicProperty.Name),
                Converter = new BoolToFontStyleConverter()
            };
            _txtPreview.SetBinding(ItemsControl.FontStyleProperty, binding);

            binding = new Binding
            {
                Path = new PropertyPath(FontInfo.IsUnderlineProperty.Name),
                Converter = new BoolToTextDecorationsConverter()
            };
            _txtPreview.SetBinding(TextBlock.TextDecorationsProperty, binding);

            binding = new Binding
            {
                Path = new PropertyPath(FontInfo.FontColorProperty.Name)
            };
            _txtPreview.SetBinding(ItemsControl.ForegroundProperty, binding);

            // Multi-binding values reach the converter in the order added, so
            // HorizontalScalingIsEnabled is values[0] and HorizontalScaling is values[1].
            multiBinding = new MultiBinding();
            multiBinding.Bindings.Add(new Binding(FontInfo.HorizontalScalingIsEnabledProperty.Name));
            multiBinding.Bindings.Add(new Binding(FontInfo.HorizontalScalingProperty.Name));
            multiBinding.Converter = new HorizontalScalingTransformConverter();
            _txtPreview.SetBinding(FrameworkElement.LayoutTransformProperty, multiBinding);
            
            multiBinding = new MultiBinding();
            // Shadow values arrive as enabled flag, color, offset X and offset Y, in that order,
            // which ShadowEffectConverter reads by position.
            multiBinding.Bindings.Add(new Binding(FontInfo.ShadowEffectIsEnabledProperty.Name));
            multiBinding.Bindings.Add(new Binding(FontInfo.ShadowColorProperty.Name));
            multiBinding.Bindings.Add(new Binding(FontInfo.ShadowOffsetXProperty.Name));
            multiBinding.Bindings.Add(new Binding(FontInfo.ShadowOffsetYProperty.Name));
            multiBinding.Converter = new ShadowEffectConverter();
            _txtPreview.SetBinding(UIElement.EffectProperty, multiBinding);

            //wordspace and linespace to margin
            var wordSpaceAndLineSpaceToMarginBinding = new MultiBinding
            {
                Mode = BindingMode.OneWay,
                Converter = new CharacterAndLineSpaceToMarginConverter()
            };
            // These bindings use Source = this with a FontInfo-prefixed path rather than the
            // DataContext, so they follow a replaced FontInfo even where no DataContext is set;
            // WordSpace becomes values[0] and LineSpace values[1].
            wordSpaceAndLineSpaceToMarginBinding.Bindings.Add(new Binding("FontInfo.WordSpace")
            {
                Source = this
            });
            wordSpaceAndLineSpaceToMarginBinding.Bindings.Add(new Binding("FontInfo.LineSpace")
            {
                Source = this
            });

            // The margin is bound onto the control itself, so the template can read
            // CharacterMargin instead of repeating this multi-binding.
            this.SetBinding(CharacterMarginProperty, wordSpaceAndLineSpaceToMarginBinding);

            // Handlers are attached last, after every part has been fetched and bound.
            _cbxFontName.SelectionChanged += _cbxFontName_SelectionChanged;
            _btnImport.Click += _btnImport_Click;
            _btnSave.Click += _btnSave_Click;
            _btnAdvanced.Click += _btnAdvanced_Click;
        }

        #region 

        public FontInfo FontInfo
        {
            get
            {
                return (FontInfo)GetValue(FontInfoProperty);
            }
            set
            {
                SetValue(FontInfoProperty, value);
            }
        }

        /// <summary>
        /// Runs on every FontInfo assignment, including before the template is applied, when _root
        /// is still null and OnApplyTemplate sets the DataContext later.
        /// </summary>
        private static void OnFontInfoChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var fontBox = sender as FontBox;
            if (fontBox != null)
            {
                if (fontBox._root != null)
                    fontBox._root.DataContext = e.NewValue;

                // Recomputed so a blank PreviewText shows the new font's display name.
                fontBox.InitDefaultPreviewText();
            }
        }

        public bool GraphicFontIsEnabled
        {
            get
            {
                return (bool)GetValue(GraphicFontIsEnabledProperty);
            }
            set
            {
                SetValue(GraphicFontIsEnabledProperty, value);
            }
        }

        public Visibility GraphicFontIsVisibility
        {
            get
            {
                return (Visibility)GetValue(GraphicFontIsVisibilityProperty);
            }
            set
            {
                SetValue(GraphicFontIsVisibilityProperty, value);
            }
        }

        public Visibility IsMonospacedVisibility
        {
            get
            {
                return (Visibility)GetValue(IsMonospacedVisibilityProperty);
            }
            set
            {
                SetValue(IsMonospacedVisibilityProperty, value);
            }
        }

        public bool FontNameIsEnabled
        {
            get
            {
                return (bool)GetValue(FontNameIsEnabledProperty);
            }
            set
            {
                SetValue(FontNameIsEnabledProperty, value);
            }
        }

        public Visibility AlignmentVisibility
        {
            get
            {
                return (Visibility)GetValue(AlignmentVisibilityProperty);
            }
            set
            {
                SetValue(AlignmentVisibilityProperty, value);
            }
        }

        public Visibility ColorVisibility
        {
            get
            {
                return (Visibility)GetValue(ColorVisibilityProperty);
            }
            set
            {
                SetValue(ColorVisibilityProperty, value);
            }
        }

        public Visibility SaveButtonVisibility
        {
            get
            {
                return (Visibility)GetValue(SaveButtonVisibilityProperty);
            }
            set
            {
                SetValue(SaveButtonVisibilityProperty, value);
            }
        }

        public Visibility AdvancedButtonVisibility
        {
            get
            {
                return (Visibility)GetValue(AdvancedButtonVisibilityProperty);
            }
            set
            {
                SetValue(AdvancedButtonVisibilityProperty, value);
            }
        }

        public string DefaultPreviewText
        {
            get
            {
                return (string)GetValue(DefaultPreviewTextProperty);
            }
            set
            {
                SetValue(DefaultPreviewTextProperty, value);
            }
        }

        public string PreviewText
        {
            get
            {
                return (string)GetValue(PreviewTextProperty);
            }
            set
            {
                SetValue(PreviewTextProperty, value);
            }
        }

        /// <summary>
        /// Copies the new PreviewText into DefaultPreviewText. A later blank PreviewText also goes
        /// through, and InitDefaultPreviewText refills the font name only on the next font change.
        /// </summary>
        private static void OnPreviewTextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            (sender as FontBox).DefaultPreviewText = e.NewValue as string;
        }

        public Thickness CharacterMargin
        {
            get
            {
                return (Thickness)GetValue(CharacterMarginProperty);
            }
            set
            {
                SetValue(CharacterMarginProperty, value);
            }
        }

        public Visibility OrientationVisibility
        {
            get
            {
                return (Visibility)GetValue(OrientationVisibilityProperty);
            }
            set
            {
                SetValue(OrientationVisibilityProperty, value);
            }
        }

        public Visibility ShadowEffectVisibility
        {
            get
            {
                return (Visibility)GetValue(ShadowEffectVisibilityProperty);
            }
            set
            {
                SetValue(ShadowEffectVisibilityProperty, value);
            }
        }

        public bool IsInHmiConfigurationView
        {
            get
            {
                return (bool)GetValue(IsInHmiConfigurationViewProperty);
            }
            set
            {
                SetValue(IsInHmiConfigurationViewProperty, value);
            }
        }

        /// <summary>
        /// Each control gets its own FontSizeCollection, assignable to the
        /// ObservableCollection&lt;double&gt; field.
        /// </summary>
        public FontBox()
        {
            FontSizeScope = new FontSizeCollection();
        }


        #endregion

        public bool HasHMIConfigurationViewContainer { get; private set; }

        /// <summary>
        /// A new font name selection refreshes the default preview text, which matters only while
        /// PreviewText is blank.
        /// </summary>
        private void _cbxFontName_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            InitDefaultPreviewText();
        }

        public void InitDefaultPreviewText()
        {
            // Blank means null, empty or whitespace. With PreviewText "123" this leaves
            // DefaultPreviewText alone; with it empty, DefaultPreviewText becomes the display name
            // FontNameCollection gives for FontInfo.FontName.
            if (string.IsNullOrWhiteSpace(PreviewText) && FontInfo != null)
                DefaultPreviewText = FontNameCollection.GetFontDisplayName(FontInfo.FontName);
        }

        /// <summary>
        /// Replaces seven of FontInfo's settings with those of a template the user picks.
        /// </summary>
        private void _btnImport_Click(object sender, RoutedEventArgs e)
        {
            // The inverted flag is passed on, so outside the configuration view the call receives
            // true.
            var fontInfo = FontTemplateService.SelectFont(!IsInHmiConfigurationView);
            // A null result means nothing was picked, and FontInfo is left unchanged.
            if (fontInfo != null) //导入字体模板
            {
                // Only type, name, size, bold, italic, underline and color are copied; alignment,
                // monospacing, spacing and shadow settings stay as they were.
                FontInfo.FontType = fontInfo.FontType;
                FontInfo.FontName = fontInfo.FontName;
                FontInfo.FontSize = fontInfo.FontSize;
                FontInfo.IsBold = fontInfo.IsBold;
                FontInfo.IsItalic = fontInfo.IsItalic;
                FontInfo.IsUnderline = fontInfo.IsUnderline;
                FontInfo.FontColor = fontInfo.FontColor;
            }

        }


        /// <summary>
        /// Inserts FontInfo's current settings as a new font template in the current project's HMI
        /// font template list.
        /// </summary>
        private void _btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Every step below runs inside Transaction.SuppressRecording, including the
            // transaction begun on the non-configuration path.
            using (Transaction.SuppressRecording)
            {
                // The serial number is derived from the existing template list, and the default
                // description from that number.
                var fontTemplateInfo = FsProjectService.CurrentProject.HMIConfigInfo.FontTemplateConfigInfo;
                int fontTemplateSN = FontTemplateService.GetFontTemplateSN(fontTemplateInfo);
                string description = FontTemplateService.GetFontTemplateDefaultDescription(fontTemplateSN);

                // Outside the configuration view, the insert is wrapped in a transaction and kept
                // only if the template configuration view returns true.
                if (!IsInHmiConfigurationView)
                {
                    using (var transaction = Transaction.Begin())
                    {
                        var f = FontInfo;
                        // The new template goes in at index fontTemplateSN - 1, so a serial number
                        // of 3 puts it at index 2, and the same index is passed to the view below.
                        fontTemplateInfo.FontTemplateInfos.Insert(fontTemplateSN - 1,
                                FontTemplateInfo.CreateAsChild(
                                    fontTemplateSN, description,
                                    f.FontType, f.FontName, f.FontSize, f.IsBold, f.IsItalic, f.IsUnderline, f.FontColor)
                            );
                        fontTemplateInfo.Refresh();

                        // The configuration view is opened by name through AppService after the
                        // insert, so it already has the new template at the index it receives.
                        var r = Torvoto.Core.AppService.Invoke<bool?>("OpenHMIFontTemplateConfigView", fontTemplateSN - 1);
                        // A false or null result returns before Commit, so the transaction is
                        // disposed without being committed.
                        if (false == r || null == r)
                            return;

                        transaction.Commit();
                    }

                    // Ends the handler so the insert below runs only on the configuration-view
                    // path.
                    return;
                }

                {
                    // Inside the configuration view the template is inserted and refreshed
                    // directly, with no transaction and no dialog.
                    var f = FontInfo;
                    fontTemplateInfo.FontTemplateInfos.Insert(fontTemplateSN - 1,
                            FontTemplateInfo.CreateAsChild(
                                fontTemplateSN, description,
                                f.FontType, f.FontName, f.FontSize, f.IsBold, f.IsItalic, f.IsUnderline, f.FontColor)
                        );
                    fontTemplateInfo.Refresh();
                }
            }
        }

        /// <summary>
        /// Runs the advanced settings dialog as an edit session on FontInfo.
        /// </summary>
        private void _btnAdvanced_Click(object sender, RoutedEventArgs e)
        {
            // BeginEdit comes before the dialog so that whatever the dialog changes can be kept by
            // ApplyEdit or dropped by CancelEdit.
            FontInfo.BeginEdit();
            var windowManager = IoC.Get<IWindowManager>();
            var advancedVm = new FontBoxAdvancedViewModel(FontInfo);
            // The dialog's orientation and shadow sections follow this control's visibility
            // settings, copied once when the dialog opens.
            advancedVm.OrientationVisibility = OrientationVisibility;
            advancedVm.ShadowEffectVisibility = ShadowEffectVisibility;
            var r = windowManager.ShowDialog(advancedVm);

            // ShowDialog returns a bool?; only true applies the edit, while false or null, as when
            // the window is closed without confirming, cancels it.
            if (r == true)
                FontInfo.ApplyEdit();
            else
                FontInfo.CancelEdit();
        }

        #region ILocator Members

        /// <summary>
        /// Hands LocatingHelper a map from location frames to the monospaced check box and the
        /// graphic radio button.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () =>
            {
                // The map is built inside the lambda, so the part fields are read when the helper
                // invokes it, not when Locate is called.
                return new Dictionary<IdentityLocationFrame, FrameworkElement>
                {
                    {CharFontLocationTable.Aequilate, _cbIsMonospaced},
                    {CharFontLocationTable.GraphicalFont, _rbGraphic},
                };
            });
        }

        #endregion
        /// <summary>
        /// Turns a word space and a line space into a margin, giving half of each to both sides of
        /// its axis.
        /// </summary>
        public class CharacterAndLineSpaceToMarginConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                // A value that is not an int, such as null or an unset binding value, counts as 0;
                // word space 6 and line space 4 give Thickness(3, 2, 3, 2).
                double leftRightMargin = ((values[0] as int?) ?? 0) / 2.0;
                double topBottomMargin = ((values[1] as int?) ?? 0) / 2.0;
                return new Thickness(leftRightMargin, topBottomMargin, leftRightMargin, topBottomMargin);
            }
            /// <summary>
            /// The margin binding is one-way, so nothing converts a margin back into spacing
            /// values.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
