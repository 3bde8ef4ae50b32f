using System;
using System.ComponentModel;
using System.Linq;
using FenviDor;
using FenviDor.Hmi.Window;
using FenviDor.View;
using FenviDor.Hmi.Services;

namespace FenviDor.HMI.Window
{
    /// <summary>
    /// ActionAndFunctionEditViewModel
    /// </summary>
    public class ActionAndFunctionEditViewModel : DialogScreenBase<HMIWindowAction>
    {
        private int _currentItemIndex;


        public ActionTypeCollection ActionTypes { get; set; }

        /// <summary>
        /// switch Page
        /// </summary>
        public SwitchPageTypeCollection SwitchPages { get; set; }

        public int CurrentItemIndex
        {
            get
            {
                return _currentItemIndex;
            }

            set
            {
                // Negative values are ignored. A ComboBox reports -1 while its ItemsSource is
                // being replaced, so this keeps the last valid index.
                if (value == this._currentItemIndex || value < 0)
                {
                    return;
                }

                this._currentItemIndex = value;
                this.NotifyOfPropertyChange(() => this.CurrentItemIndex);
            }
        }

        /// <summary>
        /// Ctor
        /// </summary>
        public ActionAndFunctionEditViewModel(HMIWindowAction action, bool IsPopup): base(action)
        {
            this.Model = action;
            action.CheckRules();
            this.ActionTypes = ActionTypeCollection.Fetch();
            this.SwitchPages = SwitchPageTypeCollection.Fetch();
            // This must run after SwitchPages is fetched, because for custom pages the index is
            // looked up in that list.
            this.CurrentItemIndex = this.GetCurrentIndex();
            this.Model.CheckRules();
        }

        /// <summary>
        /// PreviousPage and NextPage always map to positions 0 and 1. CustomPage maps to the position of
        /// the entry whose page key equals the model's SwitchPage. If no entry matches,
        /// FirstOrDefault yields 0.
        /// </summary>
        private int GetCurrentIndex()
        {
            switch (this.Model.SwitchPageType)
            {
                case HMIWindowSwitchPageType.PreviousPage:
                    return 0;
                case HMIWindowSwitchPageType.NextPage:
                    return 1;
                case HMIWindowSwitchPageType.CustomPage:
                    return this.SwitchPages.Where(switchPage => switchPage.Value.Key == this.Model.SwitchPage).Select(switchPage => this.SwitchPages.IndexOf(switchPage)).FirstOrDefault();
                default:
                    throw new InvalidEnumArgumentException("Invalid Enum Type:" + this.Model.SwitchPageType.ToString());
            }
        }

        protected override object CreateView()
        {
            return new ActionAndFunctionEditView();
        }

        /// <summary>
        /// 切换页面类型
        /// </summary>
        public void SwitchPageChanged()
        {
            // The page key and the page type are both taken from the same selected entry, so they
            // stay consistent.
            this.Model.SwitchPage = this.SwitchPages[this.CurrentItemIndex].Value.Key;
            this.Model.SwitchPageType = this.SwitchPages[this.CurrentItemIndex].Key;
        }

        public void CreateBasicWindow()
        {
            // Guid.Empty means no window was created, either because there is no current project
            // or because creation returned empty. In that case nothing below changes.
            Guid newWindowId = HmiServices.ProjectService.CurrentProject?.Services.WindowService.CreateBasicWindow() ?? Guid.Empty;
            if(newWindowId != Guid.Empty)
            {
                // The list is refetched first so that it contains the new window. GetCurrentIndex
                // searches this list after the model is set to CustomPage with the new id.
                this.SwitchPages = SwitchPageTypeCollection.Fetch();
                this.NotifyOfPropertyChange(() => this.SwitchPages);
                this.Model.SwitchPageType = HMIWindowSwitchPageType.CustomPage;
                this.Model.SwitchPage = newWindowId;
                this.CurrentItemIndex = this.GetCurrentIndex();
                this.NotifyOfPropertyChange(() => this.CurrentItemIndex);
            }
        }
    }
}
