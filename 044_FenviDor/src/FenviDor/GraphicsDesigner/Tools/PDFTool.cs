/*
 * Supplies the designer with one shared tool for placing PDF components. Instance builds the tool
 * on first read and keeps it. CreateModel, the override that SettingFirstCreateComponentTool
 * declares, returns a new PDFInfo child part whose id comes from GenerateComponentId for the
 * PDFInfo type.
 */
using FenviDor.Components.Parts.PDFPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// PDFTool
    /// </summary>
    public class PDFTool : SettingFirstCreateComponentTool<PDF>
    {
        #region Private Fields

        /// <summary>
        /// Holds the shared tool and stays null until Instance is first read.
        /// </summary>
        private static PDFTool _instance;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Instance
        /// </summary>
        public static PDFTool Instance
        {
            get { return _instance ?? (_instance = new PDFTool()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// CreateModel
        /// </summary>
        /// <returns>Graphic</returns>
        protected override GraphicsDesign.IGraphic CreateModel()
        {
            // Each call asks GenerateComponentId for an id keyed on the PDFInfo type and builds a
            // new child part around it.
            return PDFInfo.CreateAsChild(GenerateComponentId(typeof(PDFInfo)));
        }

        #endregion Protected Methods
    }
}
