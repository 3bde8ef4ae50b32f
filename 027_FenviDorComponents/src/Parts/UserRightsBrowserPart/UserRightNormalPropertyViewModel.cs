/*
 * Holds the "normal" settings page of a user-rights browser part and keeps its model in line with
 * the project's language list. The constructor clamps the display language, fills or prunes every
 * localized list, and picks a default window. OnInitialize then builds and activates a child
 * browse-mode view model and subscribes to changes in the language list, which re-run the same
 * alignment until a closing deactivation unsubscribes. Up, Down and Default reorder the model's
 * user-rights items around SelectedIndex. The font commands open a modal font dialog for the font
 * that matches the current display language.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using FenviDor.Asynchronous;
using FenviDor.Components.DataSource;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.Normal.Item;
using FenviDor.Hmi.Models.Components.Parts.UserRightsBrowserPart.QueryProperty;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;

namespace FenviDor.Components.Parts.UserRightsBrowserPart
{
    /// <summary>
    /// 标准
    /// </summary>
    public sealed class UserRightNormalPropertyViewModel : ConductorWithModel<object, UserRightsNormalPropertyInfo>, ILocator
    {
        #region Fields

        /// <summary>
        /// The project's language list. AdjustList keys entries by each language's SN, while the
        /// font fallbacks index this list at DisplayLanguage - 1, so DisplayLanguage is used as a
        /// 1-based position.
        /// </summary>
        private readonly LanguageInfoCollection _langInfoList;
        /// <summary>
        /// Starts at -1 (no selection); the SelectedIndex setter never stores -1, so after the
        /// first real selection it keeps a non-negative value.
        /// </summary>
        private int _secectedIndex;

        #endregion

        #region Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="model"></param>
        public UserRightNormalPropertyViewModel(UserRightsNormalPropertyInfo model)
        {
            _secectedIndex = -1;
            this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.UserRightsBrowserPart.NormalTitle}");
            _langInfoList = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo.LanguageInfos;
            WindowsNumberCollection = WindowsNumberCollection.Fetch();
            MouseActionTypes = MouseActionTypesCollection.Fetch();
            ///cf Bug44546,确保下拉选择菜单什么的都不为空
            Model = model;
            // Runs after Model is assigned because Adjust reads and writes Model's language and
            // localized lists.
            Adjust();
            // With no windows available, Model.Window is left as it came in.
            if (WindowsNumberCollection.Count == 0)
            {
                return;
            }

            // Only an unset window (Guid.Empty) is replaced by the first entry's key; an existing
            // choice is kept.
            if (Model.Window == default(Guid))
                Model.Window = WindowsNumberCollection.First().Key;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Set in OnInitialize; the reference check skips the change notification when the same
        /// instance is assigned again.
        /// </summary>
        public BrowserModeViewModel BrowseModeView
        {
            get { return _browseModeView; }
            set
            {
                if (ReferenceEquals(value, _browseModeView))
                    return;
                _browseModeView = value;
                NotifyOfPropertyChange(() => BrowseModeView);
            }
        }

        public WindowsNumberCollection WindowsNumberCollection { get; set; }

        public MouseActionTypesCollection MouseActionTypes { get; set; }

        /// <summary>
        /// Incoming -1 is dropped, so the stored index keeps its last position. Up and Down
        /// therefore still read the original slot after their RemoveAt, even if a bound list
        /// reports -1 in between. Each change also re-raises CanUp and CanDown.
        /// </summary>
        public int SelectedIndex
        {
            get { return _secectedIndex; }
            set
            {
                if (value == -1)
                    return;
                _secectedIndex = value;
                NotifyOfPropertyChange(() => SelectedIndex);
                NotifyOfPropertyChange(() => CanDown);
                NotifyOfPropertyChange(() => CanUp);
            }
        }

        /// <summary>
        /// With IsListFontSameAsTitle on, the table font is looked up in the title fonts; otherwise
        /// in the table fonts. Either way, a missing entry falls back to the language's own font,
        /// e.g. DisplayLanguage 2 uses _langInfoList[1].FontInfo.
        /// </summary>
        public FontInfo TableFont
        {
            get
            {
                if (Model.IsListFontSameAsTitle)
                {
                    LocalizedTitleFontItem item =
                        Model.TitleFontCollection.FirstOrDefault<LocalizedTitleFontItem>(t => t.Key == Model.DisplayLanguage);
                    return item != null ? item.Value : _langInfoList[Model.DisplayLanguage - 1].FontInfo;
                }
                else
                {
                    LocalizedTitleFontItem item =
                        Model.TableFontCollection.FirstOrDefault<LocalizedTitleFontItem>(t => t.Key == Model.DisplayLanguage);
                    return item != null ? item.Value : _langInfoList[Model.DisplayLanguage - 1].FontInfo;
                }
            }
        }

        /// <summary>
        /// Same lookup as TableFont, always against the title fonts.
        /// </summary>
        public FontInfo TitleFont
        {
            get
            {
                LocalizedTitleFontItem item =
                    Model.TitleFontCollection.FirstOrDefault<LocalizedTitleFontItem>(t => t.Key == Model.DisplayLanguage);
                return item != null ? item.Value : _langInfoList[Model.DisplayLanguage - 1].FontInfo;
            }
        }

        #endregion

        #region Overrides

        protected override void OnInitialize()
        {
            base.OnInitialize();
            if (Model == null)
                return;

            // Without a current project or its services, no browse-mode child is created and no
            // language subscription is made.
            var serviceContainer = HmiServices.ProjectService.CurrentProject?.Services;
            if (serviceContainer == null)
                return;

            this.BrowseModeView = Torvoto.Infrastructure.IoC.Resolve<BrowserModeViewModel>();
            // Loads the browse settings from Model.BrowseMode using the project's device and
            // address-label services, then turns off four browse-mode features for this page.
            this.BrowseModeView.Model = Torvoto.Infrastructure.IoC.Resolve<BrowseModeInfo>()
                .Load(this.Model.BrowseMode, serviceContainer.DeviceService, serviceContainer.AddressLabelService);
            this.BrowseModeView.CanBrowserAddress = false;
            this.BrowseModeView.CanColumnHiddenAddress = false;
            this.BrowseModeView.CanIgnoreScrollBarHeight = false;
            this.BrowseModeView.DisplayShowCheckBox = false;
            this.ActivateItem(this.BrowseModeView);

            // Paired with the removal in OnDeactivate; a deactivation without close keeps the
            // handler attached.
            _langInfoList.CollectionChanged += LangInfoList_CollectionChanged;
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
                _langInfoList.CollectionChanged -= LangInfoList_CollectionChanged;
        }

        public override object GetView(object context = null)
        {
            return new UserRightNormalPropertyView();
        }

        #endregion

        public void LanguageChanged()
        {
        }

        /// <summary>
        /// True for indices 1 to 3, so Up moves an item within the first four positions.
        /// </summary>
        public bool CanUp => SelectedIndex > 0 && SelectedIndex <= 3;

        /// <summary>
        /// Moves the selected item one slot earlier by remove-then-insert, e.g. index 2 goes to 1
        /// and SelectedIndex becomes 1.
        /// </summary>
        public void Up()
        {
            UserRightsItem tempPeople = Model.UserRightsItems[SelectedIndex];
            Model.UserRightsItems.RemoveAt(SelectedIndex);
            Model.UserRightsItems.Insert(SelectedIndex - 1, tempPeople);
            this.SelectedIndex -= 1;
        }

        /// <summary>
        /// True for indices 0 to 2, so Down can place an item at index 3 at most.
        /// </summary>
        public bool CanDown => SelectedIndex < 3 && SelectedIndex >= 0;

        public void Down()
        {
            UserRightsItem tempPeople = Model.UserRightsItems[SelectedIndex];
            Model.UserRightsItems.RemoveAt(SelectedIndex);
            Model.UserRightsItems.Insert(SelectedIndex + 1, tempPeople);
            this.SelectedIndex += 1;
        }

        /// <summary>
        /// Restores the default order by taking a snapshot with Clone, clearing the live collection
        /// and re-adding the snapshot sorted by DefaultIndex. The snapshot is needed because Clear
        /// empties the collection being rebuilt.
        /// </summary>
        public void Default()
        {
            UserRightsItemCollection items = Model.UserRightsItems.Clone();
            Model.UserRightsItems.Clear();
            foreach (UserRightsItem item in items.OrderBy(t=>t.DefaultIndex))
            {
                Model.UserRightsItems.Add(item);
            }
        }

        /// <summary>
        /// Moves the caret back to the start of the text when a text box loses focus.
        /// </summary>
        public void TextBoxLostFocus(object sender, EventArgs args)
        {
            if (sender is TextBox txtBox)
                txtBox.SelectionStart = 0;
        }

        /// <summary>
        /// Only when the table font follows the title font are the title fonts copied over the
        /// table fonts.
        /// </summary>
        public void ApplyResualt()
        {
            if (!Model.IsListFontSameAsTitle)
                return;
            SetSameFont();
        }

        public void SetTitleFont()
        {
            SetFont(TitleFont);
        }

        public void SetTableFont()
        {
            SetFont(TableFont);
        }

        public void SetSameFont()
        {
            if (Model == null || Model.TitleFontCollection == null)
                return;
            // Replaces the table fonts with a clone of the title fonts rather than sharing the
            // same collection.
            Model.TableFontCollection = Model.TitleFontCollection.Clone();
        }

        public void OpenTextLibAndSelectTextItem()
        {
            // A null result leaves the selected item untouched.
            var textItem = TextLibService.OpenTextLibAndReturnUserSelected(null);
            if (textItem == null)
                return;

            // Assigning Guid.Empty first means the next assignment always changes the value, even
            // when the user picks the id already set.
            Model.UserRightsItems[SelectedIndex].TitleDescriptionId = Guid.Empty;
            Model.UserRightsItems[SelectedIndex].TitleDescriptionId = textItem.Id;
        }

        /// <summary>
        /// 两个滚动条配置相关
        /// </summary>
        public void ScrollBar()
        {
            // Keeps at least one of touch gesture or scroll bar switched on; if both are off,
            // touch gesture is turned back on.
            if (!Model.UseTouchGesture && !Model.UseScrollBar)
                Model.UseTouchGesture = true;
        }

        public void DelimitScreen()
        {
            // Same rule as ScrollBar, but the scroll bar is the one turned back on.
            if (!Model.UseTouchGesture && !Model.UseScrollBar)
                Model.UseScrollBar = true;
        }

        #region private method

        /// <summary>
        /// Shows a modal font dialog for the given FontInfo and returns only after the dialog
        /// closes; showColor is passed through to the dialog.
        /// </summary>
        private static void SetFont(FontInfo info, bool showColor = true)
        {
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            var theViewModel = new FontSettingViewModel(info, true, showColor)
            {
                DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.OperateLogPart.OperateLogNormalView_SetFont}")
            };

            // Once the font view is attached, its hosting window is made non-resizable.
            theViewModel.ViewAttached += (sender, e) =>
            {
                var theView = e.View as FontSettingView;
                if (theView == null)
                    return;
                if (theView.Parent is Window window)
                    window.ResizeMode = ResizeMode.NoResize;
            };

            windowManager.ShowDialog(theViewModel);
        }

        private BrowserModeViewModel _browseModeView;

        /// <summary>
        /// Clamps DisplayLanguage to the language count: with 3 languages, 5 becomes 3 and 0
        /// becomes 1. It then aligns the table fonts, the title fonts and each item's title
        /// descriptions with the current languages.
        /// </summary>
        private void Adjust()
        {
            LanguageInfoCollection langInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo
                .LanguageInfos;

            if (Model.DisplayLanguage > langInfos.Count)
                Model.DisplayLanguage = langInfos.Count;
            else if (langInfos.Count > 0 && Model.DisplayLanguage == 0)
                Model.DisplayLanguage = 1;

            AdjustList(Model.TableFontCollection);
            AdjustList(Model.TitleFontCollection);
            foreach (UserRightsItem item in Model.UserRightsItems)
            {
                AdjustList(item.TitleDescribeCollection);
            }
        }

        /// <summary>
        /// Re-aligns the model after the language list changes and raises a change for Model so
        /// bindings re-read it.
        /// </summary>
        private void LangInfoList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (Model == null)
                return;
            Adjust();
            NotifyOfPropertyChange(() => Model);
        }

        /// <summary>
        /// First adds an entry for each language SN that is missing, using an empty string,
        /// Guid.Empty or a clone of the language's font depending on T. Any other T gets nothing
        /// added. It then removes entries whose key matches no language. Example: languages {1, 2}
        /// and keys {1, 3} give keys {1, 2}.
        /// </summary>
        private void AdjustList<TP, T>(ILocalizedList<TP, T> list)
        {
            LanguageInfoCollection langInfos = FsProjectService.CurrentProject.HMIConfigInfo.LanguageConfigInfo
                .LanguageInfos;

            foreach (LanguageInfo langInfo in langInfos)
            {
                if (list.ContainsKey(langInfo.SN))
                    continue;
                if (typeof(T) == typeof(string))
                    ((ILocalizedList<TP, string>) list).Add(langInfo.SN, string.Empty);
                else if (typeof(T) == typeof(Guid))
                    ((ILocalizedList<TP, Guid>) list).Add(langInfo.SN, Guid.Empty);
                else if (typeof(T) == typeof(FontInfo))
                    ((ILocalizedList<TP, FontInfo>) list).Add(langInfo.SN, langInfo.FontInfo.Clone());
            }

            for (int i = 0; i < list.Count; i++)
            {
                if (langInfos.Any(langInfo => langInfo.SN == list[i].Key))
                    continue;
                list.Remove(list[i]);
                // Steps back because Remove shifts the next entry into slot i.
                --i;
            }
        }

        #endregion

        #region Implementation of IHelpable

        /// <inheritdoc />
        public string HelpContextKey => "UserPrivilege";

        #endregion

        /// <summary>
        /// A non-empty id means a window was created: the window list is re-fetched and the new
        /// window becomes the model's choice.
        /// </summary>
        public void CreateBasicWindow()
        {
            Guid result = (HmiServices.ProjectService.CurrentProject?.Services).WindowService.CreateBasicWindow();
            if (result != Guid.Empty)
            {
                this.WindowsNumberCollection = WindowsNumberCollection.Fetch();
                this.NotifyOfPropertyChange(() => this.WindowsNumberCollection);
                this.Model.Window = result;
                this.NotifyOfPropertyChange(() => this.Model.Window);
            }
        }

        #region Implementation of ILocator

        /// <inheritdoc />
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Nothing to locate on this view model, so the task completes at once.
            return TaskExtensions.FromResult();
        }

        #endregion

    }
}
