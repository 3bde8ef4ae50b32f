/*
 * Connects font editing to a switch tag's text for one status and one language map. InitializeCore
 * must run first, because it stores the view model and ids that the other methods read. It also
 * hands the base class a writable text adapter for the chosen status.
 */
using System;
using System.Linq;
using FontEditing;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.TagProperty;
using ICSharpCode.WpfDesign;

namespace SwitchBinders {
    internal class SwitchBinder : FontOperationBase {
        SwitchViewModel viewModel;
        int mapId;
        int statusId;

        public TagPropertyInfoAdapter TagPropertyInfo { get; set; }

        protected override void InitializeCore(DesignItem designItem, ILanguageConfigurationService languageConfig, int mapId,
            int statusId) {
            var switchViewModel = DesignItemExtension.GetViewAs<SwitchViewModel>(designItem);
            // A design item whose view is not a SwitchViewModel is rejected here, before any field
            // is set.
            viewModel = switchViewModel ?? throw new InvalidOperationException(
                    $"The designItem must has as viewModel of {typeof(SwitchViewModel).FullName}");
            this.mapId = mapId;
            this.statusId = statusId;
            TagPropertyInfo = new TagPropertyInfoAdapter(switchViewModel.Model.Tag);
            SetTargets(designItem, viewModel, new TagWritableTextModelAdapter(TagPropertyInfo, statusId), languageConfig, mapId, statusId);
        }

        /// <summary>
        /// Language-independent tags always resolve to map 1 instead of the requested map.
        /// </summary>
        protected override int GetMapId() => new TagPropertyInfoAdapter(viewModel.Model.Tag).IsLanguageIndependent ? 1 : mapId;

        public override bool CheckStatusId() => viewModel.Model.Tag.Statuses.FirstOrDefault(x => x.Id == statusId) != null;

        /// <summary>
        /// Gives false when the status is missing, when it has no items or none for the resolved
        /// map, or when that item has no font style info.
        /// </summary>
        public override bool UseFontStyle() => viewModel.Model.Tag.Statuses.FirstOrDefault(a => a.Id == statusId)?
            .Items?.FirstOrDefault(a => a.LanguageId == GetMapId())?.FontStyleInfo is { } fontStyleInfo && fontStyleInfo.UseFontStyle;
    }
}
