/*
 * Templated control that edits the start and end angles of a GraphicsAngle through two integer
 * spinners inside a group box. Once the template is applied, the group box's DataContext is the
 * angle, and each spinner's Value is bound two-way to one angle property, so edits write straight
 * back into the model. The change callbacks keep the DataContext and the spinners' enabled state
 * in step when GraphicsAngle or IsLock change later.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using System.Windows;
using System.ComponentModel;

namespace FenviDor.Components {
    /// <summary>
    /// SVGの角度をピックアップ
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_StartAngle", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_EndAngle", Type = typeof(IntegerUpDown))]
    public class GraphicsAngleBox : Control {
        /// <summary>
        /// Template parts; null until OnApplyTemplate runs outside design mode.
        /// </summary>
        IntegerUpDown _startAngle;
        IntegerUpDown _endAngle;
        GroupBox _root;

        /// <summary>
        /// 開始ー終了ともに編集禁止フラグ
        /// </summary>
        public static readonly DependencyProperty IsLockProperty =
            DependencyProperty.Register( "IsLock",
                                         typeof(bool),
                                         typeof(GraphicsAngleBox),
                                         new UIPropertyMetadata(false, OnIsLockChanged));

        /// <summary>
        /// 開始ー終了ともに編集禁止フラグ
        /// </summary>
        public bool IsLock {
            get { return (bool)GetValue(IsLockProperty); }
            set { SetValue(IsLockProperty, value); }
        }

        private static void OnIsLockChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e) {
            GraphicsAngleBox box = sender as GraphicsAngleBox;
            // A non-null _root marks that the template has been applied; before that the change is
            // skipped, and OnApplyTemplate reads IsLock itself.
            if(box._root != null) {
                box._startAngle.IsEnabled = !box.IsLock;
                box._endAngle.IsEnabled = !box.IsLock;
            }
        }

        /// <summary>
        /// 図形の幾何学的角度
        /// </summary>
        public static readonly DependencyProperty GraphicsAngleProperty =
            DependencyProperty.Register("GraphicsAngle",
                                        typeof(GraphicsAngle),
                                        typeof(GraphicsAngleBox),
                                        new UIPropertyMetadata(null, OnGraphicsAngleChanged));
        
        /// <summary>
        /// 図形の幾何学的角度
        /// </summary>
        public GraphicsAngle GraphicsAngle {
            get { return (GraphicsAngle)GetValue(GraphicsAngleProperty); }
            set { SetValue(GraphicsAngleProperty, value); }
        }

        private static void OnGraphicsAngleChanged(DependencyObject sender,
                DependencyPropertyChangedEventArgs e) {
            GraphicsAngleBox picker = sender as GraphicsAngleBox;
            // Replacing the DataContext retargets both spinner bindings, which have no Source of
            // their own, to the new angle.
            if(picker._root != null) {
                picker._root.DataContext = e.NewValue;
            }
        }

        static GraphicsAngleBox() {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(GraphicsAngleBox),
                new FrameworkPropertyMetadata(typeof(GraphicsAngleBox)));
        }

        /// <summary>
        /// テンプレートが適用された時に行われます
        /// </summary>
        public override void OnApplyTemplate() {
            // In the designer nothing is looked up or bound, so the template renders without a
            // model.
            if(!DesignerProperties.GetIsInDesignMode(this)) {
                _root = GetTemplateChild("PART_Root") as GroupBox;
                _startAngle = GetTemplateChild("PART_StartAngle") as IntegerUpDown;
                _endAngle = GetTemplateChild("PART_EndAngle") as IntegerUpDown;

                _root.DataContext = this.GraphicsAngle;

                // The bindings carry only a path, the registered name of the angle type's
                // property, so they resolve against the DataContext each spinner inherits from
                // PART_Root.
                BindStartAngle();
                BindEndAngle();

                _startAngle.IsEnabled = !IsLock;
                _endAngle.IsEnabled = !IsLock;
            }
            base.OnApplyTemplate();
        }

        private void BindStartAngle() {
            _startAngle.SetBinding(IntegerUpDown.ValueProperty,
                                   new Binding(GraphicsAngle.StartAngleProperty.Name) {
                                       Mode = BindingMode.TwoWay
                                   });
        }

        private void BindEndAngle() {
            _endAngle.SetBinding(IntegerUpDown.ValueProperty,
                                 new Binding(GraphicsAngle.EndAngleProperty.Name) {
                                     Mode = BindingMode.TwoWay
                                 });
        }
    }
}
