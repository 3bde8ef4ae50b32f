/*
 * Connects a Table view to a TableInfo model by binding the view's display properties to members
 * of the model's TableNormalInfo object. The constructor validates both arguments, stores them,
 * creates every binding, then assigns the model as data context, which the binding paths resolve
 * against. Colors, borders, split lines, selection settings and selectability flow one way from
 * model to view. Row heights, column widths and the two equal-size flags are bound two way.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Windows;
using System.Windows.Data;

namespace TableBinders
{
    /// <summary>
    /// 表格典型绑定逻辑集合.
    /// </summary>
    internal class TableBinder
    {
        private readonly Table View;
        private readonly TableInfo ViewModel;

        /// <summary>
        /// 将表格图元绑定到表格数据源.
        /// </summary>
        public TableBinder(Table view, TableInfo model)
        {
            // Neither argument is stored unless both are non-null.
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // View must be assigned before StyleRefreshBind runs, because that method calls
            // SetBinding on it.
            this.View = view;
            this.ViewModel = model;
            this.StyleRefreshBind();

            // The bindings created above carry only a path and no source, so they take their
            // values from this data context once it points at the model.
            view.DataContext = model;
        }

        #region 绑定逻辑处理.
        /// <summary>
        /// 主图元Style更新
        /// </summary>
        private void StyleRefreshBind()
        {
            // Each path joins two property names with a dot. For example, if the names are
            // TableNormalInfo and BackgroundColor, the path is TableNormalInfo.BackgroundColor,
            // which reads a member nested inside the model.
            this.View.SetBinding(Table.BackgroundColorProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.BackgroundColorProperty.Name) { Mode = BindingMode.OneWay });
            this.View.SetBinding(Table.BorderWidthProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.OutlineBorderSizeProperty.Name) { Mode = BindingMode.OneWay });
            this.View.SetBinding(Table.BorderDashProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.OutlineBorderDashStyleProperty.Name) { Mode = BindingMode.OneWay });
            //选中区域style
            this.View.SetBinding(Table.SelectedTypeProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.TableSelectedTypeProperty.Name) { Mode = BindingMode.OneWay });
            //分割线线型
            this.View.SetBinding(Table.SplitLineDashProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SplitlineDashStyleProperty.Name) { Mode = BindingMode.OneWay });
            this.View.SetBinding(Table.SplitLineWidthProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SplitlineSizeProperty.Name) { Mode = BindingMode.OneWay });
            //外轮廓颜色
            this.View.SetBinding(Table.BorderColorProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.OutlineBorderColorProperty.Name) { Mode = BindingMode.OneWay });
            //默认选中颜色
            this.View.SetBinding(Table.SelectedColorProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SelectedColorProperty.Name) { Mode = BindingMode.OneWay });
            //分割线颜色
            this.View.SetBinding(Table.SplitLineColorProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SplitlineColorProperty.Name) { Mode = BindingMode.OneWay });

            // The view's IsVerticalSplitLineHidden and IsHorizontalSplitLineHidden take the
            // model's VerticalSplitLine and HorizontalSplitLine values as they are, with no
            // converter between them.
            this.View.SetBinding(Table.IsVerticalSplitLineHiddenProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.VerticalSplitLineProperty.Name) { Mode = BindingMode.OneWay });
            this.View.SetBinding(Table.IsHorizontalSplitLineHiddenProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.HorizontalSplitLineProperty.Name) { Mode = BindingMode.OneWay });

            //行高
            this.View.SetBinding(Table.RowHeightsProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CustomRowHeightsProperty.Name) { Mode = BindingMode.TwoWay });
            // These are TwoWay, so when the view changes its row heights or its equal-height flag,
            // the new value is written back into TableNormalInfo.
            this.View.SetBinding(Table.IsSameRowHeightProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.EquleHeightProperty.Name) { Mode = BindingMode.TwoWay });
            //列宽
            this.View.SetBinding(Table.ColumnWidthsProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CustomColumnWidthsProperty.Name) { Mode = BindingMode.TwoWay });
            // Column widths and the EquleWidth flag likewise write changes made on the view back
            // into the model.
            this.View.SetBinding(Table.IsSameColumnWidthProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.EquleWidthProperty.Name) { Mode = BindingMode.TwoWay });

            //是否可选中
            this.View.SetBinding(Table.CanSelectedProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CanSelectedProperty.Name) { Mode = BindingMode.OneWay });
        }
        #endregion
    }
}
