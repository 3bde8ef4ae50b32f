/*
 * Edits the table drawing and printing settings of a TableDrawingInfo. The constructor fetches the
 * window list, stores the two display flags and runs the printing settings' rules once.
 * HeaderCreateBasicWindow and FooterCreateBasicWindow ask the project's window service for a new
 * basic window. If they get a non-empty id, they refetch the window list so it includes the new
 * window, assign the id to the header or footer, and refresh the printing settings.
 */
using System;
using FenviDor.View;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.HMI.DataSource;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Models;
using System.Linq.Expressions;


namespace FenviDor.Components.Parts
{
    public class TableDrawingViewModel : ScreenBase<TableDrawingInfo>
    {
        #region  构造函数
        public TableDrawingViewModel(TableDrawingInfo model, bool isShowPrintSetting = false, bool isShowCaculating = false)
        {
            
            this.DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Components.TableDrawingViewModel.DisplayName}");
            this.Model = model;
            // The list comes from FetchWithEmptyWindow and is refetched whenever a window is
            // created.
            WindowCollection = WindowCollection.FetchWithEmptyWindow();
            IsShowCaculating = isShowCaculating;
            IsShowPrintSetting = isShowPrintSetting;
            // The rules are checked up front so that the printing settings' rule state is current
            // before the view first binds to it.
            model.PrinttingSettingInfo.CheckRules();
        }
        #endregion
        #region 属性
        /// <summary>
        /// 控制 打印界面显示与否
        /// </summary>
        public bool IsVisible
        {
            // No backing field is used: the value lives in Model.IsEnabled. The setter notifies
            // even when the value is unchanged.
            get { return this.Model.IsEnabled; }
            set
            {
                this.Model.IsEnabled = value;
                this.NotifyOfPropertyChange(() => IsVisible);
            }
        }
        /// <summary>
        /// 窗体显示的集合
        /// </summary>
        public WindowCollection WindowCollection { get; private set; }
        /// <summary>
        /// 是否显示打印设置
        /// </summary>
        private bool _isShowPrintSetting;
        public bool IsShowPrintSetting 
        {
            get { return _isShowPrintSetting; }
            set
            {
                // Assigning the same value returns early without a notification; IsShowCaculating
                // below follows the same rule.
                if (value == _isShowPrintSetting)
                    return;
                _isShowPrintSetting = value;
                this.NotifyOfPropertyChange(() => IsShowPrintSetting);
            }
        }
        private bool _isShowCaculating;
        public bool IsShowCaculating
        {
            get { return _isShowCaculating; }
            set 
            {
                if (value == _isShowCaculating)
                    return;
                _isShowCaculating = value;
                this.NotifyOfPropertyChange(() => IsShowCaculating);
            }
        }
        #endregion


        protected override object CreateView()
        {
            return new TableDrawingView();
        }

        #region HelpContextKey

        public string HelpContextKey
        {
            get { return "TableStyle"; }
        }

        #endregion

        #region 创建窗体
        /// <summary>
        /// 页首新建窗体
        /// </summary>
        public void HeaderCreateBasicWindow()
        {
            var windowId = (HmiServices.ProjectService.CurrentProject?.Services).WindowService.CreateBasicWindow(); 
            // Guid.Empty means no window was created, and then the collection and settings are
            // left untouched.
            if (windowId != Guid.Empty)
            {
                // The list is refetched and announced before the id is assigned, so the new window
                // is already in the collection when HeaderWindow changes to it.
                this.WindowCollection = WindowCollection.FetchWithEmptyWindow();
                NotifyOfPropertyChange(()=>WindowCollection);
                Model.PrinttingSettingInfo.HeaderWindow = windowId;
                NotifyOfPropertyChange(() => Model.PrinttingSettingInfo.HeaderWindow);
                // Refresh runs on the printing settings after the new header id is set.
                Model.PrinttingSettingInfo.Refresh();
            }
        }
        /// <summary>
        /// 页尾创建新建窗体
        /// </summary>
        public void FooterCreateBasicWindow()
        {
            // Mirrors HeaderCreateBasicWindow, but the new id goes to FooterWindow.
            var windowId = (HmiServices.ProjectService.CurrentProject?.Services).WindowService.CreateBasicWindow();
            if (windowId != Guid.Empty)
            {
                this.WindowCollection = WindowCollection.FetchWithEmptyWindow();
                NotifyOfPropertyChange(() => WindowCollection);
                Model.PrinttingSettingInfo.FooterWindow = windowId;
                NotifyOfPropertyChange(() => Model.PrinttingSettingInfo.FooterWindow);
                Model.PrinttingSettingInfo.Refresh();
            }
        }

        #endregion
    }
}
