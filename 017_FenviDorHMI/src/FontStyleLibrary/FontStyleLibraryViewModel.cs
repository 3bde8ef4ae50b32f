/*
 * Dialog for managing the font style library, where the user creates, edits, deletes or clears
 * style items. Each confirmed change queues a font style build item. The dialog opens a
 * transaction on initialization and saves the library data into the project's Global folder on
 * Confirm. On close it commits the transaction if the dialog result is true; otherwise it disposes
 * the transaction and reloads the model. Setting IsCloseAndSelect relabels the close button for
 * picking, so callers can read CurrentFontStyleItem afterwards. Single items are edited in a
 * nested FontStyleItemViewModel dialog.
 */
using System;
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Services;
using Torvoto.Services;
using Reversible;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Project;
using FenviDor.View;
using FenviDor.Services.Fs;
using Torvoto.Infrastructure;
using System.Linq.Expressions;
using System.IO;

namespace FenviDor.Hmi.FontStyleLibrary
{
    public sealed class FontStyleLibraryViewModel : DialogScreenWithModel<FontStyleLibInfo>
    {
        private readonly IDependencyResolver _resolver;
        private readonly IWindowManager _windowManager;
        private readonly IHmiProject _hmiProject;
        private readonly Torvoto.Services.IEventAggregator _eventAggregator;

        private Transaction _transaction;

        private FontStyleItemInfo _currentFontStyleItem;

        public FontStyleItemInfo CurrentFontStyleItem
        {
            get { return _currentFontStyleItem; }
            set
            {
                if (value == _currentFontStyleItem)
                    return;
                _currentFontStyleItem = value;

                NotifyOfPropertyChange(() => CurrentFontStyleItem);
                // CanEdit is computed from the selection, so changing the selection must also
                // announce it.
                NotifyOfPropertyChange(() => CanEdit);
            }
        }


        private bool _canEdit;

        public bool CanEdit
        {
            get { return CurrentFontStyleItem != null; }
            set
            {
                if (value == _canEdit)
                    return;
                _canEdit = value;

                NotifyOfPropertyChange(() => CanEdit);
            }
        }

        private bool _canRemoveAll;

        public bool CanRemoveAll
        {
            // False when Model is null, because the lifted comparison of null with 0 is false. The
            // getter reads the list count, so the methods that change the count raise this
            // notification themselves.
            get { return Model?.FontStyleItems.Count > 0; }
            set
            {
                if (value == _canRemoveAll)
                    return;
                _canRemoveAll = value;

                NotifyOfPropertyChange(() => CanRemoveAll);
            }
        }


        private bool _isCloseAndSelect;

        public bool IsCloseAndSelect
        {
            get => _isCloseAndSelect;
            set
            {
                if (value == _isCloseAndSelect)
                    return;
                _isCloseAndSelect = value;

                NotifyOfPropertyChange(() => IsCloseAndSelect);
                // CloseContent's getter is computed from this flag, so its binding is refreshed
                // here.
                NotifyOfPropertyChange(()=>CloseContent);
            }
        }


        private string _closeContent;
        public string CloseContent
        {
            // Picks the select-and-quit text in picker mode and the plain close text otherwise.
            get => IsCloseAndSelect
                ? StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_SelectAndQuit}")
                : StringParser.Parse("${res:AddressLabel_CloseButtonText}");

            set
            {
                if (value == _closeContent)
                    return;
                _closeContent = value;

                NotifyOfPropertyChange(() => CloseContent);
            }
        }


        #region ctors

        public FontStyleLibraryViewModel([NotNull] IDependencyResolver resolver,
            [NotNull] Torvoto.Services.IEventAggregator eventAggregator,
            [NotNull] IWindowManager windowManager)
        {
            _resolver = resolver ?? throw new System.ArgumentNullException("resolver");
            _eventAggregator = eventAggregator ?? throw new System.ArgumentNullException("eventAggregator");
            _windowManager = windowManager ?? throw new System.ArgumentNullException("windowManager");
            // The current project is captured once, at construction; Confirm uses its directory
            // for the save path.
            _hmiProject = HmiServices.ProjectService.CurrentProject;
            DisplayName = StringParser.Parse("${res:FontStyleLib_FontStyleLib}");
        }

