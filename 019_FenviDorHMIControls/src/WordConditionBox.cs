/*
 * Edits one word condition in a lookless WPF control: two comparator selectors, a relationship
 * selector, two numeric editors for the A and B values, and text summaries for each side. All of
 * these read from and write to the object in the WordConditionInfo dependency property.
 * OnApplyTemplate first fetches the named template parts into fields, then calls one Bind helper
 * per part group. Each helper returns quietly when its part is missing. The B-side editor, panel
 * and title get their visibility from RelationshipAB. Locate hands the two numeric editors to
 * LocatingHelper, so it only finds them once the template has been applied.
 */
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.HMI.Controls.Converters;
using FenviDor.Hmi;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.GraphicsConditionSetting.WordCondition;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// WordCondition 的摘要说明。
    /// </summary>
    [TemplatePart(Name = "PART_ComparatorTypeItemsA", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_ComparatorTypeItemsB", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_RelationshipTypeItems", Type = typeof(Selector))]
    [TemplatePart(Name = "PART_ItemsAText", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_ItemsBText", Type = typeof(TextBlock))]
    [TemplatePart(Name = "PART_AValue", Type = typeof(NumberControl))]
    [TemplatePart(Name = "PART_BValue", Type = typeof(NumberControl))]
    [TemplatePart(Name = "PART_ItemsB", Type = typeof(Panel))]
    [TemplatePart(Name = "PART_BValueTitle", Type = typeof(FrameworkElement))]
    public class WordConditionBox : Control, ILocator
    {
        #region 字段


        /// <summary>
        /// Each part field stays null until OnApplyTemplate runs. A field also stays null when the
        /// template lacks that part or holds it under a different type, because the lookup uses an
        /// "as" cast. For that reason, every method here checks its field for null before use.
        /// </summary>
        private Selector _comparatorTypeItemsA = null;  // 比较类型A选择框
        private Selector _comparatorTypeItemsB = null;  // 比较类型B选择框
        private Selector _relationshipTypeItems = null;  // 关系选择框
        private TextBlock _ItemsAText = null;
        private TextBlock _ItemsBText = null;

        private NumberControl _AValue = null;  // A值显示框
        private NumberControl _BValue = null;  // B值显示框

        private Panel _ItemsB = null;
        private FrameworkElement _BValueTitle = null;

        #endregion 字段


        #region 静态构造方法

        /// <summary>
        /// Registering the default style key makes WPF look up the theme style for WordConditionBox
        /// rather than for Control. That style is what supplies the template and the PART_ elements
        /// this class searches for.
        /// </summary>
        static WordConditionBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(WordConditionBox),
                new FrameworkPropertyMetadata(typeof(WordConditionBox)));
        }

        #endregion 静态构造方法


        #region 依赖属性

        // 是否正在源值变化
        public bool IsSourceChanging
        {
            get { return (bool)GetValue(IsSourceChangingProperty); }
            set { SetValue(IsSourceChangingProperty, value); }
        }
        /// <summary>
        /// Defaults to false through a shared boxed value. Both NumberControls bind to it with no
        /// explicit mode, so whether their changes flow back here depends on the default mode of
        /// NumberControl.IsSourceChangingProperty.
        /// </summary>
        public static readonly DependencyProperty IsSourceChangingProperty =
            DependencyProperty.Register("IsSourceChanging", typeof(bool), typeof(WordConditionBox),
            new FrameworkPropertyMetadata(Boxes.False));


        // 字条件信息
        public WordConditionInfo WordConditionInfo
        {
            get { return (WordConditionInfo)GetValue(WordConditionInfoProperty); }
            set { SetValue(WordConditionInfoProperty, value); }
        }
        /// <summary>
        /// No default value is registered, so the property starts as null. Every binding in this
        /// class starts its path here, and WPF bindings through a null step produce no value
        /// instead of throwing. A box with no condition set therefore shows empty parts.
        /// </summary>
        public static readonly DependencyProperty WordConditionInfoProperty =
            DependencyProperty.Register("WordConditionInfo", typeof(WordConditionInfo), typeof(WordConditionBox));


        // 最大A值
        public double MaximunAValue
        {
            get { return (double)GetValue(MaximunAValueProperty); }
            set { SetValue(MaximunAValueProperty, value); }
        }
        /// <summary>
        /// The A and B limits default to double.MaxValue and double.MinValue, so the editors get
        /// the full double range unless a caller narrows it. These four properties reach the
        /// NumberControls only through one-way bindings set in BindAValue and BindBValue.
        /// </summary>
        public static readonly DependencyProperty MaximunAValueProperty =
            DependencyProperty.Register("MaximunAValue", typeof(double), typeof(WordConditionBox),
            new UIPropertyMetadata(double.MaxValue));


        // 最小A值
        public double MinimunAValue
        {
            get { return (double)GetValue(MinimunAValueProperty); }
            set { SetValue(MinimunAValueProperty, value); }
        }
        public static readonly DependencyProperty MinimunAValueProperty =
            DependencyProperty.Register("MinimunAValue", typeof(double), typeof(WordConditionBox),
            new UIPropertyMetadata(double.MinValue));


        // 最大B值
        public double MaximunBValue
        {
            get { return (double)GetValue(MaximunBValueProperty); }
            set { SetValue(MaximunBValueProperty, value); }
        }
        public static readonly DependencyProperty MaximunBValueProperty =
            DependencyProperty.Register("MaximunBValue", typeof(double), typeof(WordConditionBox),
            new UIPropertyMetadata(double.MaxValue));


        // 最小B值
        public double MinimunBValue
        {
            get { return (double)GetValue(MinimunBValueProperty); }
            set { SetValue(MinimunBValueProperty, value); }
        }
        public static readonly DependencyProperty MinimunBValueProperty =
            DependencyProperty.Register("MinimunBValue", typeof(double), typeof(WordConditionBox),
            new UIPropertyMetadata(double.MinValue));


        #endregion 依赖属性


        #region 重写方法

        // 应用模板
        public override void OnApplyTemplate()
        {
            // In the designer, no parts are fetched and no bindings are made, so all part fields
            // stay null and the public methods do nothing.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                this._comparatorTypeItemsA = this.GetTemplateChild("PART_ComparatorTypeItemsA") as Selector;
                this._comparatorTypeItemsB = this.GetTemplateChild("PART_ComparatorTypeItemsB") as Selector;
                this._relationshipTypeItems = this.GetTemplateChild("PART_RelationshipTypeItems") as Selector;
                this._ItemsAText = this.GetTemplateChild("PART_ItemsAText") as TextBlock;
                this._ItemsBText = this.GetTemplateChild("PART_ItemsBText") as TextBlock;
                this._AValue = this.GetTemplateChild("PART_AValue") as NumberControl;
                this._BValue = this.GetTemplateChild("PART_BValue") as NumberControl;
                this._ItemsB = this.GetTemplateChild("PART_ItemsB") as Panel;
                this._BValueTitle = this.GetTemplateChild("PART_BValueTitle") as FrameworkElement;

                // All parts are fetched before any binding is made because BinditemB reads both
                // _ItemsB and _BValueTitle. The helpers set no shared state, so the order of the
                // calls among them does not matter. If the template is applied again, the fields
                // are refetched and the new parts get fresh bindings.
                this.BindComparatorTypeItemsA();
                this.BindComparatorTypeItemsB();
                this.BindRelationshipTypeItems();
                this.BindAValue();
                this.BindBValue();
                this.BindItemABText();
                this.BinditemB();
            }

            base.OnApplyTemplate();
        }

        #endregion 重写方法


        #region 公共方法

        // 更新有效的Spin方向
        public void UpdateValidSpinDirection()
        {
            // Before the template is applied, both editors are null, so this call has no effect.
            // Otherwise it forwards to whichever of the two editors exists.
            if (this._AValue != null)
            {
                this._AValue.UpdateValidSpinDirection();
            }

            if (this._BValue != null)
            {
                this._BValue.UpdateValidSpinDirection();
            }
        }

        #endregion 公共方法


        #region 私有辅助方法

        // 绑定比较类型A项目
        private void BindComparatorTypeItemsA()
        {
            if (_comparatorTypeItemsA == null)
            {
                return;
            }

            // Items are shown by their Value and selected by their Key. The two-way binding
            // therefore writes the chosen Key into WordConditionInfo.ComparatorA, and it selects
            // the matching item when that property changes. If WordConditionInfo is null, a
            // selection has nowhere to be stored.
            this._comparatorTypeItemsA.ItemsSource = ComparatorItems.Fetch();
            this._comparatorTypeItemsA.DisplayMemberPath = "Value";
            this._comparatorTypeItemsA.SelectedValuePath = "Key";
            this._comparatorTypeItemsA.SetBinding(Selector.SelectedValueProperty,
                new Binding("WordConditionInfo.ComparatorA")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                });
        }


        // 绑定比较类型B项目
        private void BindComparatorTypeItemsB()
        {
            if (_comparatorTypeItemsB == null)
            {
                return;
            }

            // This calls Fetch a second time and applies the same Key/Value scheme as the A
            // selector, but binds to ComparatorB. The two selectors can therefore hold different
            // choices.
            this._comparatorTypeItemsB.ItemsSource = ComparatorItems.Fetch();
            this._comparatorTypeItemsB.DisplayMemberPath = "Value";
            this._comparatorTypeItemsB.SelectedValuePath = "Key";
            this._comparatorTypeItemsB.SetBinding(Selector.SelectedValueProperty,
                new Binding("WordConditionInfo.ComparatorB")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                });
        }


        // 绑定关系项目
        private void BindRelationshipTypeItems()
        {
            if (_relationshipTypeItems == null)
            {
                return;
            }

            // The selected Key goes two-way into RelationshipAB. This is the same property that
            // the B-side visibility bindings in BindBValue and BinditemB watch, so changing the
            // relationship here shows or hides those elements at once.
            this._relationshipTypeItems.ItemsSource = RelationshipItems.Fetch();
            this._relationshipTypeItems.DisplayMemberPath = "Value";
            this._relationshipTypeItems.SelectedValuePath = "Key";
            this._relationshipTypeItems.SetBinding(Selector.SelectedValueProperty,
                new Binding("WordConditionInfo.RelationshipAB")
                {
                    Source = this,
                    Mode = BindingMode.TwoWay,
                });
        }


        // 绑定A值
        private void BindAValue()
        {
            if (_AValue == null)
            {
                return;
            }

            // The binding is one-way, so the editor receives the AValue object but can never
            // replace WordConditionInfo.AValue through this binding.
            this._AValue.SetBinding(NumberControl.NumberInfoProperty,
                new Binding("WordConditionInfo.AValue")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            // The data type is read three steps below AValue. If Variable is null, the binding
            // yields no value and the editor keeps its own DataType default.
            this._AValue.SetBinding(NumberControl.DataTypeProperty,
                new Binding("WordConditionInfo.AValue.Variable.DataType")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            // The limits come from this control's own MinimunAValue and MaximunAValue. A caller
            // changes the editor's range by setting those properties, not by reaching into the
            // editor.
            this._AValue.SetBinding(NumberControl.MinimunConstantProperty,
                new Binding("MinimunAValue")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            this._AValue.SetBinding(NumberControl.MaximunConstantProperty,
                new Binding("MaximunAValue")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            // No Mode is given here, so the flow direction is whatever NumberControl registers as
            // the default for this property.
            this._AValue.SetBinding(NumberControl.IsSourceChangingProperty,
                new Binding("IsSourceChanging") { Source = this, });
        }


        // 绑定B值
        private void BindBValue()
        {
            if (_BValue == null)
            {
                return;
            }

            this._BValue.SetBinding(NumberControl.NumberInfoProperty,
                new Binding("WordConditionInfo.BValue")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            this._BValue.SetBinding(NumberControl.DataTypeProperty,
                new Binding("WordConditionInfo.BValue.Variable.DataType")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            // The B editor's visibility tracks RelationshipAB. The value is passed through
            // AntiEnumToVisibilityConverter with RelationshipType.None as the parameter, so every
            // relationship change re-evaluates whether it shows.
            this._BValue.SetBinding(VisibilityProperty,
                new Binding("WordConditionInfo.RelationshipAB")
                {
                    Source = this,
                    Converter = new AntiEnumToVisibilityConverter<RelationshipType>(),
                    ConverterParameter = RelationshipType.None,
                    Mode = BindingMode.OneWay,
                });

            this._BValue.SetBinding(NumberControl.MinimunConstantProperty,
                new Binding("MinimunBValue")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            this._BValue.SetBinding(NumberControl.MaximunConstantProperty,
                new Binding("MaximunBValue")
                {
                    Source = this,
                    Mode = BindingMode.OneWay,
                });

            this._BValue.SetBinding(NumberControl.IsSourceChangingProperty,
                new Binding("IsSourceChanging") { Source = this, });
        }


        // 绑定项目A、B文本
        private void BindItemABText()
        {
            if (this._ItemsAText != null)
            {
                // The MultiBinding re-runs the converter whenever any of its three inputs changes:
                // the value's Type, its variable's Abbreviation, or its Constant. The converter
                // then builds the text using "{0}" as its parameter. Each side gets its own
                // converter instance, and each side is skipped independently when its TextBlock is
                // missing.
                MultiBinding itemAValue = new MultiBinding
                {
                    Converter = new WordConditionBoxItemToStringConverter(),
                    Bindings =
                    {
                        new Binding("WordConditionInfo.AValue.Type")
                        {
                            Source = this,
                        },
                        new Binding("WordConditionInfo.AValue.Variable.Abbreviation")
                        {
                            Source = this,
                        },
                        new Binding("WordConditionInfo.AValue.Constant")
                        {
                            Source = this,
                        },
                    },
                    ConverterParameter = "{0}"
                };

                this._ItemsAText.SetBinding(TextBlock.TextProperty, itemAValue);
            }

            if (this._ItemsBText != null)
            {
                // This mirrors the A text but reads the three inputs from BValue. The B summary
                // therefore updates on its own when only BValue changes.
                MultiBinding itemBValue = new MultiBinding
                {
                    Converter = new WordConditionBoxItemToStringConverter(),
                    Bindings =
                    {
                        new Binding("WordConditionInfo.BValue.Type")
                        {
                            Source = this,
                        },
                        new Binding("WordConditionInfo.BValue.Variable.Abbreviation")
                        {
                            Source = this,
                        },
                        new Binding("WordConditionInfo.BValue.Constant")
                        {
                            Source = this,
                        },
                    },
                    ConverterParameter = "{0}"
                };

                this._ItemsBText.SetBinding(TextBlock.TextProperty, itemBValue);
            }
        }


        // 绑定项目B
        private void BinditemB()
        {
            if (this._ItemsB == null)
            {
                return;
            }

            // The panel uses the same RelationshipAB rule as the B editor, so the editor, panel
            // and title appear and disappear together.
            this._ItemsB.SetBinding(VisibilityProperty,
                new Binding("WordConditionInfo.RelationshipAB")
                {
                    Source = this,
                    Converter = new AntiEnumToVisibilityConverter<RelationshipType>(),
                    ConverterParameter = RelationshipType.None,
                    Mode = BindingMode.OneWay,
                });

            // The title is bound only after the panel check above. A template that has
            // PART_BValueTitle but no PART_ItemsB leaves the title without a visibility binding.
            if (this._BValueTitle != null)
            {
                this._BValueTitle.SetBinding(VisibilityProperty,
                    new Binding("WordConditionInfo.RelationshipAB")
                    {
                        Source = this,
                        Converter = new AntiEnumToVisibilityConverter<RelationshipType>(),
                        ConverterParameter = RelationshipType.None,
                        Mode = BindingMode.OneWay,
                    });
            }
        }


        #endregion 私有辅助方法

        #region ILocator 成员
        /// <summary>
        /// 在视图加载后定位字条件框中的A、B值控件。
        /// </summary>
        public Task Locate([NotNull]LocatingContext locatingContext, CancellationToken token, [NotNull]Action<Error> errorCallback)
        {
            // The dictionary is built inside a lambda, so _AValue and _BValue are read when
            // LocatingHelper invokes it, not when Locate is called. Either entry can still be null
            // if the template lacks that part.
            return LocatingHelper.LocateOnViewLoaded(locatingContext, token, errorCallback, this, () => new Dictionary<IdentityLocationFrame, FrameworkElement>
            {
                {  WordConditionLocationTable.NumberAValue, this._AValue },
                {  WordConditionLocationTable.NumberBValue, this._BValue }
            });
        }
        #endregion
    }
}
