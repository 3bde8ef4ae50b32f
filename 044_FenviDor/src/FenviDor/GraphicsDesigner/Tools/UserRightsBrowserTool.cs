/*
 * Exposes one shared tool for placing a user-rights browser; CreateModel gives the settings-first
 * base class a browser model built as a child component.
 */
using FenviDor.Components.Parts;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Tools
{
	public class UserRightsBrowserTool : SettingFirstCreateComponentTool<Presentation.Shapes.UserRightsBrowser>
	{
	    private static UserRightsBrowserTool _userRightsBrowserTool;

	    public static UserRightsBrowserTool Instance
	    {
	        get
	        {
	            if (_userRightsBrowserTool == null)
	            {
	                _userRightsBrowserTool = new UserRightsBrowserTool();
	            }
	            return _userRightsBrowserTool;
	        }
	    }

	    protected override FenviDor.GraphicsDesign.IGraphic CreateModel()
	    {
	        // The id is generated from the model type on every call, so each placement requests
	        // its own id.
	        return FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsBrowserInfo.CreateAsChild(GenerateComponentId(typeof(FenviDor.Components.Parts.UserRightsBrowserPart.UserRightsBrowserInfo)));
		}
	}
}
