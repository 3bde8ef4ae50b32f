/*
 * Declares a templated control that carries an editable graphics position, a rotation position
 * type, and two flags saying whether width and height may be edited. It has no logic of its own;
 * its default style does all display and editing by binding to these dependency properties.
 */
using System.Windows;
using System.Windows.Controls;
using FenviDor.GraphicsDesign;
using Torvoto;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace FenviDor.Components {
    /// <summary>
    /// 図形の位置の編集時に表示するビュー
    /// </summary>
    public class FixedGraphicsPositionBox : Control {

        /// <summary>
        /// 図形の位置
        /// </summary>
        public static readonly DependencyProperty GraphicsPositionProperty =
            DependencyProperty.Register(
                "GraphicsPosition",
                typeof(IEditableGraphicsPosition),
                typeof(FixedGraphicsPositionBox),
                new UIPropertyMetadata());

        /// <summary>
        /// 回転位置の種類
        /// </summary>
        public static readonly DependencyProperty RotatePositionTypeProperty =
            DependencyProperty.Register(
                "RotatePositionType",
                typeof(RotatePositionType),
                typeof(FixedGraphicsPositionBox),
                new UIPropertyMetadata(default(RotatePositionType)));

        /// <summary>
        /// 幅は有効?
        /// </summary>
        public static readonly DependencyProperty IsWidthEnabledProperty =
            DependencyProperty.Register(
                "IsWidthEnabled",
                typeof(bool),
                typeof(FixedGraphicsPositionBox),
                new PropertyMetadata(Boxes.True));

        /// <summary>
        /// 高さは有効?
        /// </summary>
        public static readonly DependencyProperty IsHeightEnableProperty =
            DependencyProperty.Register(
                "IsHeightEnabled",
                typeof(bool),
                typeof(FixedGraphicsPositionBox),
                new PropertyMetadata( Boxes.True));

        /// <summary>
        /// Without this override the control would look up the plain Control style instead of the
        /// theme style keyed to its own type.
        /// </summary>
        static FixedGraphicsPositionBox() {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(FixedGraphicsPositionBox),
                new FrameworkPropertyMetadata(typeof(FixedGraphicsPositionBox)));
        }

        #region プロパティ
        /// <summary>
        /// プロパティ
        /// </summary>
        public IEditableGraphicsPosition GraphicsPosition {
            // Registered without a default value, so this stays null until set or bound.
            get { return (IEditableGraphicsPosition)GetValue(GraphicsPositionProperty); }
            set { SetValue(GraphicsPositionProperty, value); }
        }
        /// <summary>
        /// プロパティ
        /// </summary>
        public RotatePositionType RotatePositionType {
            // Starts at the default value of RotatePositionType.
            get { return (RotatePositionType)GetValue(RotatePositionTypeProperty); }
            set { SetValue(RotatePositionTypeProperty, value); }
        }

        /// <summary>
        /// 幅は有効?
        /// </summary>
        public bool IsWidthEnabled
        {
            // Defaults to the shared boxed value Boxes.True, as IsHeightEnabled does, so both
            // dimensions are editable unless a style or binding turns them off.
            get { return (bool)GetValue(IsWidthEnabledProperty); }
            set { SetValue(IsWidthEnabledProperty, value); }
        }

        /// <summary>
        /// 高さは有効?
        /// </summary>
        public bool IsHeightEnabled
        {
            // Styles and bindings address this by its registered name IsHeightEnabled, not by the
            // field name IsHeightEnableProperty.
            get { return (bool)GetValue(IsHeightEnableProperty); }
            set { SetValue(IsHeightEnableProperty, value); }
        }
        #endregion
    }
}
