/*
 * Screen model for the recipe part's normal-info tab, acting as an all-active conductor over a
 * browse-mode child, a keyboard-config child and an optional trigger-address child. OnInitialize
 * builds and activates the children from parts of the RecipeNormalInfo model. The trigger-address
 * view exists only while ShowInfoConfig.DisplayFormat is 1, and a PropertyChanged subscription
 * creates or drops it as that value changes. Locate routes a location path to the matching child.
 * Handlers for hidden-address change events and messages ask the model to recompute hidden-address
 * occupied words, but messages are acted on only for the recipe this screen is bound to.
 */
using Csla.Core;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.BrowserMode;
using FenviDor.Hmi.Components.Common.Keyboard;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common;
using FenviDor.Hmi.Models.Components.Common.BrowserMode;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.View;
using FenviDor.Locating;
using ICSharpCode.Core;
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Csla;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.NormaData;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.Recipe.NormalInfo
{
    public sealed class RecipeNormalViewModel : View.ConductorWithModel<object, RecipeNormalInfo>.Collection.AllActive, ILocator, IHandle<FormulaItemUseChangeMessage>, IHandle<RecipeHiddenAddressLengthChangedMessage>
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Built fresh from the model's validation state on every read; no value is cached here.
        /// </summary>
        public string ValidationErrorMessages
        {
            get { return ModelHelper.GetValidationErrorMessages(Model); }
        }

        private BrowserModeViewModel _browserModeView;

        public BrowserModeViewModel BrowserModeView
        {
            get { return _browserModeView; }
            set
            {
                if (value == _browserModeView)
                {
                    return;
                }
                _browserModeView = value;
                NotifyOfPropertyChange(() => BrowserModeView);
            }
        }

        private KeyboardConfigViewModel _keyboardConfigView;

        public KeyboardConfigViewModel KeyboardConfigView
        {
            get { return _keyboardConfigView; }
            set
            {
                if (value == _keyboardConfigView)
                {
                    return;
                }
                _keyboardConfigView = value;
                NotifyOfPropertyChange(() => KeyboardConfigView);
            }
        }

        /// <summary>
        /// Holds the name of a Visibility value ("Visible" or "Collapsed") as a string, for binding
        /// the trigger-address area.
        /// </summary>
        private string _triggerVisibility;
        public string TriggerVisibility
        {
            get { return _triggerVisibility; }
            set
            {
                if (value == _triggerVisibility)
                {
                    return;
                }
                _triggerVisibility = value;
                NotifyOfPropertyChange(() => TriggerVisibility);
            }
        }
        private SmartAddressViewModel _triggerAddressView;

        public SmartAddressViewModel TriggerAddressView
        {
            get { return _triggerAddressView; }
            set
            {
                if (value == _triggerAddressView)
                {
                    return;
                }
                _triggerAddressView = value;
                NotifyOfPropertyChange(() => TriggerAddressView);
            }
        }

        public RecipeNormalViewModel(IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
            // The display name comes from the resource key through StringParser rather than from a
            // literal.
            DisplayName = StringParser.Parse("${res:Hmi.Main.RecipeNormal.DisplayName}");
        }

        /// <summary>
        /// Model must already be set before initialization, since every child is bound to a part of
        /// it here.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();

            BrowserModeView = _resolver.Resolve<BrowserModeViewModel>();
            BrowserModeView.Model = Model.BrowseMode;
            BrowserModeView.CanIgnoreScrollBarHeight = false;
            ActivateItem(BrowserModeView);
            // This handler stays attached until the screen is closed; a deactivation without close
            // keeps it.
            BrowseModeInfo.HiddenAddressLengthChanged += BrowseModeInfo_HiddenAddressLengthChanged;

            KeyboardConfigView = _resolver.Resolve<KeyboardConfigViewModel>();
            KeyboardConfigView.CanBitControl = false;
            KeyboardConfigView.Model = Model.KeyBoardConfig;
            KeyboardConfigView.KeyboardType = KeyboardType.Recipe;
            ActivateItem(KeyboardConfigView);

            // The trigger area starts collapsed and becomes visible only when DisplayFormat is 1,
            // which also creates the address view bound to DataSourceAddress.
            TriggerVisibility = Visibility.Collapsed.ToString();
            if (Model.ShowInfoConfig != null)
            {
                if (Model.ShowInfoConfig.DisplayFormat == 1)
                {
                    TriggerAddressView = _resolver.Resolve<SmartAddressViewModel>();
                    TriggerAddressView.IsDataTypeVisibility = false;
                    if (Model.ShowInfoConfig.DisplayFormat == 1)
                    {
                        TriggerAddressView.Model = Model.DataSourceAddress;
                    }
                    ActivateItem(TriggerAddressView);
                    TriggerVisibility = Visibility.Visible.ToString();
                }
                // Removing the handler before adding it keeps a repeated initialization from
                // attaching it twice to the same ShowInfoConfig.
                Model.ShowInfoConfig.PropertyChanged -= ShowInfoConfig_PropertyChanged;
                Model.ShowInfoConfig.PropertyChanged += ShowInfoConfig_PropertyChanged;
            }
        }
        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
            if (close)
            {
                // Detaches the handler added in OnInitialize, and only on close.
                BrowseModeInfo.HiddenAddressLengthChanged -= BrowseModeInfo_HiddenAddressLengthChanged;
            }
        }

        /// <summary>
        /// Reacts only to DisplayFormat changes: a change to 1 builds and activates a new address
        /// view each time, and any other value drops the view and collapses the area.
        /// </summary>
        private void ShowInfoConfig_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayFormat")
            {
                if (Model.ShowInfoConfig.DisplayFormat == 1)
                {
                    TriggerVisibility = Visibility.Visible.ToString();
                    TriggerAddressView = _resolver.Resolve<SmartAddressViewModel>();
                    TriggerAddressView.IsDataTypeVisibility = false;
                    if (Model.ShowInfoConfig.DisplayFormat == 1)
                    {
                        TriggerAddressView.Model = Model.DataSourceAddress;
                    }
                    ActivateItem(TriggerAddressView);
                }
                else
                {
                    TriggerVisibility = Visibility.Collapsed.ToString();
                    TriggerAddressView = null;
                }
                // Raised again here, so a DisplayFormat change still produces a notification for
                // TriggerVisibility even when its setter returned early on an unchanged value.
                NotifyOfPropertyChange(() => TriggerVisibility);
            }
        }

        /// <summary>
        /// Takes the next frame from the context to pick a child; the browse-mode and keyboard
        /// branches start the child's Locate and return an already-completed task, while the
        /// trigger branch returns the child's own task.
        /// </summary>
        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == RecipeNormalLocationTable.BrowseMode)
            {
                BrowserModeView.Locate(locatingContext, token, errorCallback);
            }
            else if (locationFrame == RecipeNormalLocationTable.KeyBoard)
            {
                KeyboardConfigView.Locate(locatingContext, token, errorCallback);
            }
            else if (locationFrame == RecipeNormalLocationTable.TriggerAddressView)
            {
                // With no frames left, there is nothing further to locate in the address view, so
                // the method finishes at once.
                if (!locatingContext.HasFrame)
                {
                    return TaskExtensions.FromResult();
                }
                // The next frame is dequeued and discarded before the rest of the context is
                // handed to the address view.
                locatingContext.Dequeue<IdentityLocationFrame>();
                return TriggerAddressView.Locate(locatingContext, token, errorCallback);
            }
            // An unrecognised frame finishes without any action.
            return TaskExtensions.FromResult();
        }

        private void BrowseModeInfo_HiddenAddressLengthChanged(object sender, HiddenAddressLengthChangedArgs e)
        {
            // Recomputes occupied words for any hidden-address length change; the null check skips
            // the call when no model is set.
            Model?.UpdateHiddenAddressOccupiedWords();
        }

        public void Handle(FormulaItemUseChangeMessage message)
        {
            UpdateHiddenAddressLengthById(message.RecipeId);
        }

        public void Handle(RecipeHiddenAddressLengthChangedMessage message)
        {
            UpdateHiddenAddressLengthById(message.RecipeId);
        }

        /// <summary>
        /// Acts only when the id is non-null, not Guid.Empty and equal to the RecipeId of the
        /// RecipeDisplayInfo that owns Model.Data; a message for another recipe, or a model whose
        /// parent is not a RecipeDisplayInfo, changes nothing.
        /// </summary>
        private void UpdateHiddenAddressLengthById(Guid? recipeId)
        {
            //この画面に紐づいているレシピIDが変更された場合のみ、後から表示された画面で注意が表示され続ける場合を防ぐ
            var recipeDisplayInfo = Model?.Data.Parent as RecipeDisplayInfo;
            if (recipeId != null && recipeId != Guid.Empty && recipeId == recipeDisplayInfo?.RecipeSetting?.RecipeId)
            {
                Model?.UpdateHiddenAddressOccupiedWords();
            }
        }

        public void ChkEnterAddress()
        {
            // Maps IsEnterAddress to a Visibility name for the checkbox: true gives "Visible",
            // false gives "Collapsed".
            Model.CheckbokVisible = Model.IsEnterAddress ? Visibility.Visible.ToString() : Visibility.Collapsed.ToString();
        }
    }
}
