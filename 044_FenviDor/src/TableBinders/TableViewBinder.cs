/*
 * Links a table shape on the design surface to its TableInfo model. The binder's CreateViewModel
 * override builds a TableViewModel from the view and the model. That constructor checks both
 * arguments, stores them and then installs WPF data bindings right away. The bindings make the
 * model the view's data context and map settings under the model's TableNormalInfo onto the
 * table's dependency properties. Appearance settings flow from model to view only, while row
 * heights, column widths and the equal-size flags flow both ways, so edits made on the view are
 * written back into the model.
 */
using System;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using TableViewModels;
using Table = FenviDor.GraphicsDesigner.Presentation.Shapes.Table;

namespace TableBinders
{
    /// <summary>
    /// Specialises the generic project binder for the TableInfo model and the Table shape, so the
    /// base class can call CreateViewModel with the two already paired.
    /// </summary>
    internal class TableProjectViewBinder : ProjectViewBinderBase<TableInfo, Table>
    {
        /// <summary>
        /// Returns the view model as a plain object. Only the view and the model are passed on, and
        /// binding happens inside the TableViewModel constructor, so nothing else needs to be
        /// called afterwards.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, Table view, TableInfo model, FsProject fsProject)
        {
            return new TableViewModel(view, model);
        }
    }

}

namespace TableViewModels
{
    /// <summary>
    /// Holds no state of its own beyond the view and model references. Its job is done once the
    /// constructor has wired the bindings, after which WPF keeps view and model in sync.
    /// </summary>
    internal class TableViewModel
    {
        /// <summary>
        /// Stored as object, so every use in BindView casts it back to Table.
        /// </summary>
        private readonly object _view;
        private readonly object _model;

        /// <summary>
        /// Both arguments are required. A null view or model throws ArgumentNullException before
        /// any field is set or any binding is made.
        /// </summary>
        public TableViewModel(Table view, TableInfo model)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // Both fields are assigned before BindView runs, because that method reads them to set
            // the data context and the bindings.
            _view = view;
            _model = model;
            // Binding happens in the constructor, so a view model that has been created
            // successfully always has its view already bound to the model.
            BindView();
        }



        /// <summary>
        /// Sets the model as the table's DataContext, so every binding path below resolves against
        /// the model. Each path is built from the registered property names, outer name plus "."
        /// plus inner name. For example, outer "A" and inner "B" give the path "A.B", which reads
        /// property B of the object in property A. OneWay bindings copy model changes into the
        /// view. The TwoWay bindings for row heights, column widths and same-width or same-height
        /// also push values set on the table back into the model's TableNormalInfo.
        /// </summary>
        private void BindView()
        {
            ((Table)_view).DataContext = _model;
            ((Table)_view).SetBinding(Table.BackgroundColorProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.BackgroundColorProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });
            ((Table)_view).SetBinding(Table.BorderDashProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.OutlineBorderDashStyleProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });
            ((Table)_view).SetBinding(Table.BorderWidthProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.OutlineBorderSizeProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });
            ((Table)_view).SetBinding(Table.BorderColorProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.OutlineBorderColorProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });
            ((Table)_view).SetBinding(Table.SplitLineDashProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SplitlineDashStyleProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });

            ((Table)_view).SetBinding(Table.SplitLineWidthProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SplitlineSizeProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });
            ((Table)_view).SetBinding(Table.SplitLineColorProperty,
                         new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SplitlineColorProperty.Name)
                         {
                             Mode = System.Windows.Data.BindingMode.OneWay
                         });
            ((Table)_view).SetBinding(Table.BackgroundColorProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.BackgroundColorProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });
            ((Table)_view).SetBinding(Table.IsHorizontalSplitLineHiddenProperty,
                         new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.HorizontalSplitLineProperty.Name)
                         {
                             Mode = System.Windows.Data.BindingMode.OneWay
                         });
            ((Table)_view).SetBinding(Table.IsVerticalSplitLineHiddenProperty,
                         new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.VerticalSplitLineProperty.Name)
                         {
                             Mode = System.Windows.Data.BindingMode.OneWay
                         });
            ((Table)_view).SetBinding(Table.RowHeightsProperty,
                new System.Windows.Data.Binding(
                    TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CustomRowHeightsProperty.Name)
                {
                    Mode = System.Windows.Data.BindingMode.TwoWay
                });
            ((Table)_view).SetBinding(Table.ColumnWidthsProperty,
                new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CustomColumnWidthsProperty.Name)
                {
                    Mode = System.Windows.Data.BindingMode.TwoWay
                });
            ((Table)_view).SetBinding(Table.IsSameColumnWidthProperty,
                new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.EquleWidthProperty.Name)
                {
                    Mode = System.Windows.Data.BindingMode.TwoWay
                });
            ((Table)_view).SetBinding(Table.IsSameRowHeightProperty,
                         new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.EquleHeightProperty.Name)
                         {
                             Mode = System.Windows.Data.BindingMode.TwoWay
                         });
            ((Table)_view).SetBinding(Table.CanSelectedProperty,
                         new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.CanSelectedProperty.Name)
                         {
                             Mode = System.Windows.Data.BindingMode.OneWay
                         });
            ((Table)_view).SetBinding(Table.SelectedTypeProperty,
                         new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.TableSelectedTypeProperty.Name)
                         {
                             Mode = System.Windows.Data.BindingMode.OneWay
                         });
            ((Table)_view).SetBinding(Table.SelectedColorProperty,
                        new System.Windows.Data.Binding(TableInfo.TableNormalInfoProperty.Name + "." + TableNormalInfo.SelectedColorProperty.Name)
                        {
                            Mode = System.Windows.Data.BindingMode.OneWay
                        });

        }
    }
}
