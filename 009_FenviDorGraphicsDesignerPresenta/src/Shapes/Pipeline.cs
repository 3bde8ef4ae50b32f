/*
 * Draws a pipe whose appearance comes from the control's default style, and animates a brush named
 * BlockBrush from that template so the pattern moves along the pipe. Direction selects horizontal,
 * vertical or one of four diagonals. Changing it re-coerces BlockDirection to a matching axis and
 * recomputes RotateAngle. Changes to block width, spacing, direction and the animation switch all
 * lead to RefreshAnimation, which restarts a translate animation on that brush. The method does
 * nothing until the template has been applied and the control is loaded, so the Loaded handler
 * makes the first real call.
 */
using System;
using System.ComponentModel;
using FenviDor.Hmi.Components.Parts.PipelinePart;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Binding = System.Windows.Data.Binding;

namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Tells design tools that a style given through BlockStyle targets GalleryViewer. Nothing in
    /// this class reads BlockStyle itself.
    /// </summary>
    [StyleTypedProperty(Property = "BlockStyle", StyleTargetType = typeof(GalleryViewer))]
    public class Pipeline : ControlBase
    {

        #region Dependency Property
        
        public static readonly DependencyProperty WallThicknessProperty =DependencyProperty.Register("WallThickness",typeof(double),typeof(Pipeline),new FrameworkPropertyMetadata(0.0));
        
        public static readonly DependencyProperty WallColorProperty =DependencyProperty.Register("WallColor",typeof(Color),typeof(Pipeline),new FrameworkPropertyMetadata(Colors.Transparent));
        
        /// <summary>
        /// The change callback keeps BlockDirection and RotateAngle consistent with the new
        /// direction.
        /// </summary>
        public static readonly DependencyProperty DirectionProperty =DependencyProperty.Register("Direction",typeof(PipelineDirectionType),typeof(Pipeline),new FrameworkPropertyMetadata(PipelineDirectionType.Horizontal,OnDirectionPropertyChanged));
        
        public static readonly DependencyProperty FlowRegionLengthProperty =DependencyProperty.Register("FlowRegionLength",typeof(double),typeof(Pipeline),new FrameworkPropertyMetadata(0.0));
       
        public static readonly DependencyProperty FlowRegionHeightProperty =DependencyProperty.Register("FlowRegionHeight",typeof(double),typeof(Pipeline),new FrameworkPropertyMetadata(0.0));
        
        public static readonly DependencyProperty BlockStyleProperty =DependencyProperty.Register("BlockStyle",typeof(Style),typeof(Pipeline),new FrameworkPropertyMetadata(null));
        
        public static readonly DependencyProperty BlockWidthProperty =DependencyProperty.Register("BlockWidth",typeof(double),typeof(Pipeline),new FrameworkPropertyMetadata(0.0,OnBlockWidthPropertyChanged));
        
        public static readonly DependencyProperty BlockSpacingProperty =DependencyProperty.Register("BlockSpacing",typeof(double),typeof(Pipeline),new FrameworkPropertyMetadata(0.0,OnBlockSpacingPropertyChanged));
        
        /// <summary>
        /// CoerceBlockDirection keeps the effective value on an axis that suits Direction. The
        /// change callback then restarts the animation.
        /// </summary>
        public static readonly DependencyProperty BlockDirectionProperty =DependencyProperty.Register("BlockDirection",typeof(FlowBlockDirectionType),typeof(Pipeline),new FrameworkPropertyMetadata(FlowBlockDirectionType.Right,OnBlockDirectionPropertyChanged,CoerceBlockDirection));
        
        public static readonly DependencyProperty UseBlockAnimationProperty =DependencyProperty.Register("UseBlockAnimation",typeof(bool),typeof(Pipeline),new FrameworkPropertyMetadata(Torvoto.Boxes.True,OnUseBlockAnimationPropertyChanged));
        
        /// <summary>
        /// Written by RefreshAngel. Its default of 0 already matches the default Horizontal
        /// direction, so no angle needs computing at startup.
        /// </summary>
        public static readonly DependencyProperty RotateAngleProperty = DependencyProperty.Register("RotateAngle", typeof(double), typeof(Pipeline), new FrameworkPropertyMetadata(0.0));
        
        #endregion
        
        #region CLR property wrapper
        public double WallThickness
        {
            get { return (double) GetValue(WallThicknessProperty); }
            set { SetValue(WallThicknessProperty, value); }
        }
        public Color WallColor
        {
            get { return (Color) GetValue(WallColorProperty); }
            set { SetValue(WallColorProperty, value); }
        }
        public PipelineDirectionType Direction
        {
            get { return (PipelineDirectionType) GetValue(DirectionProperty); }
            set { SetValue(DirectionProperty, value); }
        }
        private static void OnDirectionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var pipeline = ( Pipeline ) sender;
            // The coercion depends on Direction, and WPF does not re-run it on its own when
            // Direction changes. For example, with Direction Vertical and BlockDirection Down,
            // switching to Horizontal would otherwise leave Down in place. The coerced change to
            // Right raises BlockDirection's change callback, which restarts the animation.
            pipeline.CoerceValue(BlockDirectionProperty);
            pipeline.RefreshAngel();
        }

        public double FlowRegionLength
        {
            get { return (double) GetValue(FlowRegionLengthProperty); }
            set { SetValue(FlowRegionLengthProperty, value); }
        }
        public double FlowRegionHeight
        {
            get { return (double) GetValue(FlowRegionHeightProperty); }
            set { SetValue(FlowRegionHeightProperty, value); }
        }
        public Style BlockStyle
        {
            get { return (Style) GetValue(BlockStyleProperty); }
            set { SetValue(BlockStyleProperty, value); }
        }
        public double BlockWidth
        {
            get { return (double) GetValue(BlockWidthProperty); }
            set { SetValue(BlockWidthProperty, value); }
        }
        private static void OnBlockWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ( ( Pipeline ) sender ).OnBlockWidthPropertyChanged();
        }

        public double BlockSpacing
        {
            get { return (double) GetValue(BlockSpacingProperty); }
            set { SetValue(BlockSpacingProperty, value); }
        }
        private static void OnBlockSpacingPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ( ( Pipeline ) sender ).OnBlockSpacingPropertyChanged();
        }

        public FlowBlockDirectionType BlockDirection
        {
            get { return ( FlowBlockDirectionType ) GetValue(BlockDirectionProperty); }
            set { SetValue(BlockDirectionProperty, value); }
        }

        /// <summary>
        /// On horizontal and diagonal pipes, only Right or Left is allowed, and anything else
        /// becomes Right. On vertical pipes, only Down or Up is allowed, and anything else becomes
        /// Down. WPF keeps the requested base value. So Left set on a vertical pipe shows Down, and
        /// Left returns once Direction becomes Horizontal.
        /// </summary>
        private static object CoerceBlockDirection(DependencyObject dependencyObject,object baseValue)
        {
            var pipeline = ( Pipeline ) dependencyObject;
            var value = ( FlowBlockDirectionType ) baseValue;
            if ((pipeline.Direction == PipelineDirectionType.Horizontal || pipeline.Direction == PipelineDirectionType.BottomLeft||pipeline.Direction==PipelineDirectionType.UpperLeft||pipeline.Direction==PipelineDirectionType.BottomRight||pipeline.Direction==PipelineDirectionType.UpperRight)
                && (value != FlowBlockDirectionType.Right && value != FlowBlockDirectionType.Left))
            {
                return FlowBlockDirectionType.Right;
            }
            if ((pipeline.Direction == PipelineDirectionType.Vertical) && (value != FlowBlockDirectionType.Down && value != FlowBlockDirectionType.Up))
            {
                return FlowBlockDirectionType.Down;
            }
            return baseValue;
        }

        private static void OnBlockDirectionPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ( ( Pipeline ) sender ).OnBlockDirectionChanged();
            
        }

        public bool UseBlockAnimation
        {
            get { return ( bool ) GetValue(UseBlockAnimationProperty); }
            set { SetValue(UseBlockAnimationProperty, value); }
        }
        private static void OnUseBlockAnimationPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            ( ( Pipeline ) sender ).OnUseBlockAnimationPropertyChanged();
            
        }
        public double RotateAngle
        {
            get { return (double) GetValue(RotateAngleProperty); }
            set { SetValue(RotateAngleProperty, value); }
        }
        #endregion

        static Pipeline()
        {
            // Makes WPF look up the theme style keyed by the Pipeline type, which supplies the
            // template and its BlockBrush part.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Pipeline),new FrameworkPropertyMetadata(typeof(Pipeline)));
        }

        /// <summary>
        /// Holds the template part named BlockBrush. It stays null until OnApplyTemplate finds that
        /// part, and RefreshAnimation skips its work while it is null.
        /// </summary>
        private Brush _blockBrush;

        public Pipeline()
        {
            // Property changes made before loading return early from RefreshAnimation, so this
            // handler starts the animation once the control is in the tree.
            Loaded+=Pipeline_Loaded;
        }

        void Pipeline_Loaded(object sender, RoutedEventArgs e)
        {
            RefreshAnimation();
        }

        

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The direct cast throws if the template part exists but is not a Brush. A missing
            // part leaves the field null.
            _blockBrush = (Brush)GetTemplateChild("BlockBrush");
        }


        private void OnUseBlockAnimationPropertyChanged()
        {
            RefreshAnimation();
        }

        private void OnBlockDirectionChanged()
        {
            RefreshAnimation();
        }

        private void OnBlockSpacingPropertyChanged()
        {
            RefreshAnimation();
        }

        private void OnBlockWidthPropertyChanged()
        {
            RefreshAnimation();
        }

        /// <summary>
        /// Maps each diagonal direction to a rotation in 90-degree steps offset by 45. For example,
        /// BottomLeft gives 315, as in the build. Straight directions give 0.
        /// </summary>
        private void RefreshAngel()
        {
            // Called only from the Direction change callback, so RotateAngle follows Direction and
            // is not recomputed elsewhere.
            switch (Direction)
            {
                case PipelineDirectionType.UpperLeft:
                    RotateAngle = 135;
                    break;
                case PipelineDirectionType.BottomLeft:
                    RotateAngle = 315;
                    break;
                case PipelineDirectionType.BottomRight:
                    RotateAngle = 225;
                    break;
                case PipelineDirectionType.UpperRight:
                    RotateAngle = 45;
                    break;
                default:
                    RotateAngle = 0;
                    break;
            }
        }

        //更改管线动画
        private void RefreshAnimation()
        {
            // Both the template brush and the loaded state are required. Earlier calls do nothing,
            // and the Loaded handler repeats the work later.
            if (_blockBrush == null || !IsLoaded)
            {
                return;
            }

            // Passing null removes any running animation on that axis. Both axes are cleared,
            // because switching from Right to Down would otherwise leave the old X animation
            // running alongside the new Y one.
            _blockBrush.Transform.BeginAnimation(TranslateTransform.XProperty, null);
            _blockBrush.Transform.BeginAnimation(TranslateTransform.YProperty, null);

            // With animation turned off, the brush is left where the cleared animations put it
            // back, at its base transform values.
            if (!UseBlockAnimation)
            {
                return;
            }

            //初始化管线动画
            var animation = GetDoubleAnimation();

            // Horizontal block directions animate X and vertical ones animate Y. An unknown value
            // never gets here, because GetDoubleAnimation throws first.
            switch (BlockDirection)
            {
                case FlowBlockDirectionType.Right:
                case FlowBlockDirectionType.Left:
                    _blockBrush.Transform.BeginAnimation(TranslateTransform.XProperty, animation);
                    break;
                case FlowBlockDirectionType.Down:
                case FlowBlockDirectionType.Up:
                    _blockBrush.Transform.BeginAnimation(TranslateTransform.YProperty, animation);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Each cycle moves the brush by one block width plus one spacing over 1.5 seconds, then
        /// repeats forever from 0. For example, BlockWidth 10 and BlockSpacing 5 give 0 to -15 for
        /// Right or Down, and 0 to +15 for Left or Up.
        /// </summary>
        private DoubleAnimation GetDoubleAnimation()
        {
            switch (BlockDirection)
            {
                case FlowBlockDirectionType.Right:
                case FlowBlockDirectionType.Down:
                    return new DoubleAnimation
                    {
                        From = 0,
                        By = -( BlockWidth + BlockSpacing ),
                        RepeatBehavior = RepeatBehavior.Forever,
                        Duration = TimeSpan.FromSeconds(1.5)
                    };

                case FlowBlockDirectionType.Left:
                case FlowBlockDirectionType.Up:
                    return new DoubleAnimation
                    {
                        RepeatBehavior = RepeatBehavior.Forever,
                        From = 0,
                        By = ( BlockWidth + BlockSpacing ),
                        Duration = TimeSpan.FromSeconds(1.5)
                    };
                default:
                    // Reached only for values outside the four named directions, such as an
                    // integer cast to the enum.
                    throw new InvalidEnumArgumentException("BlockDirection", (int) BlockDirection,
                                                           typeof(FlowBlockDirectionType));
            }
        }
    }
}
