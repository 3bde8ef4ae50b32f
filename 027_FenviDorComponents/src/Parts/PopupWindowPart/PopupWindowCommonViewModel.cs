/*
 * Backs the common tab of the popup-window editor. It exposes the model's window type, popup
 * on/off state, variable window ID, address memos and title text as bindable properties, and keeps
 * the list of basic windows for the window-number selection. Model changes are relayed to the
 * computed properties only while the view is open, because the handler is attached in OnViewOpened
 * and detached in OnViewClosed. Locate handles a Title frame itself by opening the title dialog
 * and passing the remaining frames to it; all other frames go to the base class. CreateBasicWindow
 * adds a window through the project's window service, reloads the list and selects the new window.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using ContinuousLinq;
using Csla.Core;
using Torvoto.Core;
using FenviDor.Asynchronous;
using FenviDor.Components.DataSource;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Services;
using FenviDor.HMI;
using FenviDor.HMI.Controls;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;
using FenviDor.View;
using ICSharpCode.Core;
using System.Threading.Tasks;
using System.Threading;
using StringParser = ICSharpCode.Core.StringParser;
using WindowManager = FenviDor.Services.Fs.WindowManager;

namespace FenviDor.Components.Parts.PopupWindowPart
{
  /// <summary>
  /// 公共窗口部件视图视图模型
  /// </summary>
  public class PopupWindowCommonViewModel : ScreenBase<PopupWindowCommonInfo>
  {
        /// <summary>
        /// Source of the window-number choices. The constructor and CreateBasicWindow both fill it
        /// with the empty-Guid entry removed.
        /// </summary>
        public HMIWindowsNameCollection BasicWins { get; set; }

        /// <summary>
        /// Loads the window list without the empty-Guid entry. A stored window number that is no
        /// longer in the list falls back to the first remaining window. If the list is empty,
        /// the stored window number is kept.
        /// </summary>
        public PopupWindowCommonViewModel(PopupWindowCommonInfo info)
  {
    this.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.DisplayName}");
    Model = info;
    BasicWins = HMIWindowsNameCollection.Fetch();

    BasicWins.RemoveItem(Guid.Empty);

    if (!BasicWins.ContainsKey(Model.PopupWindowNumber) && BasicWins.Count > 0)
    {
      Model.PopupWindowNumber = BasicWins[0].Key;
    }
    // Rules are checked after PopupWindowNumber may have been reassigned, so validation sees the
    // adjusted value.
    Model.CheckRules();
  }

    protected override void OnViewOpened()
    {
      base.OnViewOpened();
      // This handler is paired with the removal in OnViewClosed, so while the view is closed the
      // model keeps no reference to it.
      this.Model.PropertyChanged += Model_PropertyChanged;
    }

    protected override void OnViewClosed()
    {
      base.OnViewClosed();
      this.Model.PropertyChanged -= Model_PropertyChanged;
    }

    /// <summary>
    /// Maps a changed model property to the computed property that reads it. For example, a
    /// SizeAddress change raises WindowSizeMemo, and a WindowType change raises HelpContextKey.
    /// TabName is not raised here; the IsBitTrigger and IsWordSetting setters raise it themselves.
    /// </summary>
    void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == PopupWindowCommonInfo.PopupWindowIDProperty.Name)
      {
        NotifyOfPropertyChange(() => this.PopupWindowIDMemo);
      }
      else if (e.PropertyName == PopupWindowCommonInfo.SizeAddressProperty.Name)
      {
        NotifyOfPropertyChange(() => this.WindowSizeMemo);
      }
      else if (e.PropertyName == PopupWindowCommonInfo.PositionAddressProperty.Name)
      {
        NotifyOfPropertyChange(() => this.WindowPositionMemo);
      }
      else if (e.PropertyName == PopupWindowCommonInfo.WindowTypeProperty.Name) {
        NotifyOfPropertyChange(() => this.HelpContextKey);
      }
    }

    protected override object CreateView()
    {
      return new PopupWindowCommonView();
    }

    public bool IsBitTrigger
    {
      get { return this.Model.WindowType == PopupWindowType.BitTrigger; }
      set
      {
        // Setting false does nothing. The type changes only when this property or IsWordSetting is
        // set to true.
        if (value)
        {
          this.Model.WindowType = PopupWindowType.BitTrigger;
          NotifyOfPropertyChange(() => this.TabName);
          this.Model.CheckRules();  // 切换字窗口/位窗口, 窗口编号列表会重新计算基本窗口个数;
        }
      }
    }

    public bool IsWordSetting
    {
      get { return this.Model.WindowType == PopupWindowType.WordSetting; }
      set
      {
        if (value)
        {
          this.Model.WindowType = PopupWindowType.WordSetting;
          NotifyOfPropertyChange(() => this.TabName);
          this.Model.CheckRules();
        }
      }
    }

    public bool IsPopupOn
    {
      get { return this.Model.IsPopupOn; }
      set
      {
        // Like IsPopupOff, a false value is ignored, so only selecting this option writes to the
        // model.
        if (value)
        {
          this.Model.IsPopupOn = value;
        }
      }
    }

    public bool IsPopupOff
    {
      get { return !this.Model.IsPopupOn; }
      set
      {
        if (value)
        {
          // Inside this branch !value is always false, so selecting Off sets IsPopupOn to false.
          this.Model.IsPopupOn = !value;
        }
      }
    }

    public bool IsUseVariableWindowID
    {
      get { return this.Model.IsUseVariableWindowID; }
      set
      {
        // IsNotUseVariableWindowID is computed and has no setter, so its change is raised here by
        // hand.
        this.Model.IsUseVariableWindowID = value;
        NotifyOfPropertyChange(() => this.IsNotUseVariableWindowID);
      }
    }

    public bool IsNotUseVariableWindowID
    {
      get { return !this.Model.IsUseVariableWindowID; }
    }

    public string PopupWindowIDMemo
    {
      get
      {
        // Returns an empty string when no address is set. Otherwise the resource format is filled
        // with register abbreviation 0 of PopupWindowID.
        if (!string.IsNullOrEmpty(Model.PopupWindowID.Abbreviation))
        {
          string strFormat = StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.PopupWindowIDMemo}");
          return string.Format(strFormat, this.Model.PopupWindowID.GetRegAbbreviation(0));
        }

        else
        {
          return "";
        }
      }
    }

    // 在INotifyPropertyChanged中不支持依赖属性的引用即计算属性类型
    public string TabName
    {
      get
      {
        if (this.Model.WindowType == PopupWindowType.BitTrigger)
        {
          return StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.TabNameBit}");
        }
        else
        {
          return StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.TabNameWord}");
        }
      }
    }

    public string WindowPositionMemo
    {
      get
      {
        if (!string.IsNullOrEmpty(Model.PositionAddress.Abbreviation))
        {
          string firstLine = StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.WindowPositionMemo1}");
          string secondLine = StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.WindowPositionMemo2}");
          // Builds two lines joined by a newline. The first is formatted with register 0 of the
          // position address and the second with register 1.
          return string.Format(firstLine, Model.PositionAddress.GetRegAbbreviation(0)) + "\n"
                 + string.Format(secondLine, Model.PositionAddress.GetRegAbbreviation(1));
        }
        else
        {
          return "";
        }
      }
    }

    public string WindowSizeMemo
    {
      get
      {
        if (!string.IsNullOrEmpty(Model.SizeAddress.Abbreviation))
        {
          string firstLine = StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.WindowSizeMemo1}");
          string secondLine = StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.WindowSizeMemo2}");
          // Uses the same two-line layout as WindowPositionMemo, with registers 0 and 1 of the
          // size address.
          return string.Format(firstLine, Model.SizeAddress.GetRegAbbreviation(0)) + "\n"
                 + string.Format(secondLine, Model.SizeAddress.GetRegAbbreviation(1));
        }
        else
        {
          return "";
        }
      }
    }

    public string TitleText
    {
      get
      {
        // The title is resolved in the currently selected language.
        LanguageInfo selectedLanguageInfo = AppService.Invoke<LanguageInfo>(
          "GetCurrentLanguageInfo");
        // A Label title keeps its per-language text in the model. Otherwise the title is looked up
        // in the text library by TextLibID. A missing entry at any step yields an empty string.
        if (Model.Title.Type == TitleSettingType.Label)
        {
          TitleSettingContentInfo content = Model.Title.TitleSettingContentInfos.FirstOrDefault(
            o => o.LanguageSN == selectedLanguageInfo.SN);
          if (content != null)
          {
            return content.LabelContent;
          }
          else
          {
            return "";
          }
        }
        else
        {
          var textItemInfo = AppService.Invoke<TextItemInfo>(
            "HMI.GetTextItemInfoById", Model.Title.TextLibID);
          if (textItemInfo != null)
          {
            // Only TextStatusInfos[0] is read, so the title shows the text of the first status.
            var content = textItemInfo.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(
                o => o.LanguageSN == selectedLanguageInfo.SN);
            if (content != null)
            {
              return content.LanguageText;
            }
            else
            {
              return "";
            }
          }
          else
          {
            return "";
          }
        }
      }
    }


    public void PopupTitleSetting()
    {
      SettingTitle();
    }
    // 窗口标题弹出设置
    public void SettingTitle()
    {
      IWindowManager wm = IoC.Get<IWindowManager>();
      TitleSettingViewModel titleSetting = new TitleSettingViewModel(Model.Title);
      // The orientation options are hidden in this dialog.
      titleSetting.OrientationVisibility = Visibility.Collapsed;
      titleSetting.DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.PopupWindowPart.SettingTitle}");
      wm.ShowDialog(titleSetting);
      // The dialog edits Model.Title. TitleText is raised after ShowDialog returns so the
      // displayed title picks up those edits.
      NotifyOfPropertyChange(() => this.TitleText);
    }

        public override Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Only a Title frame at the head of the queue is handled here. The frame is consumed,
            // the dialog is posted to the message loop without waiting, and the rest of the
            // context is located inside the dialog's view model.
            if (locatingContext.HasFrame && (locatingContext.Peek<IdentityLocationFrame>() == PopupWindowCommonLocationTable.Title))
            {
                locatingContext.Dequeue<IdentityLocationFrame>();
                var vm = new TitleSettingViewModel(Model.Title);
                MessageLoop.InvokeAsyncAndForget(() => WindowManager.ShowDialog(vm));
                return vm.Locate(locatingContext, token, errorCallback);
            }
            return base.Locate(locatingContext, token, errorCallback);
        }
        public string HelpContextKey
        {
            get
            {
                // Gives the help key for each window type; any other type gives null.
                switch (Model.WindowType)
                {
                    case PopupWindowType.BitTrigger: return "BitWindow";
                    case PopupWindowType.WordSetting: return "WordWindow";
                    default: return null;
                }
            }
        }

        public void CreateBasicWindow()
        {
            var guid = (HmiServices.ProjectService.CurrentProject?.Services).WindowService.CreateBasicWindow();
       
            // An empty Guid means no window was created, and nothing changes.
            if (guid != Guid.Empty)
            {
                //刷新窗口编号列表
        
                BasicWins = HMIWindowsNameCollection.Fetch();

                // The empty-Guid entry is removed again, as in the constructor. Because BasicWins
                // is now a new instance, the change is raised so the binding picks it up.
                BasicWins.RemoveItem(Guid.Empty);
                NotifyOfPropertyChange(() => BasicWins);

                //选中当前新建的基本窗口编号
                this.Model.PopupWindowNumber = guid;
                //刷新相关属性
                NotifyOfPropertyChange(() => this.Model.PopupWindowNumber);
            }
        }
    }
}
