/*
 * Screen for one word logic condition, built from two child screens that are active together. One
 * is an address editor bound to the model's address; the other is a word condition editor bound to
 * the model's word condition. OnInitialize creates and activates both. Locate reads one identity
 * frame and picks the matching child. It replaces that child with a new instance bound to the same
 * model part, activates it and passes the remaining frames to it. Model must be set before
 * initialization or locating, because both paths read its parts.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Infrastructure;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Locating;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    /// <summary>
    ///  word logic control condition setting view
    /// </summary>
    public class WordLogicConditionSettingViewModel : ConductorWithModel<object, WordLogicConditionInfo>.Collection.AllActive, ILocator
    {
        #region Constructors

        public WordLogicConditionSettingViewModel(IDependencyResolver resolver)
        {
            if(resolver == null) throw new ArgumentNullException(nameof(resolver));
            _resolver = resolver;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Replaced both by OnInitialize and by Locate; the setter notifies only when a different
        /// instance is set.
        /// </summary>
        public SmartAddressViewModel ConditionAddress
        {
            get { return _conditionAddress; }
            set
            {
                if(value == _conditionAddress) return;
                _conditionAddress = value;
                NotifyOfPropertyChange(() => ConditionAddress);
            }
        }

        public WordConditionViewModel WordConditon
        {
            get { return _wordConditon; }
            set
            {
                if(value == _wordConditon) return;
                _wordConditon = value;
                NotifyOfPropertyChange(() => WordConditon);
            }
        }

        #endregion

        /// <summary>
        /// Model must already be assigned here, because Model.Address and Model.WordCondition are
        /// read directly.
        /// </summary>
        protected override void OnInitialize()
        {
            base.OnInitialize();
            ConditionAddress = _resolver.Resolve<SmartAddressViewModel>();
            ConditionAddress.Model = Model.Address;
            ActivateItem(ConditionAddress);

            WordConditon = _resolver.Resolve<WordConditionViewModel>();
            WordConditon.Model = Model.WordCondition;
            ActivateItem(WordConditon);
        }

        #region ILocator

        public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback)
        {
            // An empty context throws, because an identity frame is required to pick a child.
            if(!locatingContext.HasFrame) throw new NotExpectedLocationFrameException("Bit condition should have frames.");

            var identity = locatingContext.Dequeue<IdentityLocationFrame>();
            // The address frame rebuilds and activates the address editor, then lets it consume
            // the rest of the path.
            if(identity == ConditionControlLocationTable.WordConditionAddress)
            {
                ConditionAddress = _resolver.Resolve<SmartAddressViewModel>();
                ConditionAddress.Model = Model.Address;
                ActivateItem(ConditionAddress);
                return ConditionAddress.Locate(locatingContext, token, errorCallback);
            }

            // The word condition frame does the same for the word condition editor.
            if(identity == ConditionControlLocationTable.WordCondition)
            {
                WordConditon = _resolver.Resolve<WordConditionViewModel>();
                WordConditon.Model = Model.WordCondition;
                ActivateItem(WordConditon);
                return WordConditon.Locate(locatingContext, token, errorCallback);
            }

            // An identity that matches neither child throws.
            throw new NotRecognizedLocationFrameException(identity);
        }

        #endregion

        private readonly IDependencyResolver _resolver;
        private SmartAddressViewModel _conditionAddress;
        private WordConditionViewModel _wordConditon;
    }
}