        #endregion

        private void AddBuildFontItem()
        {
            // Queues a FontStyleChange build item after each confirmed change.
            BuildQueueService.AddBuildItem(BuildItemType.FontStyleChange);
        }

        public void New()
        {
            // The new item joins the list before the edit dialog opens, and any result other than
            // true removes it again.
            FontStyleItemInfo data = Model.FontStyleItems.AddNew();
            FontStyleItemViewModel viewModel = _resolver.Resolve<FontStyleItemViewModel>();
            viewModel.Model = data;
            var windowResult = _windowManager.ShowDialog(viewModel, null,
                WindowManagerSettings.DefaultShowDialogSettings);
            if (windowResult != true)
            {
                Model.FontStyleItems.Remove(data);
            }
            else
            {
                // On success the new item becomes the selection and a build is queued.
                CurrentFontStyleItem = data;
                AddBuildFontItem();
            }

            // The item count may have changed, so clear-all availability is announced again.
            NotifyOfPropertyChange(() => CanRemoveAll);
        }

        public void Update()
        {
            // With nothing selected there is nothing to edit.
            if (CurrentFontStyleItem == null)
                return;

            FontStyleItemViewModel viewModel = _resolver.Resolve<FontStyleItemViewModel>();
            viewModel.Model = CurrentFontStyleItem;
            var windowResult = _windowManager.ShowDialog(viewModel, null,
                WindowManagerSettings.DefaultShowDialogSettings);
            if (windowResult == true)
            {
                // Listeners receive the edited style's name only when the edit dialog returned
                // true.
                _eventAggregator.Publish(new FontStyleItemChangedMessage()
                {
                    FontStyleName = CurrentFontStyleItem.Name
                });
                AddBuildFontItem();
            }
        }

        public void Delete()
        {
            if (MessageService.AskQuestion(
                StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AreYouSureToRemoveItem}"),
                StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.RemoveItem}")))
            {
                // Selection moves to the previous item. Removing the item at index 3 selects the
                // one now at 2, while removing the first item selects the new first item, if any
                // remain.
                int index = Model.FontStyleItems.IndexOf(CurrentFontStyleItem) - 1;
                if (index < 0)
                    index = 0;
                Model.FontStyleItems.Remove(CurrentFontStyleItem);
                // Guards the index against a list that became shorter or empty after the removal.
                if (Model.FontStyleItems.Count > index)
                {
                    CurrentFontStyleItem = Model.FontStyleItems[index];
                }

                AddBuildFontItem();
            }

            NotifyOfPropertyChange(() => CanRemoveAll);
        }

        public void DeleteAll()
        {
            // An empty library skips the confirmation prompt entirely.
            if (Model.FontStyleItems.Count == 0)
                return;
            if (MessageService.AskQuestion(StringParser.Parse("${res:TextLibrary_ClearAll_Hint}"),
                StringParser.Parse("${res:TextLib.View.DeleteTextItem.Hint}")))
            {
                // Items are cleared only after the user confirms.
                Model.FontStyleItems.Clear();
                AddBuildFontItem();
            }

            NotifyOfPropertyChange(() => CanRemoveAll);
        }

        public override void Confirm()
        {
            // The library data is written to Global\FontStyleLibInfo.cfg under the project
            // directory before the base confirmation runs.
            var path = Path.Combine((string)_hmiProject.ProjectInformation.ProjectDirectory, @"Global\FontStyleLibInfo.cfg");
            Model.Data.Save(path);

            base.Confirm();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
            // Opened once per dialog instance; OnDeactivate ends it when the dialog closes.
            _transaction = Transaction.Begin("Begin Edit Font Style Library...", false);
        }


        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                // Only an explicit true result commits. False or null disposes the transaction and
                // reloads the model from its stored data, which also refreshes every binding.
                if (DialogResult == true)
                {
                    _transaction.Commit();
                }
                else
                {
                    _transaction.Dispose();
                    Model?.Reload();
                }
            }
        }
    }
}
