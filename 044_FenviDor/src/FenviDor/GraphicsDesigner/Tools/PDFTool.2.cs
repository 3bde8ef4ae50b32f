/*
 * Supplies the designer tool that places a PDF component, using one shared instance whose
 * CreateModel builds a PDFInfo child under an id generated for the PDF type.
 */
using FenviDor.Components.Parts.PDFPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Tools;
using ICSharpCode.WpfDesign.AddIn;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class PDFTool : SettingFirstCreateComponentTool<PDF>
    {
        /// <summary>
        /// Stays null until Instance is first read.
        /// </summary>
        private static PDFTool _instance;

        public static PDFTool Instance
        {
            get { return _instance ?? (_instance = new PDFTool()); }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            return (FenviDor.GraphicsDesign.IGraphic)PDFInfo.CreateAsChild(GenerateComponentId(typeof(PDF)));

        }



    }
}
