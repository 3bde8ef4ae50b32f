/*
 * Templated control that edits a GraphicsAnimation: a check box for whether animation is used, a
 * combo box for its direction, and two integer spinners for step and speed. Outside design mode,
 * OnApplyTemplate sets the animation as PART_Root's DataContext and binds each part two-way to an
 * animation property by its registered name. The change callback swaps that DataContext when the
 * model is replaced later.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using Microsoft.Windows.Controls;
using FenviDor.Components.Converter;
using System.Windows;
using System.ComponentModel;

namespace FenviDor.Components {
    /// <summary>
    /// アニメーション
    /// </summary>
    [TemplatePart(Name = "PART_Root", Type = typeof(Grid))]
    [TemplatePart(Name = "PART_GroupBox", Type = typeof(GroupBox))]
    [TemplatePart(Name = "PART_IsUseAnimation", Type = typeof(CheckBox))]
    [TemplatePart(Name = "PART_Direction", Type = typeof(ComboBox))]
    [TemplatePart(Name = "PART_Step", Type = typeof(IntegerUpDown))]
    [TemplatePart(Name = "PART_Speed", Type = typeof(IntegerUpDown))]
    public class GraphicsAnimationBox : Control {
        /// <summary>
        /// アニメーション方向の項目
        /// </summary>
        GraphicsAnimationDirectionTypeItems GraphicsAnimationDirectionTypeItems;

        /// <summary>
        /// 図形のアニメーション
        /// </summary>
        public static readonly DependencyProperty GraphicsAnimationProperty =
            DependencyProperty.Register(
                "GraphicsAnimation", 
                typeof(GraphicsAnimation),
                typeof(GraphicsAnimationBox),
                new UIPropertyMetadata(null, OnGraphicsAnimationChanged));
        

        #region view
        private Grid _root;
        private GroupBox _groupBox;
        private CheckBox _isUseAnimation;
        private ComboBox _direction;
        private IntegerUpDown _step;
        private IntegerUpDown _speed;
        #endregion

        /// <summary>
        /// 図形のアニメーション
        /// </summary>
        public GraphicsAnimation GraphicsAnimation {
            get { return (GraphicsAnimation)GetValue(GraphicsAnimationProperty); }
            set { SetValue(GraphicsAnimationProperty, value); }
        }

        private static void OnGraphicsAnimationChanged(DependencyObject sender,
            DependencyPropertyChangedEventArgs e) {
            var picker = sender as GraphicsAnimationBox;
            // Skipped until the template has set _root; OnApplyTemplate then takes the current
            // GraphicsAnimation itself.
            if(picker._root != null) {
                picker._root.DataContext = e.NewValue;
            }
        }


        static GraphicsAnimationBox() {
            //既定スタイルキーの上書き
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(GraphicsAnimationBox),
                new FrameworkPropertyMetadata(typeof(GraphicsAnimationBox)));
        }

        /// <summary>
        /// テンプレートが適用された時に行われます
        /// </summary>
        public override void OnApplyTemplate() {
            if(!DesignerProperties.GetIsInDesignMode(this)) {
                // Fetched again on each template application and used as the combo box's item
                // source.
                GraphicsAnimationDirectionTypeItems = GraphicsAnimationDirectionTypeItems.Fetch();

                _root =  GetTemplateChild("PART_Root") as Grid;
                _groupBox = GetTemplateChild("PART_GroupBox") as GroupBox;
                _isUseAnimation = GetTemplateChild("PART_IsUseAnimation") as CheckBox;
                _direction = GetTemplateChild("PART_Direction") as ComboBox;
                _step = GetTemplateChild("PART_Step") as IntegerUpDown;
                // Step is limited to 1 to 255 and speed to 1 to Int16.MaxValue (32767); the Value
                // of 10 set on each is a local value that the bindings created later in this
                // method replace.
                _step.Value = 10;
                _step.Minimum = 1;
                _step.Maximum = 255;
                _speed = GetTemplateChild("PART_Speed") as IntegerUpDown;
                _speed.Minimum = 1;
                _speed.Maximum = Int16.MaxValue;
                _speed.Value = 10;

                _root.DataContext = this.GraphicsAnimation;
                // Items are shown by Value and selected by Key, so the two-way SelectedValue
                // binding writes the chosen item's Key into AnimationDirectionType and selects the
                // item whose Key matches the stored value.
                _direction.SetBinding(ComboBox.ItemsSourceProperty, new Binding { Source = GraphicsAnimationDirectionTypeItems });
                _direction.DisplayMemberPath = "Value";
                _direction.SelectedValuePath = "Key";

                BindIsUseAnimation();
                BindDirection();
                BindStep();
                BindSpeed();
            }
            base.OnApplyTemplate();
        }
        #region bind
        /// <summary>
        /// Each binding has only a path, so it reads the DataContext the part inherits from
        /// PART_Root; the path is the registered name of the matching GraphicsAnimation property.
        /// </summary>
        private void BindIsUseAnimation() {
            _isUseAnimation.SetBinding(
                CheckBox.IsCheckedProperty,
                new Binding(GraphicsAnimation.IsUsedAnimationProperty.Name) {
                    Mode = BindingMode.TwoWay
                });
        }

        private void BindDirection() {
            _direction.SetBinding(ComboBox.SelectedValueProperty,
                                  new Binding( GraphicsAnimation.AnimationDirectionTypeProperty.Name) {
                                      Mode = BindingMode.TwoWay
                                  });
        }

        private void BindStep() {
            // Step and speed pass through NullToDefaultConverter in both directions of the two-way
            // binding.
            _step.SetBinding(IntegerUpDown.ValueProperty,
                             new Binding(GraphicsAnimation.StepProperty.Name) {
                                 Mode = BindingMode.TwoWay,
                                 Converter = new NullToDefaultConverter()
                             });
        }

        private void BindSpeed() {
            _speed.SetBinding(IntegerUpDown.ValueProperty,
                              new Binding(GraphicsAnimation.SpeedProperty.Name) {
                                  Mode = BindingMode.TwoWay,
                                  Converter = new NullToDefaultConverter()
                              });
        }
        #endregion
    }
}
