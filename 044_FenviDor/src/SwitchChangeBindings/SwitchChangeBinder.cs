/*
 * Connects font editing to a switch-change part's text for one status and one language map.
 * InitializeCore takes the text model from the view model and passes the base class a writable
 * adapter for that status. The other members read the model and ids stored there, so
 * initialization must come first.
 */
using System;
using System.Linq;
using FontEditing;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using ICSharpCode.WpfDesign;

namespace SwitchChangeBindings {
    internal class SwitchChangeBinder : FontOperationBase {
        /// <summary>
        /// Font style is never offered for switch-change text, whatever the status.
        /// </summary>
        public override bool UseFontStyle() { return false; }

        /// <summary>
        /// The text model must also implement IObservableSwitchChangeTextModel, because the state
        /// infos are searched through that interface by status id.
        /// </summary>
        public override bool CheckStatusId() => ((IObservableSwitchChangeTextModel)TextModel).SwitchChangeStateInfos.FirstOrDefault(x => x.Id == statusId) != null;

        ISwitchChangeTextModel TextModel { get; set; }

        int mapId;
        int statusId;
        protected override void InitializeCore(DesignItem designItem, ILanguageConfigurationService languageConfig, int mapId, int statusId) {
            var viewModel = DesignItemExtension.GetViewAs<SwitchChangeViewModel>(designItem);
            if (viewModel == null)
                throw new InvalidOperationException($"The designItem must has as viewModel of {typeof(SwitchChangeViewModel).FullName}");
            this.mapId = mapId;
            this.statusId = statusId;
            TextModel = (ISwitchChangeTextModel)viewModel.Model.GetTextModel();
            SetTargets(designItem, viewModel, new SwitchChangeWritableTextModelAdapter(TextModel, statusId), languageConfig, mapId, statusId);
        }


        /// <summary>
        /// Language-independent text resolves to map 1 instead of the map given at initialization.
        /// </summary>
        protected override int GetMapId() => TextModel.IsLanguageIndependent ? 1 : mapId;
    }
}
