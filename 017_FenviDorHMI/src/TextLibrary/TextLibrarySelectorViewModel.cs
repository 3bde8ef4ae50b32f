/*
 * A Caliburn.Micro screen that holds a text library's display items and the id of the chosen item.
 * Items are loaded from TextLibraryService either on initialization or on the first Locate call,
 * whichever runs first. SelectTextLib asks the service to pick an item, starting from the current
 * id, and stores the result. Any real change of SelectedItemId raises SelectedItemIdChanged before
 * the binding notification.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ContinuousLinq;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using FenviDor.Locating;
using Caliburn.Micro;

namespace FenviDor.Hmi.TextLibrary
{
    public class TextLibrarySelectorViewModel : Screen
    {
        public event EventHandler<TextLibItemSelectedChangedEventArgs> SelectedItemIdChanged;

        private ReadOnlyContinuousCollection<TextLibDisplayItem> _items;

        private Guid? _selectedItemId;

        public ReadOnlyContinuousCollection<TextLibDisplayItem> Items
        {
            get
            {
                return _items;
            }
            private set
            {
                // A reference-equal collection is skipped, so reloading the same instance sends no
                // property change.
                if (value == _items) return;
                _items = value;
                NotifyOfPropertyChange(() => Items);
            }
        }

        public Guid? SelectedItemId
        {
            get
            {
                return _selectedItemId;
            }
            set
            {
                // This is a nullable Guid comparison: equal ids, or both null, return early, so
                // neither the event nor the notification fires.
                if (value == _selectedItemId) return;
                _selectedItemId = value;
                // The event fires before NotifyOfPropertyChange, so subscribers see the new value
                // before bindings refresh.
                OnSelectedItemIdChanged(new TextLibItemSelectedChangedEventArgs(value));
                NotifyOfPropertyChange(() => SelectedItemId);
            }
        }


        /// <summary>
        /// This must be set before OnInitialize, SelectTextLib or Locate, because all three
        /// dereference it.
        /// </summary>
        public ITextLibraryService TextLibraryService
        {
            get;
            set;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            this.Items = this.TextLibraryService.GetDisplayItems();
        }


        private void OnSelectedItemIdChanged(TextLibItemSelectedChangedEventArgs e)
        {
            // The handler is copied to a local so that an unsubscription between the null check
            // and the call cannot null it.
            var handler = SelectedItemIdChanged;
            if (handler != null) handler(this, e);
        }

        /// <summary>
        /// 从文本库中选择项并赋值。
        /// </summary>
        public void SelectTextLib()
        {
            // The current id is passed in so the service can start from it. A null result clears
            // the selection, which raises the event only if an id was set.
            var item = TextLibraryService.SelectFromTextLibrary(SelectedItemId);
            if (item == null)
            {
                SelectedItemId = null;
            }
            else
            {
                SelectedItemId = item.Id;
            }
        }


        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Locate can run before the screen is initialized, so the items are loaded here when
            // still absent.
            if (Items == null)
            {
                Items = this.TextLibraryService.GetDisplayItems();
            }
            // The && short-circuits, so a frame is dequeued only when one exists. Only a
            // TextContent frame leads to locating on the view; anything else returns a completed
            // task.
            if (locatingContext.HasFrame &&
                locatingContext.Dequeue<IdentityLocationFrame>() == TagPropertyLocationTable.TextContent)
            {
                return LocatingHelper.LocateOnViewAttached(locatingContext, token, errorCallback, this);
            }
            return TaskExtensions.FromResult();
        }
    }
}
