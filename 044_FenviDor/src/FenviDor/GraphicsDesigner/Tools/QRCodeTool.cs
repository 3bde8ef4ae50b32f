/*
 * Supplies the designer with one shared tool for placing QR code components. Instance creates the
 * tool on first read. CreateModel returns a new QRCodeInfo child part built from an id that
 * GenerateComponentId gives for that type.
 */
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// QRCodeTool
    /// </summary>
    public class QRCodeTool : SettingFirstCreateComponentTool<QRCode>
    {
        #region Private Fields

        /// <summary>
        /// Stays null until Instance first runs; after that it always holds the same tool.
        /// </summary>
        private static QRCodeTool _instance;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Instance
        /// </summary>
        public static QRCodeTool Instance
        {
            get { return _instance ?? (_instance = new QRCodeTool()); }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// 创建模型
        /// </summary>
        /// <returns>Graphic</returns>
        protected override GraphicsDesign.IGraphic CreateModel()
        {
            // A new id is requested on every call, keyed on the QRCodeInfo type, and the part is
            // built around it.
            return QRCodeInfo.CreateAsChild(GenerateComponentId(typeof(QRCodeInfo)));
        }

        #endregion Protected Methods
    }
}
