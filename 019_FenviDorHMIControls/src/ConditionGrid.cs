/*
 * Edits a graphic's list of visibility conditions in a data grid with add, edit and delete
 * buttons. Once the template is applied, the grid's items and selection are bound two-way to
 * GraphicsVisibilityConditionCollection and SelectedGraphicsVisibilityConditionInfo. Three routed
 * commands are bound on this control to the buttons and to grid double-clicks. Add and edit open a
 * modal settings dialog; a new item is appended before the dialog opens and removed again when it
 * is cancelled. Locate selects an item by index, opens the same dialog without blocking, and hands
 * the remaining locating context to the dialog's view model.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Windows.Behaviors;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using ICSharpCode.Core;
using FenviDor.Services.Fs;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = Torvoto.Presentation.Services.MessageService;
using FenviDor.View;

namespace FenviDor.HMI.Controls
{
    [TemplatePart(Name = "Part_ConditionGrid", Type = typeof(DataGrid))]
    [TemplatePart(Name = "Part_AddButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_EditButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_DeleteButton", Type = typeof(Button))]
    [TemplatePart(Name = "Part_ConditionGridLogicColumn", Type = typeof(DataGridTemplateColumn))]
    public class ConditionGrid : Control, ILocator
    {
        private DataGrid dgConditionGrid;
        private Button btnAdd;
        private Button btnEdit;
        private Button btnDelete;
        private DataGridTemplateColumn dgColumnLogic;
        /// <summary>
        /// Used by the logic column binding to show that column only once the collection holds at
        /// least as many items as the converter parameter.
        /// </summary>
        private readonly CollectinCountToVisibilityConverter converterCollectinCountToVisibility = new CollectinCountToVisibilityConverter();
       
        static ConditionGrid()
        {
            GraphicsVisibilityConditionCollectionProperty =
              DependencyProperty.Register("GraphicsVisibilityConditionCollection",
                  typeof(GraphicsVisibilityConditionCollection),
                  typeof(ConditionGrid), new UIPropertyMetadata(null));           

                SelectedGraphicsVisibilityConditionInfoProperty =
                DependencyProperty.Register("SelectedGraphicsVisibilityConditionInfo",
                    typeof(GraphicsVisibilityConditionInfo), typeof(ConditionGrid),new PropertyMetadata((d,e)=>CommandManager.InvalidateRequerySuggested()));
          
        
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ConditionGrid),
                new FrameworkPropertyMetadata(typeof(ConditionGrid)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Template parts are looked up only at run time; at design time the control stays
            // unwired.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                dgConditionGrid = GetTemplateChild("Part_ConditionGrid") as DataGrid;
                btnAdd = GetTemplateChild("Part_AddButton") as Button;
                btnEdit = GetTemplateChild("Part_EditButton") as Button;
                btnDelete = GetTemplateChild("Part_DeleteButton") as Button;
                dgColumnLogic = GetTemplateChild("Part_ConditionGridLogicColumn") as DataGridTemplateColumn;
                DataBind();
                CommandBind();
                if (dgColumnLogic != null)
                {
                    // With parameter 2, a list of one condition gives Collapsed and a list of two
                    // or more gives Visible.
                    BindingOperations.SetBinding(dgColumnLogic, DataGridColumn.VisibilityProperty, new Binding("GraphicsVisibilityConditionCollection.Count")
                    {
                        Source = this,
                        Converter = converterCollectinCountToVisibility,
                        ConverterParameter = 2
                    });
                }
            }
        }

       

        #region 绑定数据源

        public void DataBind()
        {
            // Without the grid part, nothing is bound.
            if (this.dgConditionGrid == null)
                return;
            this.BindingDataSourceAndUiElement(this, "GraphicsVisibilityConditionCollection", this.dgConditionGrid,
                ItemsControl.ItemsSourceProperty, BindingMode.TwoWay);

            this.BindingDataSourceAndUiElement(this, "SelectedGraphicsVisibilityConditionInfo", this.dgConditionGrid,
                Selector.SelectedItemProperty, BindingMode.TwoWay);

            // This is a plain assignment of the current collection, not a binding, so a later
            // replacement of the collection is not followed by the DataContext.
            dgConditionGrid.DataContext = GraphicsVisibilityConditionCollection;
        }

        #endregion

        #region Command

        private static string RemoveItemAlarmMessage
        {
            // The text is parsed from the resource entry on each access.
            get { return StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.LocusCommonPropertyInfo.RemoveItemMessage}"); }
        }
        private static string RemoveItemMessageBoxTitle
        {
            get
            {
                return
                    StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.LocusCommonPropertyInfo.RemoveItemCaptionMessage}");
            }
        }

        private void CommandBind()
        {
            //新建关系
            if (this.btnAdd != null)
            {
                // The bindings live in this control's CommandBindings, so the routed command
                // raised by a button inside the template reaches them by bubbling up. Add has no
                // CanExecute handler, unlike edit and delete, which need a selection.
                CommandBinding cmdbindAdd = new CommandBinding(this.AddConditionCommand,
                    (sender, e) => PopupConditionSettingDialog(true));
                btnAdd.Command = AddConditionCommand;
                this.CommandBindings.Add(cmdbindAdd);
            }
            //编辑关系
            if (this.btnEdit != null)
            {
                btnEdit.Command = EditConditionCommand;
                var cmdbindEdit = new CommandBinding(this.EditConditionCommand,
                    (sender, e) => PopupConditionSettingDialog(false), CanExecuteEditAndDeleteButton);
                this.CommandBindings.Add(cmdbindEdit);
            }
            //删除关系
            if (this.btnDelete != null)
            {
                btnDelete.Command = DeleteConditionCommand;
                var cmdbindDelete = new CommandBinding(this.DeleteConditionCommand,
                    (sender, e) =>
                    {
                        // The default answer is No, and nothing changes unless the user answers
                        // Yes.
                        if (MessageService.Show(RemoveItemAlarmMessage,
                            RemoveItemMessageBoxTitle,
                            MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                        {
                            // After removal, the item now first has its LogicType cleared, because
                            // a lone or first condition never gets AND in Show. The last remaining
                            // item is then selected, or null if the list is empty.
                            GraphicsVisibilityConditionCollection.Remove(SelectedGraphicsVisibilityConditionInfo);
                            SelectedGraphicsVisibilityConditionInfo = null;
                            var firstitem = GraphicsVisibilityConditionCollection.FirstOrDefault();
                            if (firstitem != null)
                                firstitem.LogicType = null;
                            SelectedGraphicsVisibilityConditionInfo = GraphicsVisibilityConditionCollection.LastOrDefault();
                        }
                    },
                    CanExecuteEditAndDeleteButton);
                this.CommandBindings.Add(cmdbindDelete);
            }

            if (this.dgConditionGrid != null)
            {
                // A double-click on the grid runs the same edit command, so it also needs a
                // selection.
                SelectorCommandBehavior.SetMouseDoubleClickCommand(this.dgConditionGrid, EditConditionCommand);
            }
        }

        private void PopupConditionSettingDialog(bool isNew)
        {
            //side effect 设置临时标记，在关闭对话框后要重置该标记
            PropertyService.Set("TempAddressTypeWords", "a");

            GraphicsVisibilityConditionInfo info;
            // The new item is appended before the dialog opens. Show removes it again by position,
            // so it must still be the last item when the dialog closes.
            if (isNew)
            {
                info = GraphicsVisibilityConditionInfo.CreateAsChild();
                GraphicsVisibilityConditionCollection.Add(info);
            }
            else
                info = SelectedGraphicsVisibilityConditionInfo;

            // The view model receives the same info instance that sits in the list.
            var model = new GraphicsConditionSettingViewModel(info);
            // The Caliburn.Micro view is created and bound to the model before the window manager
            // shows it.
            ViewModelBinder.Bind(model, model.GetView(null) as GraphicsConditionSettingView, null);
            this.Show(isNew, model, info);

            //重置标记为初始
            PropertyService.Set("TempAddressTypeWords", "c");
        }


        private void Show(bool isNew, GraphicsConditionSettingViewModel model, GraphicsVisibilityConditionInfo info)
        {
            // The window manager is resolved from the IoC container, and ShowDialog returns the
            // dialog result as true, false or null.
            var result = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(model);
            if (isNew && result.HasValue && result.Value == true)
            {
                // Worked example: the first condition added makes Count 1 and keeps LogicType
                // unset, while the second makes Count 2 and gets AND.
                if (GraphicsVisibilityConditionCollection.Count > 1)
                    info.LogicType = LogicType.AND;
                SelectedGraphicsVisibilityConditionInfo = info;
            }
            else if (isNew && result.HasValue)
            {
                // A new item is dropped only when the dialog returns false. Edits to existing
                // items are not undone here.
                GraphicsVisibilityConditionCollection.RemoveAt(GraphicsVisibilityConditionCollection.Count - 1);
            }
        }
       

        /// <summary>
        /// 定位UI元素
        /// </summary>
        /// <returns>返回已定位的UI元素</returns>
        public System.Threading.Tasks.Task Locate(LocatingContext locatingContext, System.Threading.CancellationToken token,
           Action<Error> errorCallback)
        {
            if (locatingContext == null) throw new ArgumentNullException("locatingContext");
            if (errorCallback == null) throw new ArgumentNullException("errorCallback");

            // Dequeue consumes the next locating frame. Only an index frame with a non-negative
            // index changes the selection.
            var indexParam = locatingContext.Dequeue() as IndexLocationFrame;
            if (indexParam != null && indexParam.Index >= 0 && GraphicsVisibilityConditionCollection != null)
            {
                SelectedGraphicsVisibilityConditionInfo = GraphicsVisibilityConditionCollection[indexParam.Index];
            }
            try
            {

                // Without an index frame, the dialog opens on the current selection, which may be
                // null.
                var info = SelectedGraphicsVisibilityConditionInfo;
                var model = new GraphicsConditionSettingViewModel(info);
                // ShowDialog blocks, so the dialog is queued on the message loop instead of shown
                // here. The model's locate task is returned at once and takes over the rest of the
                // context.
                MessageLoop.InvokeAsyncAndForget(() => Show(false, model, info));
                return model.Locate(locatingContext, token, errorCallback);
            }
            catch (Exception e)
            {
                // Failures while building the model are returned through e.FromResult() as the
                // task instead of being thrown to the caller.
                return e.FromResult();
            }
        }
        #endregion
        #region Command和对应的CommandBinding

        private RoutedCommand _addConditionCommand;
        private RoutedCommand _editConditionCommand;
        private RoutedCommand _deleteConditionCommand;
        public RoutedCommand AddConditionCommand
        {
            get
            {
                // Each command is created on first access and then reused, so the button, its
                // binding and the double-click behavior share one instance.
                if (_addConditionCommand == null)
                    _addConditionCommand = new RoutedCommand();
                return _addConditionCommand;
            }
        }
        public RoutedCommand EditConditionCommand
        {
            get
            {
                if (_editConditionCommand == null)
                    _editConditionCommand = new RoutedCommand();

                return _editConditionCommand;
            }

        }
        public RoutedCommand DeleteConditionCommand
        {
            get
            {
                if (_deleteConditionCommand == null)
                    _deleteConditionCommand = new RoutedCommand();
                return _deleteConditionCommand;
            }
        }

        private void CanExecuteEditAndDeleteButton(object sender, CanExecuteRoutedEventArgs e)
        {
            // Edit and delete are enabled only while a condition is selected.
            if (this.SelectedGraphicsVisibilityConditionInfo == null)
            {
                e.CanExecute = false;
                return;
            }
            e.CanExecute = true;
        }
        #endregion
        #region GraphicsVisibilityConditionCollection DependencyProperty

        /// <summary>
        /// Registered in the static constructor, with a null default.
        /// </summary>
        public static readonly DependencyProperty GraphicsVisibilityConditionCollectionProperty;

        public GraphicsVisibilityConditionCollection GraphicsVisibilityConditionCollection
        {
            get
            {
                return (GraphicsVisibilityConditionCollection) base.GetValue
                    (GraphicsVisibilityConditionCollectionProperty);
            }
            set
            {
                base.SetValue(GraphicsVisibilityConditionCollectionProperty, value);
            }

        }

        #endregion

        #region SelectedGraphicsVisibilityConditionInfo DependencyProperty

        /// <summary>
        /// Registered in the static constructor with a change callback that refreshes the command
        /// states.
        /// </summary>
        public static readonly DependencyProperty SelectedGraphicsVisibilityConditionInfoProperty;

        public GraphicsVisibilityConditionInfo SelectedGraphicsVisibilityConditionInfo
        {
            get
            {
                return (GraphicsVisibilityConditionInfo) base.GetValue(
                    SelectedGraphicsVisibilityConditionInfoProperty);
            }
            set { base.SetValue(SelectedGraphicsVisibilityConditionInfoProperty, value); }
        }

        #endregion

        /// <summary>
        /// Compares the bound count with the parameter, both read through ToString and
        /// int.TryParse. A failed parse sets the number to 0, so the initial -1 is never kept, and
        /// a non-numeric parameter makes the column always visible.
        /// </summary>
        private class CollectinCountToVisibilityConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                var minCount = -1;
                int.TryParse(parameter.ToString(), out minCount);
                var v = 0;
                int.TryParse(value.ToString(), out v);
                return (v >= minCount) ? Visibility.Visible : Visibility.Collapsed;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
