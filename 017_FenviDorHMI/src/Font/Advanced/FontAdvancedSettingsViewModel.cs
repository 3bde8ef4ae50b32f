/*
 * Backs a dialog that edits an advanced font settings model inside a reversible transaction. It
 * hosts a shadow-settings child screen only while the model's UseShadow flag is on. Initialization
 * first activates or clears that child, then begins the transaction. OK commits and closes, and
 * deactivation rolls back unless OK ran first. Later UseShadow changes on the model repeat the
 * same child switch, and HorScalings supplies the percentage choices for horizontal scaling.
 */
using System;
using System.ComponentModel;
using Caliburn.Micro;
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Services.Fs;
using FenviDor.View;

namespace FenviDor.Hmi.Font.Advanced
{
    public class FontAdvancedSettingsViewModel : ConductorWithModel<object, NewFontAdvancedSettingsInfo>
    {
        private readonly IDependencyResolver _resolver;
        private readonly IWindowManager _windowManager;
        
        /// <summary>
        /// Keys are the scaling percentages stored in the model and values are their display text.
        /// The keys match the cases of the scaling-to-stretch converters, where 100 falls to
        /// Normal.
        /// </summary>
        private ObservableDictionary<int, string> _horScalings;
        public ObservableDictionary<int, string> HorScalings
        {
            get => _horScalings;
            private set
            {
                if (value == _horScalings)
                {
                    return;
                }

                _horScalings = value;
                NotifyOfPropertyChange(() => HorScalings);
            }
        }

        public FontAdvancedSettingsViewModel([NotNull] IDependencyResolver resolver, [NotNull] IWindowManager windowManager, [NotNull] IStringParser stringParser)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            } 

            if (windowManager == null)
            {
                throw new ArgumentNullException(nameof(windowManager));
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException(nameof(stringParser));
            }

            _resolver = resolver;
            _windowManager = windowManager;
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.Controls.FontBox_btnAdvanced}");
            HorScalings = new ObservableDictionary<int, string>()
            {
                { 25, "25%" },
                { 50, "50%" },
                { 75, "75%" },
                { 90, "90%" },
                { 100, "100%" },
                { 110, "110%" },
                { 125, "125%" },
                { 150, "150%" },
                { 200, "200%" },
            };
        }

        /// <summary>
        /// Set only by OK, so OnDeactivate can tell a confirmed close from any other close.
        /// </summary>
        private bool isSave;
        private Reversible.Transaction transaction { get; set; }
        protected override void OnInitialize()
        {
            base.OnInitialize();
            OnUseShadowChanged();
            // Begins after the initial shadow-child switch. OK and OnDeactivate both use this
            // transaction, so they require OnInitialize to have run.
            transaction = Reversible.Transaction.Begin();
        }


        public void OK()
        {
            isSave = true;
            transaction.Commit();
            TryClose(true);
        }

        protected override void OnDeactivate(bool close)
        {
            // Any close that did not go through OK, such as closing the window directly, rolls
            // back.
            if (!isSave)
            {
                transaction.Rollback();
            }
            base.OnDeactivate(close);
        }

        protected override void ModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only UseShadow changes matter here; other model properties leave the active child
            // untouched.
            if (e.PropertyName == NewFontAdvancedSettingsInfo.UseShadowProperty.Name)
            {
                OnUseShadowChanged();
            }
        }

        private void OnUseShadowChanged()
        {
            // A new shadow view model is resolved on every switch-on and bound to the model's
            // current Shadow object. Passing null deactivates the child that is shown.
            if (Model.UseShadow)
            {
                var viewModel = _resolver.Resolve<FontShadowSettingsViewModel>();
                viewModel.Model = Model.Shadow;
                ActivateItem(viewModel);
            }
            else
            {
                ActivateItem(null);
            }
        }
    }
}
