/*
 * Backs the recipe function button settings panel. The constructor stores the given model and a
 * localized display name. Initialization builds a font-and-position child view model from the
 * model's FontData, exposes it through FontStyleView and activates it as the conductor's item.
 * GetView creates a new RecipeFunctionButtonView on every call.
 */
using System;
using Caliburn.Micro;
using FenviDor.Services.Fs;
using FenviDor.Models;
using FenviDor.Components;
using FenviDor.View;
using FenviDor.Hmi.Font;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;

namespace FenviDor.Components.Parts.Recipt
{
    /// <summary>
    /// 配方功能按钮ViewModel
    /// </summary>
    public class RecipeFunctionButtonViewModel : ConductorWithModel<object,RecipeFunctionButtonViewInfo>
    {
        public RecipeFunctionButtonViewModel(RecipeFunctionButtonViewInfo model)
        {
            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.Recipe.Button.Function.Button.Function.button}");
            this.Model = model;
        }

        public override object GetView(object context = null)
        {
            return new RecipeFunctionButtonView();
        }

        public override void CanClose(Action<bool> callback)
        {
            base.CanClose(callback);
        }


        private NewFontWithPostionViewModel _fontStyleView;

        public NewFontWithPostionViewModel FontStyleView
        {
            get { return _fontStyleView; }
            set
            {
                if (value == _fontStyleView)
                    return;
                _fontStyleView = value;
                NotifyOfPropertyChange(() => FontStyleView);
            }
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            var fontView = IoC.Resolve<NewFontWithPostionViewModel>();

            // Load is called on a freshly resolved info object using Model.FontData, so Model must
            // already be set by the constructor before initialization runs.
            fontView.Model = IoC.Resolve<NewFontWithPostionInfo>().Load(Model.FontData);

            FontStyleView = fontView;

            this.ActivateItem(FontStyleView);
        }
    }
}
