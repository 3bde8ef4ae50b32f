/*
 * Supplies the designer with one shared tool for placing touch source components. Instance builds
 * the tool on first read and returns that object from then on. CreateModel gives each placement a
 * new TouchSourceInfo child part built from an id that GenerateComponentId yields for that type.
 */
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// TouchSourceTool
    /// </summary>
    public class TouchSourceTool : SettingFirstCreateComponentTool<TouchSource>
    {
        #region Private Fields

        /// <summary>
        /// Holds the shared tool and stays null until Instance is first read.
        /// </summary>
        private static TouchSourceTool _instance;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Instance
        /// </summary>
        public static TouchSourceTool Instance
        {
            get
            {
                // Only the first read finds null and creates the tool; each later read returns the
                // object stored then.
                if (_instance == null)
                {
                    _instance = new TouchSourceTool();
                }
                return _instance;
            }
        }

        #endregion Public Properties

        #region Protected Methods

        /// <summary>
        /// CreateModel
        /// </summary>
        /// <returns>Graphic</returns>
        protected override GraphicsDesign.IGraphic CreateModel()
        {
            // The id is requested again on each call and keyed on the TouchSourceInfo type, so
            // each created part is built from its own request.
            return TouchSourceInfo.CreateAsChild(GenerateComponentId(typeof(TouchSourceInfo)));
        }

        #endregion Protected Methods
    }
}
