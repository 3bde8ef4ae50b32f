/*
 * Ties a Table shape's display properties to the settings held in a TableInfo model through WPF
 * data bindings. The constructor checks both objects, stores them and binds once. The binding step
 * makes the model the view's DataContext and points each Table property at a member of the model's
 * nested normal-info object. Most bindings run one way, model to view. Row heights, column widths
 * and the equal-size flags run both ways, so edits made on the view reach the model.
 */
using System;
using System.Windows.Data;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace TableBinding
{
    /// <summary>
    /// Holds the view and model for its whole life and never rebinds or unbinds.
    /// </summary>
    internal class TableViewBinder
    {
        private readonly Table view;
        private readonly TableInfo model;

        /// <summary>
        /// Throws ArgumentNullException naming the null argument, view first. Fields are set and
        /// bindings made only when both are non-null.
        /// </summary>
        public TableViewBinder(Table view, TableInfo model)
        {
            if (view != null)
            {
                if (model != null)
                {
                    this.view = view;
                    this.model = model;
                    BindView();
                }
                else
                    throw new ArgumentNullException("model");
            }
            else
                throw new ArgumentNullException("view");
        }

        void BindView()
        {
            // None of the bindings below gives a Source, so each resolves its path against this
            // DataContext.
            view.DataContext = model;
            // Paths are built from the descriptors' Name values, not literals, so the text has the
            // form nested-info-name dot member-name: the model's nested info object first, then
            // its member.
            view.SetBinding(Table.BackgroundColorProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.BackgroundColorProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.BorderDashProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.OutlineBorderDashStyleProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.BorderWidthProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.OutlineBorderSizeProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.BorderColorProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.OutlineBorderColorProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.SplitLineDashProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.SplitlineDashStyleProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.SplitLineWidthProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.SplitlineSizeProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.SplitLineColorProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.SplitlineColorProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.BackgroundColorProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.BackgroundColorProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.IsHorizontalSplitLineHiddenProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.HorizontalSplitLineProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.IsVerticalSplitLineHiddenProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.VerticalSplitLineProperty.Name}") { Mode = BindingMode.OneWay });
            // TwoWay means a row height changed on the view is written back into the model's
            // custom row heights.
            view.SetBinding(Table.RowHeightsProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.CustomRowHeightsProperty.Name}") { Mode = BindingMode.TwoWay });
            view.SetBinding(Table.ColumnWidthsProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.CustomColumnWidthsProperty.Name}") { Mode = BindingMode.TwoWay });
            view.SetBinding(Table.IsSameColumnWidthProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.EquleWidthProperty.Name}") { Mode = BindingMode.TwoWay });
            view.SetBinding(Table.IsSameRowHeightProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.EquleHeightProperty.Name}") { Mode = BindingMode.TwoWay });
            // Selection settings flow only from model to view, so selecting on the view does not
            // change them.
            view.SetBinding(Table.CanSelectedProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.CanSelectedProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.SelectedTypeProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.TableSelectedTypeProperty.Name}") { Mode = BindingMode.OneWay });
            view.SetBinding(Table.SelectedColorProperty, new Binding($"{TableInfo.TableNormalInfoProperty.Name}.{TableNormalInfo.SelectedColorProperty.Name}") { Mode = BindingMode.OneWay });
        }
    }
}
