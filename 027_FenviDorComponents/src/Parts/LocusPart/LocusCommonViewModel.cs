/*
 * Edits an ordered list of locus points held in the model's LocusPositionItemInfos, each point
 * carrying a SerialNumber and an X/Y position. SerialNumber is kept 1-based and without gaps:
 * AddItem appends Count+1, InsertItem shifts later numbers up and RemoveItem shifts them down. The
 * collection view shows the points sorted by that number. The insert, remove and modify commands
 * act on SelectedLocusPisitionItem, and each command ends with UpdateButtonsState so their
 * availability is re-read. While the view is open, model ChildChanged events re-announce the
 * selection when the list size changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using FenviDor.View;
using ICSharpCode.Core;
using System.Windows.Data;
using System.Windows;
using FenviDor.Models;
using Csla.Core;
using Torvoto.Presentation.Services;
using MessageService = Torvoto.Presentation.Services.MessageService;
using FenviDor.Components;

namespace FenviDor.Components.Parts.LocusPart
{
    public class LocusCommonViewModel : ScreenBase<LocusCommonPropertyInfo>
    {
        private LocusPositionItemInfo _SelectedLocusPisitionItem;
        /// <summary>
        /// The setter ignores an assignment of the same instance, so it raises a notification only
        /// when the reference differs; Model_ChildChanged relies on this by going through null.
        /// </summary>
        public LocusPositionItemInfo SelectedLocusPisitionItem
        {
            get { return _SelectedLocusPisitionItem; }
            set
            {
                if (_SelectedLocusPisitionItem == value)
                {
                    return;
                }
                else
                {
                    _SelectedLocusPisitionItem = value;
                    NotifyOfPropertyChange(() => SelectedLocusPisitionItem);
                }
            }
        }

        /// <summary>
        /// Wraps the model's list in its default WPF collection view and adds an ascending
        /// SerialNumber sort on each read, so rows appear in serial order whatever their position
        /// in the underlying list.
        /// </summary>
        public ICollectionView LocusItemCollectionView
        {
            get
            {
                var view = CollectionViewSource.GetDefaultView(this.Model.LocusPositionItemInfos);
                view.SortDescriptions.Add(new SortDescription("SerialNumber", ListSortDirection.Ascending));
                return view;
            }
        }

        private static readonly string RemoveItemMessage = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.LocusCommonPropertyInfo.RemoveItemMessage}");
        private static readonly string RemoveItemCaptionMessage = StringParser.Parse("${res:FenviDor.Components.Parts.DataTransmissionPart.LocusCommonPropertyInfo.RemoveItemCaptionMessage}");

        public LocusCommonViewModel(LocusCommonPropertyInfo info)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.LocusPart.LocusCommonViewModel.Title}");
            this.Model = info;
            // Starts on the first point in list order, or on null when the list is empty.
            _SelectedLocusPisitionItem = this.Model.LocusPositionItemInfos.ElementAtOrDefault(0);
        }

        protected override object CreateView()
        {
            return new LocusCommonView();
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribed only while the view is open and removed in OnViewClosed, so a closed view
            // model stops reacting to model changes.
            this.Model.ChildChanged += Model_ChildChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            this.Model.ChildChanged -= Model_ChildChanged;
        }

        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            // On load the selection is reset to the point numbered 1; if no point carries that
            // number, the selection stays null.
            if (this.Model.LocusPositionItemInfos.Count > 0)
            {
                this.SelectedLocusPisitionItem = null;
                foreach (var item in this.Model.LocusPositionItemInfos)
                {
                    if (item.SerialNumber == 1)
                    {
                        this.SelectedLocusPisitionItem = item;
                        break;
                    }
                }
            }
            else
            {
                this.SelectedLocusPisitionItem = null;
            }
        }

        private void Model_ChildChanged(object sender, ChildChangedEventArgs e)
        {
            if (e.PropertyChangedArgs != null && e.PropertyChangedArgs.PropertyName == "Count")
            {
                if (this.Model.LocusPositionItemInfos.Count > 0)
                {
                    // Setting null and then the same point again forces two notifications, because
                    // the setter drops same-value assignments; this refreshes bindings to the
                    // selection after the list size changes.
                    var id = this.SelectedLocusPisitionItem;
                    this.SelectedLocusPisitionItem = null;
                    this.SelectedLocusPisitionItem = id;
                }
                else
                {
                    this.SelectedLocusPisitionItem = null;
                }
            }
        }

        private LocusPositionItemInfo GetSelectedLocusPositionItemInfo()
        {
            return this.SelectedLocusPisitionItem;
        }

        public bool CanAddItem
        {
            get { return true; }
        }

        public void AddItem()
        {
            LocusPositionItemInfo child = LocusPositionItemInfo.CreateAsChild();
            // A new point always goes last: with 3 points it gets serial 4.
            child.SerialNumber = this.Model.LocusPositionItemInfos.Count + 1;

            // The first point starts at the origin. Any later point is placed 5 units right and
            // down from the point whose serial equals Count, which is the current last one: a last
            // point at (10,10) gives (15,15).
            if (this.Model.LocusPositionItemInfos.Count == 0)
            {
                child.XPosition = 0;
                child.YPosition = 0;
            }
            else
            {
                foreach (LocusPositionItemInfo item in this.Model.LocusPositionItemInfos)
                {
                    if (item.SerialNumber == this.Model.LocusPositionItemInfos.Count)
                    {
                        child.XPosition = item.XPosition+5;
                        child.YPosition = item.YPosition+5;
                        break;
                    }
                }
            }

            this.Model.LocusPositionItemInfos.Add(child);

            this.SelectedLocusPisitionItem = child;
            this.UpdateButtonsState();
        }

        public bool CanInsertItem
        {
            get { return this.GetSelectedLocusPositionItemInfo() != null; }
        }

        public void InsertItem()
        {
            LocusPositionItemInfo child = LocusPositionItemInfo.CreateAsChild();

            // Requires a selected point, which CanInsertItem guarantees for bound commands. When
            // the selected point is the last one (its serial is at least Count), the new point is
            // simply appended, offset by 5 in X and Y.
            if (this.Model.LocusPositionItemInfos.Count <= this.SelectedLocusPisitionItem.SerialNumber)
            {
                child.SerialNumber = this.Model.LocusPositionItemInfos.Count + 1;
                child.XPosition = this.SelectedLocusPisitionItem.XPosition + 5;
                child.YPosition = this.SelectedLocusPisitionItem.YPosition + 5;
                this.Model.LocusPositionItemInfos.Add(child);
                this.SelectedLocusPisitionItem = child;
            }
            else
            {
                // The placeholders keep currentItem and nextItem non-null even if no point matches
                // the serial being searched for.
                LocusPositionItemInfo currentItem = LocusPositionItemInfo.CreateAsChild();
                LocusPositionItemInfo nextItem = LocusPositionItemInfo.CreateAsChild();
                foreach (LocusPositionItemInfo item in this.Model.LocusPositionItemInfos)
                {
                    if (item.SerialNumber == this.SelectedLocusPisitionItem.SerialNumber)
                    {
                        currentItem = item;
                    }
                    if (item.SerialNumber == (this.SelectedLocusPisitionItem.SerialNumber + 1))
                    {
                        nextItem = item;
                    }
                }
                // Example: with serials 1–3, point 1 at (0,0) and point 2 at (10,20), selecting 1
                // gives a new point numbered 2 at (5,10), and the old 2 and 3 become 3 and 4.
                child.SerialNumber = this.SelectedLocusPisitionItem.SerialNumber + 1;
                child.XPosition = Convert.ToInt32((currentItem.XPosition + nextItem.XPosition) / 2);
                child.YPosition = Convert.ToInt32((currentItem.YPosition + nextItem.YPosition) / 2);

                // Renumbering happens before the insert, so the new point's number is not bumped
                // along with the existing ones.
                int current = this.SelectedLocusPisitionItem.SerialNumber + 1;
                foreach (LocusPositionItemInfo t in this.Model.LocusPositionItemInfos.Where(t => t.SerialNumber >= current))
                {
                    t.SerialNumber++;
                }
                // The selected serial is used as a 0-based index. When list order matches serial
                // order (serial n at index n-1), this places the new point directly after the
                // selected one.
                this.Model.LocusPositionItemInfos.Insert(this.SelectedLocusPisitionItem.SerialNumber, child);
                this.SelectedLocusPisitionItem = child;
            }
            this.UpdateButtonsState();
        }

        public bool CanRemoveItem
        {
            get { return this.GetSelectedLocusPositionItemInfo() != null; }
        }

        public void RemoveItem()
        {
            LocusPositionItemInfo child = this.GetSelectedLocusPositionItemInfo();
            if (child != null)
            {
                // The default button is No, so nothing changes unless the user confirms with Yes.
                if (MessageService.Show(RemoveItemMessage, RemoveItemCaptionMessage, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, false) == MessageBoxResult.Yes)
                {
                    this.Model.LocusPositionItemInfos.Remove(child);
                    int current = child.SerialNumber;
                    foreach (LocusPositionItemInfo info in this.Model.LocusPositionItemInfos.Where(info => info.SerialNumber > current))
                    {
                        info.SerialNumber--;
                    }
                    // Selection moves to the point that now holds the removed number, which is the
                    // former successor: removing 2 of 1–3 selects the old 3, now numbered 2.
                    bool existOK = false;
                    if (this.Model.LocusPositionItemInfos.Count > 0)
                    {
                        foreach (LocusPositionItemInfo item in this.Model.LocusPositionItemInfos)
                        {
                            if (item.SerialNumber == child.SerialNumber)
                            {
                                this.SelectedLocusPisitionItem = item;
                                existOK = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        this.SelectedLocusPisitionItem = null;
                    }
                    // When the removed point was last, its predecessor is selected instead:
                    // removing 3 of 1–3 selects 2. With an empty list neither loop matches, so the
                    // selection stays null.
                    if (!existOK)
                    {
                        foreach (LocusPositionItemInfo item in this.Model.LocusPositionItemInfos)
                        {
                            if (item.SerialNumber == child.SerialNumber-1)
                            {
                                this.SelectedLocusPisitionItem = item;
                                break;
                            }
                        }
                    }
                }
            }
            // Runs even when the user declines, so the Can properties are re-read in both cases.
            this.UpdateButtonsState();
        }

        public bool CanModifyItem
        {
            get { return this.GetSelectedLocusPositionItemInfo() != null; }
        }

        public void ModifyItem()
        {
            LocusPositionItemInfo info = this.GetSelectedLocusPositionItemInfo();
        }

        /// <summary>
        /// Call this after anything that changes the selection or the list, so that bound buttons
        /// re-evaluate the four Can properties.
        /// </summary>
        public void UpdateButtonsState()
        {
            this.NotifyOfPropertyChange(() => CanAddItem);
            this.NotifyOfPropertyChange(() => CanRemoveItem);
            this.NotifyOfPropertyChange(() => CanModifyItem);
            this.NotifyOfPropertyChange(() => CanInsertItem);
        }
    }
}
