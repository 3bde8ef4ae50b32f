/*
 * Presents the model's Timers collection as a screen whose view holds a data grid. Adding and
 * editing open a modal details dialog through the IoC window manager. Clearing and removing act
 * only after the user confirms. CreateView stores the view so the SelectedTimer setter can scroll
 * its grid. While the view is open, changes to the collection refresh CanClearTimerList.
 */
#region Using Directives


using System.Windows.Input;
using Caliburn.Micro;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Torvoto.Presentation.Services;
using FenviDor.View;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using ICSharpCode.Core;
using System.Windows;

#endregion

namespace FenviDor.Components.Parts.TimerPart
{
    public class TimerListViewModel : ScreenBase<TimerListInfo>
    {
        private ICommand rowDoubleClickCommand;
        /// <summary>
        /// Set only in CreateView; the SelectedTimer setter reads its grid, so a non-null selection
        /// before the view exists would dereference null.
        /// </summary>
        private TimerListView VM;
        private TimerItemInfo selectedTimer;

        public TimerListViewModel(TimerListInfo timerList)
        {
            Model = timerList;
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListView.Name}");
        }

        public ICommand RowDoubleClickCommand
        {
            // Created lazily on first read and then reused, so bindings always get the same
            // command instance; CanEditTimer keeps it from editing a null item.
            get { return rowDoubleClickCommand ?? (rowDoubleClickCommand = new DelegateCommand<TimerItemInfo>(EditTimer, CanEditTimer)); }
        }

        protected override object CreateView()
        {
            VM = new TimerListView();
            return VM;
        }

        public TimerItemInfo SelectedTimer
        {
            get { return selectedTimer; }
            set
            {
                selectedTimer = value;
                NotifyOfPropertyChange(() => SelectedTimer);
                if (selectedTimer != null)
                {
                    // Brings the newly selected timer into the visible area of the grid; a null
                    // selection skips scrolling.
                    VM.dg.ScrollIntoView(selectedTimer);
                }
            }

        }

        public void AddTimer()
        {
            IWindowManager windowsManager = IoC.Get<IWindowManager>();
            TimerItemInfo timerItem = TimerItemInfo.CreateAsChild();
            TimerDetailsViewModel viewModel = new TimerDetailsViewModel(timerItem);
            // The new timer joins the list before the dialog opens, and the dialog result is
            // ignored, so the item stays in the list however the dialog is closed.
            Model.Timers.Add(timerItem);
            windowsManager.ShowDialog(viewModel);
        }

        public void ClearTimerList()
        {
            if (Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.ClearConfirmation}"),
                                        StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.Clear}"),
                                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                Model.Timers.Clear();
            }
        }

        public void EditTimer(TimerItemInfo item)
        {
            IWindowManager windowsManager = IoC.Get<IWindowManager>();
            TimerDetailsViewModel viewModel = new TimerDetailsViewModel(item);
            windowsManager.ShowDialog(viewModel);
        }

        public void RemoveTimer(TimerItemInfo item)
        {
            if (Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.RemoveConfirmation}"),
                                        StringParser.Parse("${res:FenviDor.Components.Parts.TimerPart.TimerListViewModel.Remove}"),
                                        MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.No, false) == MessageBoxResult.Yes)
            {
                // Removal runs only after the user answers Yes; No is the default button.
                Model.Timers.Remove(item);
            }
        }

        public bool CanRemoveTimer(TimerItemInfo item)
        {
            return item != null;
        }

        public bool CanEditTimer(TimerItemInfo item)
        {
            return item != null;
        }
        public bool CanClearTimerList
        {
            // Bound state stays current only because Timers_CollectionChanged re-raises this
            // property while the view is open.
            get { return Model.Timers.Count > 0; }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribed here and removed in OnViewClosed, so reopening the view does not stack
            // duplicate handlers.
            Model.Timers.CollectionChanged += Timers_CollectionChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.Timers.CollectionChanged -= Timers_CollectionChanged;
        }

        private void Timers_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            NotifyOfPropertyChange(() => CanClearTimerList);
        }
    }
}
