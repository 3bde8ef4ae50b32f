/*
 * Backs the property dialog of a switch part, editing the ordered action list held by a
 * SwitchPropertyInfo model. The constructor loads the mapkey collection, moves the model's Mapkey
 * to a known key, and rewrites the display Content of window and keyboard actions. While the view
 * is open, a PropertyChanged handler rebuilds the keyboard text whenever the mapkey or its enabled
 * flag changes. Add commands build a new child item, show its dialog and append it only on
 * confirm. Edit commands wrap the dialog in BeginEdit/ApplyEdit/CancelEdit. SelectedIndex drives
 * the move guards, and Locate consumes location frames to pick an action and open its editor.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.DataSource;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Services.Fs;
using FenviDor.View;
using Torvoto.Presentation.Services;
using IoC = Caliburn.Micro.IoC;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Components.Parts.SwitchPart
{
    /// <summary>
    /// Commands read and change Model.ActionList in place rather than a local list, so every add,
    /// move, copy or remove shows at once in any view bound to the model.
    /// </summary>
    public class SwitchPropertyViewModel : ScreenBase<SwitchPropertyInfo>
    {
        #region Constructors

        /// <summary>
        /// Backing field for SelectedIndex. It starts at 0 and changes only when the move, copy,
        /// add, remove or bound selection code sets it; nothing keeps it in step with the list on
        /// its own.
        /// </summary>
        private int _selectedIndex;

        /// <summary>
        /// Backing field for SelectedActionItem. Locate sets it to the located action before
        /// opening that action's editor.
        /// </summary>
        private ISwitchActionListItem _selectedActionItem;

        /// <summary>
        /// A null model passes the Mapkey guard below but throws in UpdateContent, which reads
        /// Model.ActionList directly.
        /// </summary>
        public SwitchPropertyViewModel(SwitchPropertyInfo model)
        {
            Model = model;
            DisplayName = "FenviDor.Components.Parts.SwitchPart.SwitchPropertyViewModel.Title".Translate();
            // Fetched once per view model. HasKeys and the keyboard text both read this same
            // instance.
            SwitchMapkeyCollection = SwitchMapkeyCollection.Fetch();
            // If the stored Mapkey is not among the fetched keys, it falls back to the first key
            // so that RefreshKeyboardActionList can find a match. Example: keys {A, B} and Mapkey
            // C, so Mapkey becomes A. With an empty collection, Mapkey is left as is and the
            // keyboard text later finds no entry.
            if (SwitchMapkeyCollection.Count > 0 && Model != null && !SwitchMapkeyCollection.ContainsKey(Model.Mapkey))
            {
                Model.Mapkey = SwitchMapkeyCollection[0].Key;
            }
            // Runs after the Mapkey correction, so keyboard text is built from the corrected key.
            UpdateContent();
        }

        #endregion

        #region Implementations

        /// <summary>
        /// Attached only between OnViewOpened and OnViewClosed. Only the Mapkey and MapkeyIsEnabled
        /// properties matter here, and only keyboard actions are refreshed, because window action
        /// text does not depend on the mapkey.
        /// </summary>
        private void SwitchProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SwitchPropertyInfo.MapkeyIsEnabledProperty.Name || e.PropertyName == SwitchPropertyInfo.MapkeyProperty.Name)
            {
                // The filter is lazy and runs during the loop. This is fine because
                // RefreshKeyboardActionList changes each item's Content, not the list itself.
                var list = Model.ActionList.Where(item => item.Function == SwitchFunctionType.Keyboard);
                foreach (var switchActionListItem in list)
                {
                    RefreshKeyboardActionList(switchActionListItem);
                }
            }
        }

        /// <summary>
        /// Rewrites Content for window and keyboard actions from current data; every other function
        /// type keeps its text. A null or empty list returns at once.
        /// </summary>
        private void UpdateContent()
        {
            if (Model.ActionList == null || !Model.ActionList.Any())
            {
                return;
            }
            foreach (var action in Model.ActionList)
            {
                switch (action.Function)
                {
                    case SwitchFunctionType.Window:
                        RefreshWindowActionList(action);
                        break;
                    case SwitchFunctionType.Keyboard:
                        RefreshKeyboardActionList(action);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Keeps the keyboard text in the form "&lt;base&gt; &lt;mapkey text&gt;&lt;suffix&gt;"
        /// when the mapkey is enabled, and "&lt;base&gt;" when it is not. The cast throws for any
        /// item that is not a SwitchFKeyFuncInfo, so callers pass only Keyboard-type items. When
        /// the current Mapkey has no entry in the collection, the text is left untouched.
        /// </summary>
        private void RefreshKeyboardActionList(ISwitchActionListItem item)
        {
            var newAction = (SwitchFKeyFuncInfo) item;
            var mapKeyItem = SwitchMapkeyCollection.FirstOrDefault(c => c.Key == Model.Mapkey);
            if (mapKeyItem != null)
            {
                var mapKeyContent = mapKeyItem.Value;
                var funContent = "键".Translate();
                var oldContent = "FenviDor.Components.Converter.SwitchFunctionTypeConverter.Keyboard".Translate();
                // The keyboard label is stripped before the suffix search, so a suffix found
                // inside the label alone does not count. If the suffix is still found, an earlier
                // pass appended it, and everything from the last space on is removed. This makes
                // repeated calls stable. Example: "F1" with mapkey text X becomes "F1 X"+suffix.
                // The next call strips back to "F1" and appends again, giving the same result.
                if (newAction.Content.Replace(oldContent, String.Empty).Contains(funContent))
                {
                    newAction.Content = newAction.Content.Remove(newAction.Content.LastIndexOf(" "));
                }
                // When the mapkey is disabled, the text stays at the stripped base, so turning the
                // flag off removes the earlier suffix.
                if (Model.MapkeyIsEnabled)
                {
                    newAction.Content = newAction.Content + " " + mapKeyContent + funContent;
                }
            }
        }

        /// <summary>
        /// Rebuilds window action text as "&lt;translated function label&gt; &lt;window full
        /// name&gt;". Null input throws; an item that is not a window action returns silently.
        /// FuncTypes other than BackHome, Popup and Switch keep their Content.
        /// </summary>
        private void RefreshWindowActionList([NotNull] ISwitchActionListItem item)
        {
            if (item == null) throw new ArgumentNullException("item");
            var action = item as SwitchWindowFuncInfo;
            if(action == null)
                return;
            if (action.FuncType == SwitchWindowFuncType.BackHome)
            {
                var functypeStr = "Switch.SwitchWindowFuncType.BackHome".Translate();
                // BackHome names the project's configured home window. Without a ProjectContext
                // there is no home window id, so Content is left unchanged.
                if (Model.ProjectContext != null)
                {
                    // The window id is resolved to its full name through the named HMI application
                    // service call.
                    var windowName =
                        AppService.Invoke<string>("HMI.GetWindowFullName",
                            Model.ProjectContext.Services.GlobalConfigurationService.HomeWindowId);
                    action.Content = string.Format("{0} {1}", functypeStr, windowName);
                }
            }
            else if (action.FuncType == SwitchWindowFuncType.Popup || action.FuncType == SwitchWindowFuncType.Switch)
            {
                var functypeStr =
                    action.FuncType == SwitchWindowFuncType.Popup
                        ? "Switch.SwitchWindowFuncType.Popup".Translate()
                        : "Switch.SwitchWindowFuncType.Switch".Translate();
                // Popup and Switch use the window stored on the action itself, not the home
                // window.
                var windowName = AppService.Invoke<string>("HMI.GetWindowFullName", action.Window);
                action.Content = string.Format("{0} {1}", functypeStr, windowName);
            }
        }

        #endregion

        #region Overrides

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribes here and unsubscribes in OnViewClosed, so the model's event holds this
            // view model only while the view is open.
            Model.PropertyChanged += SwitchProperty_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= SwitchProperty_PropertyChanged;
        }

        /// <summary>
        /// A new view instance is returned on each call.
        /// </summary>
        protected override object CreateView()
        {
            return new SwitchPropertyView();
        }

        #endregion

        /// <summary>
        ///     选择动作列表项
        /// </summary>
        public ISwitchActionListItem SelectedActionItem
        {
            get
            {
                return _selectedActionItem;
            }
            set
            {
                // Assigning the same item again raises no change notification.
                if (Equals(value, _selectedActionItem)) return;
                _selectedActionItem = value;
                NotifyOfPropertyChange("SelectedActionItem");
            }
        }

        /// <summary>
        /// Reflects the mapkey collection fetched in the constructor; it is false when that fetch
        /// returned no keys.
        /// </summary>
        public bool HasKeys
        {
            get
            {
                return SwitchMapkeyCollection.Count > 0;
            }
        }

        /// <summary>
        /// No range check. The setter always notifies, even for an unchanged value, and it
        /// re-raises both move guards because they are computed from this index.
        /// </summary>
        public int SelectedIndex
        {
            get
            {
                return _selectedIndex;
            }
            set
            {
                _selectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
                NotifyOfPropertyChange(() => CanMoveActionUp);
                NotifyOfPropertyChange(() => CanMoveActionDown);
            }
        }

        /// <summary>
        ///     游戏杆映射菜单项集合
        /// </summary>
        public SwitchMapkeyCollection SwitchMapkeyCollection { get; }

        /// <summary>
        ///     向上移动动作列表
        /// </summary>
        /// <param name="item">动作列表项目</param>
        public void MoveActionUp(ISwitchActionListItem item)
        {
            // Finds the item by reference and stops at the first match. Example: list [a, b, c]
            // with item c gives index 2, so Move(2, 1) yields [a, c, b] and the selection follows
            // to 1.
            int index = -1;
            for (int i = 0; i < Model.ActionList.Count; i++)
            {
                if (Model.ActionList[i] == item)
                {
                    index = i;
                    break;
                }
            }
            Model.ActionList.Move(index, index - 1);
            SelectedIndex = index - 1;
        }

        /// <summary>
        ///     向上移动能力
        /// </summary>
        public bool CanMoveActionUp
        {
            // The guard reads SelectedIndex, not the item's own position, so it is true for any
            // selected index of 1 or more.
            get
            {
                return this.SelectedIndex > 0;
            }
        }

        /// <summary>
        ///     向下移动动作列表
        /// </summary>
        /// <param name="item">动作列表项目</param>
        public void MoveActionDown(ISwitchActionListItem item)
        {
            // Same reference search as MoveActionUp. Example: [a, b, c] with item a gives index 0,
            // so Move(0, 1) yields [b, a, c] and the selection becomes 1.
            int index = -1;
            for (int i = 0; i < Model.ActionList.Count; i++)
            {
                if (Model.ActionList[i] == item)
                {
                    index = i;
                    break;
                }
            }
            Model.ActionList.Move(index, index + 1);
            SelectedIndex = index + 1;
        }

        /// <summary>
        ///     向下移动能力
        /// </summary>
        public bool CanMoveActionDown
        {
            // True only for 0 through Count-2. Example: with Count 3, indexes 0 and 1 may move
            // down; 2 and -1 may not.
            get
            {
                return (this.SelectedIndex > -1) && (this.SelectedIndex < Model.ActionList.Count - 1);
            }
        }

        /// <summary>
        ///     复制动作列表项目
        /// </summary>
        /// <param name="item">要复制的动作列表项目</param>
        public void CopyAction(ISwitchActionListItem item)
        {
            // Each known action type is cloned through its own typed Clone and appended at the
            // end, not next to the source. The copy is then selected. Items of any other type are
            // ignored.
            if (item is SwitchBitFuncInfo)
            {
                var tempItem = item as SwitchBitFuncInfo;
                Model.ActionList.Add(tempItem.Clone());
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else if (item is SwitchWordFuncInfo)
            {
                var tempItem = item as SwitchWordFuncInfo;
                Model.ActionList.Add(tempItem.Clone());
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else if (item is SwitchWindowFuncInfo)
            {
                var tempItem = item as SwitchWindowFuncInfo;
                Model.ActionList.Add(tempItem.Clone());
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else if (item is SwitchFKeyFuncInfo)
            {
                var tempItem = item as SwitchFKeyFuncInfo;
                Model.ActionList.Add(tempItem.Clone());
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else if (item is SwitchDataTransferInfo)
            {
                var tempItem = item as SwitchDataTransferInfo;
                Model.ActionList.Add(tempItem.Clone());
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else if (item is SwitchFormulaTransferInfo)
            {
                var tempItem = item as SwitchFormulaTransferInfo;
                Model.ActionList.Add(tempItem.Clone());
                SelectedIndex = Model.ActionList.Count - 1;
            }
        }

        /// <summary>
        ///     复制动作列表项目能力
        /// </summary>
        public bool CanCopyAction(ISwitchActionListItem item)
        {
            // By Caliburn.Micro's Can-prefix convention this gates CopyAction; it is false only
            // when no item is passed.
            return item != null;
        }

        /// <summary>
        ///     移除动作列表项
        /// </summary>
        /// <param name="item">动作列表项</param>
        public void RemoveAction(ISwitchActionListItem item)
        {
            // Nothing changes unless the user answers Yes in the confirmation box.
            if (MessageService.Show("FenviDor.Components.Parts.SwitchPropertyViewModel_RemoveAction".Translate(), "FenviDor.HMI.GraphLibViewModel_MessageBoxTitle".Translate(),
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // The index is taken from SelectedIndex before removal, not from the removed
                // item's position.
                var index = SelectedIndex;
                Model.ActionList.Remove(item);
                // If the removed entry was the last one, the index now equals Count, so the
                // selection steps back by one. Otherwise the same index now points at the next
                // item. Example: [a, b, c] with index 2: removing c leaves Count 2, so the
                // selection becomes 1. Removing the only item gives -1, which makes both move
                // guards false.
                if(index == Model.ActionList.Count)
                     SelectedIndex = index-1;
                else
                    SelectedIndex = index;
                // Count changed without CanClear being set, so its binding has to be told.
                NotifyOfPropertyChange(() => CanClear);
            }
        }

        /// <summary>
        ///     移除动作列表项能力
        /// </summary>
        public bool CanRemoveAction(ISwitchActionListItem item)
        {
            // Gates RemoveAction by the same Can-prefix convention; it is false only for a null
            // item.
            return item != null;
        }

        /// <summary>
        ///     清除动作列表
        /// </summary>
        public void Clear()
        {
            if (MessageService.Show("FenviDor.Components.Parts.SwitchPropertyViewModel_Clear".Translate(), "FenviDor.HMI.GraphLibViewModel_MessageBoxTitle".Translate(),
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
            {
                // SelectedIndex is not reset here, so the move guards are re-raised explicitly to
                // follow the new empty Count.
                Model.ActionList.Clear();
                NotifyOfPropertyChange(() => CanMoveActionUp);
                NotifyOfPropertyChange(() => CanMoveActionDown);
                NotifyOfPropertyChange(() => CanClear);
            }
        }

        /// <summary>
        ///     清除动作列表能力
        /// </summary>
        public bool CanClear
        {
            get
            {
                // Reads the live list count; callers that change the list raise this guard after
                // doing so.
                return Model.ActionList.Count > 0;
            }
        }

        /// <summary>
        /// Single-argument entry that forwards to the bool-returning EditAction and drops its
        /// result.
        /// </summary>
        public void EditAction2(ISwitchActionListItem item)
        {
            EditAction(item);
        }

        /// <summary>
        ///     修改动作列表项
        /// </summary>
        /// <param name="item">动作列表项</param>
        /// <param name="autoShowFirstSwitchActionSetting">取消编辑时是否删除该动作</param>
        public void EditAction(ISwitchActionListItem item,bool autoShowFirstSwitchActionSetting)
        {
            // EditAction returns false only when a known item's dialog is cancelled. Only then,
            // and only when the flag is set, is the item removed. Unknown types return true and
            // are never removed.
            if (!EditAction(item)&& autoShowFirstSwitchActionSetting)
            {
                Model.ActionList.Remove(item);
            }
        }

        /// <summary>
        ///     显示编辑位状态
        /// </summary>
        /// <param name="model">视图模型</param>
        public void ShowBit(SwitchBitFunctionViewModel model)
        {
            // Resolves the window manager through the Torvoto container. EditAction and the add
            // commands use Caliburn's IoC.Get for the same service.
            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            // BeginEdit snapshots the item so that CancelEdit can roll back whatever the dialog
            // changed. ShowWord does the same; the other Show methods below take no snapshot, so
            // changes made in those dialogs stay even if the dialog is cancelled.
            model.Model.BeginEdit();
            if (windowManager.ShowDialog(model) == true)
            {
                model.Model.ApplyEdit();
            }
            else
            {
                model.Model.CancelEdit();
            }
        }

        /// <summary>
        ///     显示编辑字状态
        /// </summary>
        /// <param name="model">视图模型</param>
        public void ShowWord(SwitchWordFunctionViewModel model)
        {
            // Same snapshot, apply and cancel pattern as ShowBit, over a word action.
            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            model.Model.BeginEdit();
            if (windowManager.ShowDialog(model) == true)
            {
                model.Model.ApplyEdit();
            }
            else
            {
                model.Model.CancelEdit();
            }
        }

        /// <summary>
        ///     显示编辑写窗口状态
        /// </summary>
        /// <param name="model">视图模型</param>
        public void ShowWindow(SwitchWindowFunctionViewModel model)
        {
            // The dialog result is ignored, so whatever the window dialog changed stays on the
            // item.
            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            windowManager.ShowDialog(model);
        }

        /// <summary>
        ///     显示编辑功能键
        /// </summary>
        /// <param name="model">视图模型</param>
        public void ShowKey(SwitchFKeyFunctionViewModel model)
        {
            // The dialog result is ignored; function key edits stay on the item whether the dialog
            // is confirmed or not.
            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            windowManager.ShowDialog(model);
        }

        /// <summary>
        ///     显示编辑数据转换
        /// </summary>
        /// <param name="model">视图模型</param>
        public void ShowDataTransfer(SwitchDataTransferFunctionViewModel model)
        {
            // The dialog result is ignored, and Content is not refreshed here as it is in
            // EditAction.
            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            windowManager.ShowDialog(model);
        }

        /// <summary>
        ///     显示编辑公式数据转换
        /// </summary>
        /// <param name="model">视图模型</param>
        public void ShowFormulaTransfer(SwitchFormulaTransferViewModel model)
        {
            // The dialog result is ignored, and the other formula items are not refreshed here as
            // they are in EditAction.
            var windowManager = Torvoto.Infrastructure.IoC.Resolve<IWindowManager>();
            windowManager.ShowDialog(model);
        }

        /// <summary>
        /// Consumes frames in a fixed order: an identity frame, which is discarded, then an index
        /// frame choosing the action, then an identity frame naming the action kind. The remaining
        /// frames go to the chosen editor's own Locate.
        /// </summary>
        public override System.Threading.Tasks.Task Locate(FenviDor.Hmi.Locating.LocatingContext locatingContext, System.Threading.CancellationToken token, Action<Asynchronous.Error> errorCallback)
        {
            locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
            var indexFrame = locatingContext.Dequeue<FenviDor.Locating.IndexLocationFrame>();
            var actions = Model.ActionList;
            // An index at or past Count throws instead of locating nothing.
            if (indexFrame.Index >= actions.Count)
            {
                throw new InvalidOperationException("can not find the action.");
            }
            var item = actions[indexFrame.Index];

            var subFrame = locatingContext.Dequeue<FenviDor.Locating.IdentityLocationFrame>();
            // Set before any dialog opens, so the list selection points at the located action.
            SelectedActionItem = item;
            if (subFrame == SwitchPropertyLocationTable.ActionListLocationTable.Bit)
            {
                var bitItem = item as SwitchBitFuncInfo;
                if (bitItem == null)
                {
                    throw new InvalidOperationException("the current frame is not"+ SwitchPropertyLocationTable.ActionListLocationTable.Bit);
                }
                var model = new SwitchBitFunctionViewModel(bitItem);
                // The modal dialog is queued on the message loop instead of being shown inline.
                // Locate therefore returns the child's Locate task at once rather than waiting for
                // the dialog to close.
                MessageLoop.InvokeAsyncAndForget(() => { ShowBit(model); });
                return model.Locate(locatingContext, token, errorCallback);
            }
            else if (subFrame == SwitchPropertyLocationTable.ActionListLocationTable.Word)
            {
                var wordItem = item as SwitchWordFuncInfo;
                // Only the Bit branch checks the cast; here a non-word item passes null into the
                // editor view model.
                var model = new SwitchWordFunctionViewModel(wordItem);
                MessageLoop.InvokeAsyncAndForget(() => { ShowWord(model); });
                return model.Locate(locatingContext, token, errorCallback);
            }
            else if (subFrame == SwitchPropertyLocationTable.ActionListLocationTable.Window)
            {
                var windowItem = item as SwitchWindowFuncInfo;
                var model = new SwitchWindowFunctionViewModel(windowItem);
                MessageLoop.InvokeAsyncAndForget(() => { ShowWindow(model); });
                return model.Locate(locatingContext, token, errorCallback);
            }
            else if (subFrame == SwitchPropertyLocationTable.ActionListLocationTable.Key)
            {
                var keyItem = item as SwitchFKeyFuncInfo;
                var model = new SwitchFKeyFunctionViewModel(keyItem);
                MessageLoop.InvokeAsyncAndForget(() => { ShowKey(model); });
                return model.Locate(locatingContext, token, errorCallback);
            }
            else if (subFrame == SwitchPropertyLocationTable.ActionListLocationTable.DataTransfer)
            {
                var dataTransferItem = item as SwitchDataTransferInfo;
                var model = new SwitchDataTransferFunctionViewModel(dataTransferItem);
                MessageLoop.InvokeAsyncAndForget(() => { ShowDataTransfer(model); });
                return model.Locate(locatingContext, token, errorCallback);
            }
            else if (subFrame == SwitchPropertyLocationTable.ActionListLocationTable.FormulaTransfer)
            {
                var formualTransferItem = item as SwitchFormulaTransferInfo;
                var model = new SwitchFormulaTransferViewModel(formualTransferItem);
                MessageLoop.InvokeAsyncAndForget(() => { ShowFormulaTransfer(model); });
                return model.Locate(locatingContext, token, errorCallback);
            }

            // No kind matched, so the base class receives a context whose first three frames are
            // already consumed.
            return base.Locate(locatingContext, token, errorCallback);
        }

        /// <summary>
        ///     修改动作列表项
        /// </summary>
        /// <param name="item">动作列表项</param>
        public bool EditAction(ISwitchActionListItem item)
        {
            // Stays true unless a known item's dialog is cancelled; an item of any other type
            // shows no dialog and returns true.
            var flag = true;
            if (item is SwitchBitFuncInfo)
            {
                var tempItem = (SwitchBitFuncInfo)item;
                // BeginEdit snapshots the item before the dialog edits it directly. ApplyEdit
                // keeps the changes; CancelEdit restores the snapshot. ShowDialog returns a
                // nullable bool, so both false and null count as cancel. The same pattern repeats
                // in each branch below.
                tempItem.BeginEdit();
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                var viewModel = new SwitchBitFunctionViewModel(tempItem);
                var dialog = windowManager.ShowDialog(viewModel);
                if (dialog == true)
                {
                    tempItem.ApplyEdit();
                }
                else
                {
                    tempItem.CancelEdit();
                    flag = false;
                }
            }
            else if (item is SwitchWordFuncInfo)
            {
                var tempItem = (SwitchWordFuncInfo)item;
                tempItem.BeginEdit();
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                var viewModel = new SwitchWordFunctionViewModel(tempItem);
                var dialog = windowManager.ShowDialog(viewModel);
                if (dialog == true)
                {
                    tempItem.ApplyEdit();
                }
                else
                {
                    tempItem.CancelEdit();
                    flag = false;
                }
            }
            else if (item is SwitchWindowFuncInfo)
            {
                var tempItem = (SwitchWindowFuncInfo)item;
                tempItem.BeginEdit();
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                var viewModel = new SwitchWindowFunctionViewModel(tempItem);
                var dialog = windowManager.ShowDialog(viewModel);
                if (dialog == true)
                {
                    tempItem.ApplyEdit();
                }
                else
                {
                    tempItem.CancelEdit();
                    flag = false;
                }
            }
            else if (item is SwitchFKeyFuncInfo)
            {
                var tempItem = (SwitchFKeyFuncInfo)item;
                tempItem.BeginEdit();
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                var viewModel = new SwitchFKeyFunctionViewModel(tempItem);
                var dialog = windowManager.ShowDialog(viewModel);
                if (dialog == true)
                {
                    tempItem.ApplyEdit();
                }
                else
                {
                    tempItem.CancelEdit();
                    flag = false;
                }
            }
            else if (item is SwitchDataTransferInfo)
            {
                var tempItem = (SwitchDataTransferInfo)item;
                tempItem.BeginEdit();
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                var viewModel = new SwitchDataTransferFunctionViewModel(tempItem);
                var dialog = windowManager.ShowDialog(viewModel);
                if (dialog == true)
                {
                    tempItem.ApplyEdit();
                }
                else
                {
                    tempItem.CancelEdit();
                    flag = false;
                }
                // Runs after either outcome, so the displayed text matches the applied or the
                // restored values.
                tempItem.SetContent();
            }
            else if (item is SwitchFormulaTransferInfo)
            {
                var tempItem = (SwitchFormulaTransferInfo)item;
                tempItem.BeginEdit();
                IWindowManager windowManager = IoC.Get<IWindowManager>();
                var viewModel = new SwitchFormulaTransferViewModel(tempItem);
                var dialog = windowManager.ShowDialog(viewModel);
                if (dialog == true)
                {
                    //更新公式写序号
                    foreach (var action in Model.ActionList)
                    {
                        // Every other formula transfer item has its Content recomputed while the
                        // edited item's edit is still open. The edited item itself is recomputed
                        // below, after Apply or Cancel.
                        if (action.Function == SwitchFunctionType.FormulaTransfer)
                        {
                            var trans = action as SwitchFormulaTransferInfo;
                            if (trans != null && trans != tempItem)
                            {
                                trans.SetContent();
                            }
                        }
                    }
                    tempItem.ApplyEdit();
                }
                else
                {
                    tempItem.CancelEdit();
                    flag = false;
                }
                // Also runs after a cancel, rebuilding the text from the values restored by
                // CancelEdit.
                tempItem.SetContent();
            }
            return flag;
        }

        /// <summary>
        ///     修改动作列表项能力
        /// </summary>
        public bool CanEditAction(ISwitchActionListItem item)
        {
            // Gates EditAction by the Can-prefix convention; it is false only for a null item.
            return item != null;
        }

        /// <summary>
        ///     显示实体位状态列
        /// </summary>
        public void BitFunction()
        {
            // A new item is not yet in the list, so it takes no BeginEdit snapshot; a cancel
            // simply discards it. EnableReference ties it to the project context before the dialog
            // opens, and DisableReference undoes that when it is discarded.
            var bitFunc = SwitchBitFuncInfo.CreateAsChild();
            bitFunc.EnableReference(Model.ProjectContext);
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var viewModel = new SwitchBitFunctionViewModel(bitFunc);
            var dialog = windowManager.ShowDialog(viewModel);
            if (dialog == true)
            {
                Model.ActionList.Add(bitFunc);
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else
            {
                bitFunc.DisableReference();
            }
            // Raised after both outcomes, although only a confirmed add changes Count.
            NotifyOfPropertyChange(() => CanClear);
        }

        /// <summary>
        ///     显示编辑字状态
        /// </summary>
        public void WordFunction()
        {
            var wordFunc = SwitchWordFuncInfo.CreateAsChild();
            wordFunc.EnableReference(Model.ProjectContext);
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var viewModel = new SwitchWordFunctionViewModel(wordFunc);
            // Unlike the other add commands, this one passes window settings looked up by the word
            // view's type name.
            var dialog = windowManager.ShowDialog(viewModel, null, ViewSettingsProvider.GetWindowSettings(nameof(SwitchWordFunctionView)));
            if (dialog == true)
            {
                Model.ActionList.Add(wordFunc);
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else
            {
                wordFunc.DisableReference();
            }
            NotifyOfPropertyChange(() => CanClear);
        }

        /// <summary>
        ///     显示编辑写窗口状态
        /// </summary>
        public void WindowFunction()
        {
            var windowFunc = SwitchWindowFuncInfo.CreateAsChild();
            windowFunc.EnableReference(Model.ProjectContext);
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var viewModel = new SwitchWindowFunctionViewModel(windowFunc);
            var dialog = windowManager.ShowDialog(viewModel);
            if (dialog == true)
            {
                Model.ActionList.Add(windowFunc);
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else
            {
                windowFunc.DisableReference();
            }
            NotifyOfPropertyChange(() => CanClear);
        }

        /// <summary>
        ///     显示编辑功能键
        /// </summary>
        public void FKeyFunction()
        {
            var fKeyFunc = SwitchFKeyFuncInfo.CreateAsChild();
            fKeyFunc.EnableReference(Model.ProjectContext);
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var viewModel = new SwitchFKeyFunctionViewModel(fKeyFunc);
            var dialog = windowManager.ShowDialog(viewModel);
            if (dialog == true)
            {
                Model.ActionList.Add(fKeyFunc);
                SelectedIndex = Model.ActionList.Count - 1;
                // Rebuilds the text of every window and keyboard action, which gives the new key
                // action its mapkey suffix when the mapkey is enabled.
                UpdateContent();
            }
            else
            {
                fKeyFunc.DisableReference();
            }
            NotifyOfPropertyChange(() => CanClear);
        }

        /// <summary>
        ///     显示编辑数据转换
        /// </summary>
        public void DataTransFunction()
        {
            var dataTransFunc = SwitchDataTransferInfo.CreateAsChild();
            dataTransFunc.EnableReference(Model.ProjectContext);
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var viewModel = new SwitchDataTransferFunctionViewModel(dataTransFunc);
            var dialog = windowManager.ShowDialog(viewModel);
            if (dialog == true)
            {
                Model.ActionList.Add(dataTransFunc);
                SelectedIndex = Model.ActionList.Count - 1;
            }
            else
            {
                dataTransFunc.DisableReference();
            }
            NotifyOfPropertyChange(() => CanClear);
        }

        /// <summary>
        ///     显示编辑公式数据转换
        /// </summary>
        public void FormulaTransfer()
        {
            var formulaTransFunc = SwitchFormulaTransferInfo.CreateAsChild();
            formulaTransFunc.EnableReference(Model.ProjectContext);
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var viewModel = new SwitchFormulaTransferViewModel(formulaTransFunc);
            var dialog = windowManager.ShowDialog(viewModel);
            if (dialog == true)
            {
                Model.ActionList.Add(formulaTransFunc);
                SelectedIndex = Model.ActionList.Count - 1;
                //更新公式写序号
                foreach (var action in Model.ActionList)
                {
                    if (action.Function == SwitchFunctionType.FormulaTransfer)
                    {
                        var trans = action as SwitchFormulaTransferInfo;
                        if (trans != null && trans != formulaTransFunc)
                        {
                            trans.SetContent();
                        }
                    }
                }
            }
            else
            {
                // Cancelled, so the new item is never added and its project reference is released.
                formulaTransFunc.DisableReference();
            }
            NotifyOfPropertyChange(() => CanClear);
        }

        /// <summary>
        /// Fixed help key shared by the whole switch property dialog.
        /// </summary>
        public string HelpContextKey { get
        {
            return "Switch";
        } }
    }
}
