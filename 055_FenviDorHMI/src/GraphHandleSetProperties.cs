/*
 * Customizes property editing in the graph designer. Editing the root design item opens the status
 * settings dialog for the graph given at construction, and every other item falls back to the base
 * behavior.
 */
using Torvoto.Annotations;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Services;
using FenviDor.View;
using ICSharpCode.WpfDesign;

namespace FenviDor.HMI
{
    internal class GraphHandleSetProperties : HandleSetProperties
    {
        private readonly GraphInfo _graphInfo;

        /// <summary>
        /// graphInfo is required because every root edit uses it.
        /// </summary>
        public GraphHandleSetProperties([NotNull]GraphInfo graphInfo)
        {
            if (graphInfo == null)
                throw new System.ArgumentNullException("graphInfo");

            _graphInfo = graphInfo;
        }

        public override void SetProperties(DesignItem designItem)
        {
            if (designItem.IsRootItem())
            {
                EditRoot(designItem, _graphInfo);
                return;
            }
            base.SetProperties(designItem);
        }

        /// <summary>
        /// Builds the settings view model with a localized title. It hands DesignerHelper.Edit a
        /// callback that shows the model as a no-resize dialog of width 300, grouped under a
        /// localized title.
        /// </summary>
        public static void EditRoot([NotNull]DesignItem rootDesignItem, [NotNull]GraphInfo graphInfo)
        {
            if (rootDesignItem == null)
                throw new System.ArgumentNullException("rootDesignItem");

            if (graphInfo == null)
                throw new System.ArgumentNullException("graphInfo");

            SetGraphStatusSettingsViewModel viewModel = new SetGraphStatusSettingsViewModel(graphInfo)
            {
                DisplayName = Fs.StringParser.Parse("${res:Graph_SetGraphStatusSettingsView_Title}")
            };

            DesignerHelper.Edit(rootDesignItem,
                item => Fs.WindowManager.ShowDialog(viewModel, null, WindowManagerSettings.GetNoResizeFixedWidthDialogSettings(300d)),
                Fs.StringParser.Parse("${res:Graph_SetGraphStatusSettings_GroupTitle}"));
        }
    }
}
