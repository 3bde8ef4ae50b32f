using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.Keyboard
{
    /// <summary>
    /// Hosts the keyboard settings editor (<see cref="KeyboardConfigView"/>) of a numeric input or a recipe.
    /// KeyboardType says which keyboard the host offers (a numeric-only or char-only host lists no windows for the
    /// other keyboard); CanBitControl lets a host switch the bit-control option off.
    /// </summary>
    public class KeyboardConfigViewModel : ScreenWithModel<KeyboardConfigInfo>, ILocator
    {
        private readonly IDependencyResolver _resolver;
        private SmartAddressViewModel _boardTypeBitAddress;

        public KeyboardConfigViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// The editor of the model's bit-control address (the view's BoardTypeBitAddress); null while the model has none.
        /// </summary>
        public SmartAddressViewModel BoardTypeBitAddress
        {
            get { return _boardTypeBitAddress; }
            private set
            {
                if (value == _boardTypeBitAddress) return;
                _boardTypeBitAddress = value;
                NotifyOfPropertyChange(() => BoardTypeBitAddress);
            }
        }

        protected override void OnModelChanged(KeyboardConfigInfo oldModel, KeyboardConfigInfo newModel)
        {
            base.OnModelChanged(oldModel, newModel);
            ShowBitControlAddress();
            NotifyChoices();
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.ModelOnPropertyChanged(sender, e);
            if (e.PropertyName == nameof(KeyboardConfigInfo.BitControlAddress))
                ShowBitControlAddress();
            // a change of the keyboard setting inside is reported as a BitControlAddress change too
            NotifyChoices();
        }

        private void NotifyChoices()
        {
            NotifyOfPropertyChange(() => TouchControl);
            NotifyOfPropertyChange(() => BitControl);
            NotifyOfPropertyChange(() => UseKeyboard);
            NotifyOfPropertyChange(() => UnUseKeyboard);
            NotifyOfPropertyChange(() => GeneralPosition);
            NotifyOfPropertyChange(() => AssignedPosition);
        }

        /// <summary>
        /// The key mode is touch control (the view's TouchControl).
        /// </summary>
        public bool TouchControl
        {
            get { return Model != null && Model.KeyMode == KeyMode.TouchControl; }
            set
            {
                if (value && Model != null) Model.KeyMode = KeyMode.TouchControl;
            }
        }

        /// <summary>
        /// The key mode is bit control (the view's BitControl); only where the host allows it (CanBitControl).
        /// </summary>
        public bool BitControl
        {
            get { return Model != null && Model.KeyMode == KeyMode.BitControl; }
            set
            {
                if (value && CanBitControl && Model != null) Model.KeyMode = KeyMode.BitControl;
            }
        }

        /// <summary>
        /// The pop-up keyboard is used (UseKeyboard) or not (UnUseKeyboard); using it gives the model its keyboard setting.
        /// </summary>
        public bool UseKeyboard
        {
            get { return Model != null && Model.UsePopKeyBoard == SettingPopKey.Yes; }
            set
            {
                if (value && Model != null) Model.UsePopKeyBoard = SettingPopKey.Yes;
            }
        }

        public bool UnUseKeyboard
        {
            get { return Model != null && Model.UsePopKeyBoard != SettingPopKey.Yes; }
            set
            {
                if (value && Model != null) Model.UsePopKeyBoard = SettingPopKey.No;
            }
        }

        /// <summary>
        /// Where the pop-up keyboard appears: the general position, or the one assigned in its setting.
        /// </summary>
        public bool GeneralPosition
        {
            get { return Model?.KeyBoardSetting != null && Model.KeyBoardSetting.KeyBoardPosition == SettingKeyPosition.General; }
            set
            {
                if (value && Model?.KeyBoardSetting != null) Model.KeyBoardSetting.KeyBoardPosition = SettingKeyPosition.General;
            }
        }

        public bool AssignedPosition
        {
            get { return Model?.KeyBoardSetting != null && Model.KeyBoardSetting.KeyBoardPosition == SettingKeyPosition.Assigned; }
            set
            {
                if (value && Model?.KeyBoardSetting != null) Model.KeyBoardSetting.KeyBoardPosition = SettingKeyPosition.Assigned;
            }
        }

        /// <summary>
        /// The project's keyboard windows (id, name) to pick the number keyboard from (the setting's NumberKeyBoardId);
        /// none where the host offers a char keyboard only.
        /// </summary>
        public IList<KeyValuePair<Guid, string>> NumberKeyBoardType
        {
            get { return KeyboardType == KeyboardType.Character ? new List<KeyValuePair<Guid, string>>() : KeyboardWindows(); }
        }

        /// <summary>
        /// The project's keyboard windows to pick the char keyboard from (the setting's CharKeyBoardId); none where the
        /// host offers a number keyboard only.
        /// </summary>
        public IList<KeyValuePair<Guid, string>> KeyBoardType
        {
            get { return KeyboardType == KeyboardType.Numeric ? new List<KeyValuePair<Guid, string>>() : KeyboardWindows(); }
        }

        private static IList<KeyValuePair<Guid, string>> KeyboardWindows()
        {
            var windowManager = HmiServices.ProjectService.CurrentProject?.Services.WindowService.WindowManager;
            if (windowManager == null)
                return new List<KeyValuePair<Guid, string>>();
            return windowManager.GetWindows(WindowType.Keyboard).OrderBy(t => t.Settings.Id)
                .Select(t => new KeyValuePair<Guid, string>(t.Settings.UniqueId, t.Settings.GetFullName(Fs.StringParser))).ToList();
        }

        private void ShowBitControlAddress()
        {
            var address = Model?.BitControlAddress;
            if (address == null)
            {
                BoardTypeBitAddress = null;
                return;
            }
            var view = _resolver.Resolve<SmartAddressViewModel>();
            view.Model = address;
            BoardTypeBitAddress = view;
        }

        /// <summary>
        /// Only the bit-control address frame goes on to its editor; any other frame completes at once.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == KeyBoardConfigLocationTable.BitControlAddress && BoardTypeBitAddress != null)
                return BoardTypeBitAddress.Locate(locatingContext, token, errorCallback);
            return TaskExtensions.FromResult();
        }

        private bool _canBitControl = true;
        private KeyboardType _keyboardType;

        public bool CanBitControl
        {
            get { return _canBitControl; }
            set
            {
                if (value == _canBitControl) return;
                _canBitControl = value;
                NotifyOfPropertyChange(() => CanBitControl);
                NotifyOfPropertyChange(() => BitControl);
            }
        }

        public KeyboardType KeyboardType
        {
            get { return _keyboardType; }
            set
            {
                if (value == _keyboardType) return;
                _keyboardType = value;
                NotifyOfPropertyChange(() => KeyboardType);
                NotifyOfPropertyChange(() => NumberKeyBoardType);
                NotifyOfPropertyChange(() => KeyBoardType);
            }
        }
    }
}
