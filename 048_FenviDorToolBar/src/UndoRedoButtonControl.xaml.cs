/*
 * The shared control behind the undo and redo buttons. The inner button's DataContext is this
 * control, so bindings read ButtonText, ImagePath and UndoRedoCollection, and changes are raised
 * through INotifyPropertyChanged. In the dropdown, hovering an entry highlights it and every entry
 * above it and shows DropListInfo with the step count. Clicking an entry calls ExcuteUndoRedo with
 * index plus one and hides the panel. Subclasses supply the history and the action by overriding
 * the two virtual hooks.
 */
namespace FenviDor.ToolBar
{
    using System;
    using System.ComponentModel;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using ICSharpCode.Core;
    using ICSharpCode.Core.Presentation;
    using FenviDor.UndoRedo;

    /// <summary>
    /// UndoRedoButtonControl.xaml 的交互逻辑
    /// </summary>
    public partial class UndoRedoButtonControl : UserControl, INotifyPropertyChanged
    {
        private string buttonText;
        public UndoRedoButtonControl()
        {
            // Must run first so UndoRedoButton exists before the DataContext is set.
            InitializeComponent();

            this.UndoRedoButton.DataContext = this;
            // A virtual call from the constructor: the subclass override runs before the subclass
            // constructor body.
            this.UndoRedoCollection = GetUndoRedoCollection();
        }

        public string ButtonText
        {
            get
            {
                return this.buttonText;
            }
            set
            {
                // Raises a change only when the text really differs. ImagePath and
                // UndoRedoCollection raise on every set.
                if (value == this.buttonText)
                {
                    return;
                }

                this.buttonText = value;
                this.OnPropertyChanged("ButtonText");
            }
        }

        private string imagePath;
        /// <summary>
        /// The button's picture, relative to this view's folder; the image follows it.
        /// </summary>
        public string ImagePath
        {
            get
            {
                return this.imagePath;
            }
            set
            {
                this.imagePath = value;
                this.OnPropertyChanged("ImagePath");
            }
        }

        private object undoRedoCollection;
        public object UndoRedoCollection
        {
            get
            {
                return this.undoRedoCollection;
            }
            set
            {
                this.undoRedoCollection = value;
                OnPropertyChanged("UndoRedoCollection");
            }
        }

        /// <summary>
        /// Used as a composite format string whose {0} receives the step count. It is a plain
        /// property and raises no notification.
        /// </summary>
        public string DropListInfo { get; set; }

        private void TextBlock_MouseEnter(object sender, MouseEventArgs e)
        {
            var dr = (TextBlock)sender;
            // Tag holds the entry's index. With Tag 2, entries 0 to 2 turn light yellow, the rest
            // light blue, and the info text shows 3.
            int currentIndex = Convert.ToInt32(dr.Tag);
            var dropList = (ListBox)this.UndoRedoButton.DropDownMenu.Template.FindName("DropList", this.UndoRedoButton.DropDownMenu);
            for (int i = 0; i < dropList.Items.Count; i++)
            {
                try
                {
                    // Entries without a generated container return null. The empty catch then
                    // skips them.
                    var temp = (ListBoxItem)dropList.ItemContainerGenerator.ContainerFromIndex(i);
                    if (i <= currentIndex)
                    {
                        temp.Background = new SolidColorBrush(Colors.LightYellow);
                    }
                    else
                    {
                        temp.Background = new SolidColorBrush(Colors.LightBlue);
                    }
                }
                catch { }
            }
            ((TextBlock)this.UndoRedoButton.DropDownMenu.Template.FindName("DropInfo", this.UndoRedoButton.DropDownMenu)).Text = string.Format(
                this.DropListInfo,
                Convert.ToInt32(dr.Tag) + 1);
        }

        private void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Tag 0, the first entry, gives one step.
            int count = Convert.ToInt32(((TextBlock)sender).Tag) + 1;
            // After the action, the panel named DropPanle is collapsed. UndoRedoButton_MouseEnter
            // shows it again.
            this.ExcuteUndoRedo(count);
            ((StackPanel)this.UndoRedoButton.DropDownMenu.Template.FindName("DropPanle", this.UndoRedoButton.DropDownMenu)).Visibility = Visibility.Collapsed;
        }

        private void UndoRedoButton_MouseEnter(object sender, MouseEventArgs e)
        {
            try
            {
                // A missing template part or a failed cast is swallowed by the empty catch.
                var dropPanle = (StackPanel)this.UndoRedoButton.DropDownMenu.Template.FindName("DropPanle", this.UndoRedoButton.DropDownMenu);
                if (dropPanle != null)
                {
                    dropPanle.Visibility = Visibility.Visible;
                }
            }
            catch { }
        }

        private void ContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            var dropList = (ListBox)this.UndoRedoButton.DropDownMenu.Template.FindName("DropList", this.UndoRedoButton.DropDownMenu);

            // An empty history leaves nothing highlighted.
            if (dropList.Items.Count == 0)
            {
                return;
            }
            // Finds the first entry's TextBlock and runs the hover logic on it, so opening the
            // menu highlights one step.
            TextBlock firstDr = GetElem((ListBoxItem)dropList.ItemContainerGenerator.ContainerFromIndex(0));
            this.TextBlock_MouseEnter(firstDr, null);
        }

        /// <summary>
        /// Searches depth first, but each child overwrites the result. It returns what the last
        /// child gives, so for children [TextBlock, Border without one] it returns null. The match
        /// is on the exact TextBlock type.
        /// </summary>
        private static TextBlock GetElem(object sour)
        {
            TextBlock obj = null;
            for (var i = 0; i < VisualTreeHelper.GetChildrenCount((DependencyObject)sour); i++)
            {
                var child = VisualTreeHelper.GetChild((DependencyObject)sour, i);
                if (child.GetType() == typeof(TextBlock))
                {
                    obj = (TextBlock)child;
                }
                else
                {
                    obj = GetElem(child);
                }
            }

            return obj;
        }

        /// <summary>
        /// Returns null by default. Subclasses return their history.
        /// </summary>
        protected virtual object GetUndoRedoCollection()
        {
            return null;
        }

        /// <summary>
        /// Does nothing by default. Subclasses run the steps.
        /// </summary>
        protected virtual void ExcuteUndoRedo(int times)
        {

        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Only raises the event when a handler is attached.
        /// </summary>
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion
    }
}
