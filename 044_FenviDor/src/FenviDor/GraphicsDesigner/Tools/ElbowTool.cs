/*
 * Shared, lazily built tool that creates child elbow models and fills in a default graph on the
 * settings view model before the settings are shown.
 */
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Components.Parts.ElbowPart;

namespace FenviDor.GraphicsDesigner.Tools
{
    public class ElbowTool : SettingFirstCreateComponentTool<Elbow>
    {
        static ElbowTool s_item = null;

        public static ElbowTool Instance
        {
            get
            {
                return s_item ?? ( s_item = new ElbowTool() );
            }
        }

        protected override IGraphic CreateModel()
        {
            return ElbowComponentInfo.CreateAsChild( GenerateComponentId( typeof( ElbowComponentInfo ) ) );
        }

        protected override void BeforeShowSetting( object viewModel )
        {
            base.BeforeShowSetting( viewModel );
            ( (ElbowComponentViewModel) viewModel ).GraphPropertyViewModel.InitDefaultGraph( "ElbowComponent" );
        }
    }
}
