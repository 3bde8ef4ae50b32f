/*
 * Conducts the keyboard-settings screen of a numeric/character part around a
 * NumericCharKeyBoardInfo model. OnInitialize resolves a KeyboardConfigViewModel, gives it the
 * model's keyboard child and activates it as the conducted item. It then chooses the keyboard type
 * from OperationAttrib and sets the input-order visibility string. Model and
 * IsInputOrderVisibility must therefore be set before initialization. InitKeyboard writes default
 * pop-up keyboard window ids into the model, and Locate forwards a locating request to the
 * keyboard view.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Components.Parts;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Keyboard;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart.KeyBoardSet;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Components.Parts.NumericCharPart.KeySet;
using FenviDor.Hmi.Device;
using FenviDor.Services.Fs;
using KeyboardType = FenviDor.Hmi.Components.Common.KeyboardType;

namespace FenviDor.Hmi.Components.Parts.NumericChar.KeyBoard
{
    /// <summary>
    /// 数值输入键盘设置ViewModel。
    /// </summary>
    public sealed class NumericCharKeyBoardViewModel : ConductorWithModel<object, NumericCharKeyBoardInfo>, ILocator
    {
        #region 自定义字段

        /// <summary>
        /// 解析器，HMIWizard中。
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// 后台值，表示是否可见，枚举字符串值的(Visible or Hidden)。
        /// </summary>
        private string _useInputOrderVisibility;

        /// <summary>
        /// 后台值，键盘配置视图ViewModel。
        /// </summary>
        private KeyboardConfigViewModel _keyboardConfigView;

        #endregion

        #region 前台属性

        /// <summary>
        /// 表或主从错误信息，供最后验证。
        /// </summary>
        public string ValidationErrorMessages => ModelHelper.GetValidationErrorMessages(Model);

        /// <summary>
        /// Holds the name of a Visibility value as a string; it is filled only in OnInitialize,
        /// from IsInputOrderVisibility.
        /// </summary>
        public string UseInputOrderVisibility
        {
            get
            {
                return _useInputOrderVisibility;
            }

            set
            {
                // Setting the same value again returns early, so the view gets no redundant change
                // notification.
                if (_useInputOrderVisibility == value)
                {
                    return;
                }

                _useInputOrderVisibility = value;
                NotifyOfPropertyChange(() => UseInputOrderVisibility);
            }
        }

        /// <summary>
        /// 获取或设置键盘配置视图ViewModel(最开要初始化)。
        /// </summary>
        public KeyboardConfigViewModel KeyBoardView
        {
            get
            {
                return _keyboardConfigView;
            }

            set
            {
                if (_keyboardConfigView == value)
                {
                    return;
                }

                _keyboardConfigView = value;
                NotifyOfPropertyChange(() => KeyBoardView);
            }
        }

        private OperationAttrib _operationAttrib;
        /// <summary>
        /// 获取或设置数值操作属性。
        /// </summary>
        public OperationAttrib OperationAttrib
        {
            get
            {
                return _operationAttrib;
            }

            set
            {
                if (_operationAttrib == value)
                {
                    return;
                }
                // The change also refreshes IsVisible, which depends on OperationAttrib, and
                // recomputes the keyboard type. If this runs before OnInitialize, KeyBoardView is
                // still null and InitKeyType does nothing; OnInitialize repeats the call later.
                _operationAttrib = value;
                NotifyOfPropertyChange(() => OperationAttrib);
                NotifyOfPropertyChange(() => IsVisible);
                InitKeyType();
            }
        }

        /// <summary>
        /// 获取或设置数值键组合循环 列表。
        /// </summary>
        public NumericCharKeySettingGroupCollection GroupCollection { get; set; }

        /// <summary>
        /// 编辑框是否可见。模板里定义不可见后，将其设置为了可见，和动态数值的显示顺序保持一致。
        /// </summary>
        public bool IsInputOrderVisibility = true;

        #endregion

        #region Ctor 

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericCharKeyBoardViewModel"/> class.
        /// </summary>
        /// <param name="resolver"> 解析器，HMIWizard中。</param>
        public NumericCharKeyBoardViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            DisplayName = StringParser.Parse("${res:FenviDor.Components.Parts.NumericCharKeySettingViewModel.Name}");
            // Supplies the group choices, the pairs 1 to 16, fetched once per view model through
            // the CSLA data portal.
            GroupCollection = NumericCharKeySettingGroupCollection.Fetch();
    }

        #endregion

        #region Form Initialize

        /// <summary>
        /// This method is called once after the instance has been created, but before anything is bound or otherwise used.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            KeyBoardView = _resolver.Resolve<KeyboardConfigViewModel>();
            // The child view edits the model's own keyboard object, not a copy of it, so Model
            // must already be assigned before activation.
            KeyBoardView.Model = Model.KeyBoard;

            ActivateItem(KeyBoardView);

            // Applies the keyboard type now that KeyBoardView exists, covering an OperationAttrib
            // set earlier while the view was still null.
            InitKeyType();

            // The public field is read only here, so changing it after initialization does not
            // alter UseInputOrderVisibility.
            if (IsInputOrderVisibility)
            {
                UseInputOrderVisibility = Visibility.Visible.ToString();
            }
            else
            {
                UseInputOrderVisibility = Visibility.Hidden.ToString();
            }
        }

        /// <summary>
        /// 设置ViewModel的KeyboardType。
        /// </summary>
        private void InitKeyType()
        {
            // Only the input modes set a keyboard type (a character input, the G-code editor's
            // too, a full keyboard); a display mode leaves the current type as it is.
            if (OperationAttrib == OperationAttrib.CharInput)
            {
                if (KeyBoardView != null)
                {
                    KeyBoardView.KeyboardType = KeyboardType.FullKeyboard;
                }
            }
            else if (OperationAttrib == OperationAttrib.NumericInput)
            {
                if (KeyBoardView != null)
                {
                    KeyBoardView.KeyboardType = KeyboardType.ExPotKey;
                }

            }
        }

        #endregion

        #region HMI Functions

        /// <summary>
        /// 设置键盘默认弹出窗口Id。
        /// </summary>
        /// <param name="isNumberEdit">是否可编辑。</param>
        public void InitKeyboard(bool isNumberEdit)
        {
            // Only windows of the Keyboard type in the current project count; the first one is the
            // fallback target.
            var hmiKeyboardList = HmiServices.ProjectService.CurrentProject.Services.WindowService.WindowManager.GetWindows(WindowType.Keyboard);
            var firstKeyboardWindow = hmiKeyboardList.FirstOrDefault();
            if (firstKeyboardWindow == null)
            {
                // With no keyboard window, the pop-up keyboard is turned off and the existing
                // window ids are left as they were.
                Model.KeyBoard.UsePopKeyBoard = SettingPopKey.No;
                return;
            }
            Model.KeyBoard.KeyBoardSetting.CharKeyBoardId = GetKeyboardWindowId(isNumberEdit, firstKeyboardWindow);
            // Both ids receive the result of the same lookup with the same isNumberEdit flag.
            Model.KeyBoard.KeyBoardSetting.NumberKeyBoardId = GetKeyboardWindowId(isNumberEdit, firstKeyboardWindow);
        }

        /// <summary>
        /// 设置键盘默认弹出窗口Id。
        /// </summary>
        /// <param name="isNumberEdit">是否可编辑。</param>
        /// <param name="firstKeyboardWindow">页面窗口信息。</param>
        /// <returns> Guid。</returns>
        private Guid GetKeyboardWindowId(bool isNumberEdit, IWindowInformation firstKeyboardWindow)
        {
            var hmiWindowService = HmiServices.ProjectService.CurrentProject.Services.WindowService;

            var defaultWindowId = HmiServices.ProjectService.CurrentProject.Services
                .GetRequiredService<IDefaultKeyboardSettings>().GetKeyboardWindowId(isNumberEdit);

            // The project's default keyboard id is used only when it is set and that window still
            // exists. Example: a default pointing to a deleted window fails Exists and yields the
            // first keyboard window's id.
            if (defaultWindowId.IsEmpty())
            {
                return firstKeyboardWindow.Settings.UniqueId; // 3.0中文本键盘属性是相同的。
            }

            if (!hmiWindowService.WindowManager.Exists(defaultWindowId))
            {
                return firstKeyboardWindow.Settings.UniqueId; // 3.0中文本键盘属性是相同的。
            }

            return defaultWindowId;
        }

        /// <summary>
        /// 数值键需要设置的属性。
        /// </summary>
        public bool IsVisible => OperationAttrib == OperationAttrib.ReadWrite ||
                   OperationAttrib == OperationAttrib.ReadOnly;

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // Consumes one identity frame from the context; on a match, the remaining frames go to
            // the keyboard view, which must have been created in OnInitialize.
            var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (identityLocationFrame == NumericCharKeyBoardLocationTable.KeyBoard)
            {
                return KeyBoardView.Locate(locatingContext, token, errorCallback);
            }

            // Any other frame ends locating here as a completed task, and no error is reported.
            return TaskExtensions.FromResult();
        }

        #endregion

    }
}
