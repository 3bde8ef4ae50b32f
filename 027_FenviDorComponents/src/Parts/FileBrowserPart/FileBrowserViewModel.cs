/*
 * Builds the file browser component editor as a tabbed conductor with a normal settings page and a
 * display settings page, each bound to its own part of the component model.
 */
using Caliburn.Micro;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.FileBrowserPart;
using FenviDor.Locating;
using FenviDor.View;
using ICSharpCode.Core;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace FenviDor.Components.Parts.FileBrowserPart
{
    /// <summary>
    /// 文件浏览.
    /// </summary>
    [ImmutableKey("FileBrowserView")]
    public class FileBrowserViewModel : ComponentConductorBase<FileBrowserInfo>
    {
        public FileBrowserViewModel(FileBrowserInfo model) : base(model)
        {
            // Page order matters: LocateItem returns Items[0] for NormalInfo and Items[1] for
            // DisplaySettings, so adding or reordering pages means changing both places.
            Items.Add(new FileBrowserNormalViewModel(Model.NormalInfo));

            Items.Add(new DisplaySettingsWithConditionViewModel(Model.DisplaySettings));
        }

        protected override string GetTitleName()
        {
            return StringParser.Parse("${res:FileBrowserPart.ControlTitleName}");
        }

        protected override object CreateView()
        {
            return new ConductorBaseView();
        }

        /// <summary>
        /// Frames outside the file browser location table are resolved by the base class.
        /// </summary>
        protected override object LocateItem(FenviDor.Locating.TabItemLocationFrame locationFrame)
        {
            if (locationFrame == FileBrowserLocationTable.NormalInfo)
            {
                return Items[0];
            }
            if (locationFrame == FileBrowserLocationTable.DisplaySettings)
            {
                return Items[1];
            }
            return base.LocateItem(locationFrame);
        }
    }
}
