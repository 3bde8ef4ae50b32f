/*
 * Supplies the designer tool that places a QR code component, using one shared instance whose
 * CreateModel builds a QRCodeInfo child under an id generated for the QRCode type.
 */
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Tools;
using ICSharpCode.WpfDesign.AddIn;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class QRCodeTool : SettingFirstCreateComponentTool<QRCode>
    {
        private static QRCodeTool _instance;

        public static QRCodeTool Instance
        {
            // Created on first read, then reused.
            get { return _instance ?? (_instance = new QRCodeTool()); }
        }

        protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
        {
            return (FenviDor.GraphicsDesign.IGraphic)QRCodeInfo.CreateAsChild(GenerateComponentId(typeof(QRCode)));

        }


     
    }
}
