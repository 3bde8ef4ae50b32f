/*
 * Supplies one shared, lazily built tool whose CreateModel produces a child data block model,
 * using an id generated for the DataBlockInfo type.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class DataBlockTool : SettingFirstCreateComponentTool<DataBlock>
    {
        static DataBlockTool s_instance = null;

        public static DataBlockTool Instance
        {
            get
            {
                // The first read creates the tool, and later reads get the same instance.
                if ( s_instance == null ) {
                    s_instance = new DataBlockTool();
                }
                return s_instance;
            }
        }

        protected override IGraphic CreateModel()
        {
            return DataBlockInfo.CreateAsChild( GenerateComponentId( typeof( DataBlockInfo ) ) );
        }
    }
}
