/*
 * Ties a Table view in the designer to its TableInfo model through WPF data bindings. The
 * constructor checks both arguments, stores them and calls InitializeBinding, which makes the
 * model the view's data context and binds Table display properties to properties of the model's
 * nested TableNormalInfo object. Appearance and selection settings flow one way from model to
 * view, while row heights, column widths and the equal-size flags flow both ways.
 */
using FenviDor.Components.Graphicses;
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace TableViewModels
{
    class TableViewModel
    {
        private readonly TableInfo _model;
        private readonly Table _view;
        /// <summary>
        /// 表格工程视图模型构造函数
        /// </summary>
        /// <param name="view">绑定在设计器上的视图</param>
        /// <param name="model">绑定数据模型Model</param>
        public TableViewModel(Table view, TableInfo model)
        {
            if (view == null)
                throw new ArgumentNullException("view");
            if (model == null)
                throw new ArgumentNullException("model");

            _view = view;
            _model = model;
            // Bindings are created only after both fields are set, since InitializeBinding reads
            // them.
            InitializeBinding();
        }

        /// <summary>
        /// Each binding path is built from the registered names of the dependency properties rather
        /// than literal strings, so it follows any change to those registrations; every path has
        /// two steps, first the model's TableNormalInfo property, then the named property on that
        /// object.
        /// </summary>
        private void InitializeBinding()
        {
            // Relative binding paths resolve against the data context, so setting it to the model
            // makes every path below start at TableInfo; if the TableNormalInfo step is null, WPF
            // gives the target its fallback or default value.
            _view.DataContext = _model;
            // OneWay: later changes to the model's background color update the view, but nothing
            // the view sets on this property goes back to the model.
            _view.SetBinding(
                    Table.BackgroundColorProperty,
                    new Binding(
                        TableInfo.TableNormalInfoProperty.Name + "." +
                        TableNormalInfo.BackgroundColorProperty.Name)
                    { Mode = BindingMode.OneWay }
                    );

            _view.SetBinding(
               Table.BorderDashProperty, 
               new Binding(
                   TableInfo.TableNormalInfoProperty.Name + "." + 
                   TableNormalInfo.OutlineBorderDashStyleProperty.Name)
                   { Mode = BindingMode.OneWay });

            _view.SetBinding(
               Table.BorderWidthProperty,
               new Binding(
                   TableInfo.TableNormalInfoProperty.Name + "." +
                   TableNormalInfo.OutlineBorderSizeProperty.Name)
                   { Mode = BindingMode.OneWay });

            _view.SetBinding(
                Table.BorderColorProperty, 
                new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.OutlineBorderColorProperty.Name) 
                { Mode = BindingMode.OneWay });

            _view.SetBinding(
                Table.SplitLineDashProperty, 
                new Binding(TableInfo.TableNormalInfoProperty.Name + "." + 
                TableNormalInfo.SplitlineDashStyleProperty.Name)
                { Mode = BindingMode.OneWay }
                );

            _view.SetBinding(
               Table.SplitLineWidthProperty,
               new Binding(
                   TableInfo.TableNormalInfoProperty.Name + "." +
                   TableNormalInfo.SplitlineSizeProperty.Name)
                   { Mode = BindingMode.OneWay });

            _view.SetBinding(
                Table.SplitLineColorProperty,
                new Binding(
                    TableInfo.TableNormalInfoProperty.Name + "." +
                    TableNormalInfo.SplitlineColorProperty.Name)
                    { Mode = BindingMode.OneWay }
                    );

            _view.SetBinding(
                Table.BackgroundColorProperty,
                new Binding(
                    TableInfo.TableNormalInfoProperty.Name + "." +
                    TableNormalInfo.BackgroundColorProperty.Name)
                    { Mode = BindingMode.OneWay }
                    );

            _view.SetBinding(Table.IsHorizontalSplitLineHiddenProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.HorizontalSplitLineProperty.Name) { Mode = BindingMode.OneWay });

            _view.SetBinding(
                Table.IsVerticalSplitLineHiddenProperty,
                new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.VerticalSplitLineProperty.Name) { Mode = BindingMode.OneWay });

            // TwoWay: row heights changed through the view's property are written back to the
            // model's custom row heights, and model changes still reach the view.
            _view.SetBinding(
                Table.RowHeightsProperty, 
                new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CustomRowHeightsProperty.Name) 
                { Mode = BindingMode.TwoWay });

            _view.SetBinding(
                Table.ColumnWidthsProperty, 
                new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CustomColumnWidthsProperty.Name) 
                { Mode = BindingMode.TwoWay });

            // Both equal-size flags are two-way, so toggling them on the view updates the model as
            // well.
            _view.SetBinding(Table.IsSameColumnWidthProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.EquleWidthProperty.Name) { Mode = BindingMode.TwoWay });

            _view.SetBinding(Table.IsSameRowHeightProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.EquleHeightProperty.Name) { Mode = BindingMode.TwoWay });

            // Selection behavior, type and color are display-only inputs from the model; the view
            // cannot change them through these bindings.
            _view.SetBinding(  
                Table.CanSelectedProperty,  
                new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CanSelectedProperty.Name)  
                {
                    Mode = BindingMode.OneWay
                }
                );

            _view.SetBinding(Table.SelectedTypeProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.TableSelectedTypeProperty.Name) { Mode = BindingMode.OneWay });

            _view.SetBinding(Table.SelectedColorProperty, new Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SelectedColorProperty.Name) { Mode = BindingMode.OneWay });
        }
    }
}
