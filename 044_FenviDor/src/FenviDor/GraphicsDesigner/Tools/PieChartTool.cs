/*
 * Supplies the designer with one shared tool for placing pie chart components. Instance creates
 * the tool on first read. CreateModel builds each new PieChartInfo child part from an id that
 * GenerateComponentId produces for that type.
 */
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// PieChartTool
    /// </summary>
    public class PieChartTool : SettingFirstCreateComponentTool<PieChart>
    {
        #region Private Fields

        /// <summary>
        /// Null until Instance first runs, and set only inside that getter.
        /// </summary>
        private static PieChartTool _instance;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// Instance
        /// </summary>
        public static PieChartTool Instance
        {
            get
            {
                // The first read finds null and builds the tool; every later read skips this step
                // and gets the same object.
                if (_instance == null)
                {
                    _instance = new PieChartTool();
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
            // The id is asked for on each call and keyed on PieChartInfo, so each new part is
            // built from a fresh request.
            return PieChartInfo.CreateAsChild(GenerateComponentId(typeof(PieChartInfo)));
        }

        #endregion Protected Methods
    }
}
