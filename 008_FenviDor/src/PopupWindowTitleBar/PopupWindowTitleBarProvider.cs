using System.Collections.Generic;
using System.Linq;

using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using BuildContexts;
using ComponentParts;
using GraphicModels;
using TextRendering;
using TitleSettingsBuilder;

namespace PopupWindowTitleBar
{
    /// <summary>
    /// Proveedor de la barra de título de la ventana emergente.
    /// </summary>
    internal class PopupWindowTitleBarProvider : ChartPartBase
    {
        /// <summary>
        /// Encargado de generar los textos de la barra de título de la ventana emergente.
        /// </summary>
        /// <param name="_windowComponentModel">Gráfica de la ventana emergente</param>
        /// <param name="projectConversion">Contexto de la compilación.</param>
        /// <returns>Conjunto de textos de la barra de título.</returns>
        public override IEnumerable<FontText> GetTitleBarElements(
            IGraphicModel _windowComponentModel,
            BuildContext projectConversion)
        {
            //Sólo se muestra la barra de título si se pide en las propiedades.
            PopupWindowModel popupModel = GraphicModelAccessor.ParseWindowModel<PopupWindowModel>(_windowComponentModel);
            // Both flags must be set, so the title is dropped whenever the control bar is hidden,
            // even with IsShowTitle true. Otherwise an empty sequence is returned rather than
            // null, so callers can enumerate the result without a null check.
            if (popupModel.CommonInfo.IsWithWindowControlBar && popupModel.CommonInfo.IsShowTitle)
                return TitleBuildExtensions.EnumerateTitleFonts(popupModel.CommonInfo.Title, projectConversion);
            else
                return Enumerable.Empty<FontText>();
        }
    }
}
