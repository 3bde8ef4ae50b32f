using System.Windows.Forms;
using Torvoto.Core;
using FenviDor.GraphicsDesigner.Commands;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 下拉列表
	/// </summary>
	public class DropListCommand : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
		    // Drop lists share the single selector drawing command; the DropDownListing state attribute
		    // type selects this variant over other selectors.
		    AppService.Invoke("Drawing.DrawSingleSelector", FenviDor.GraphicsDesigner.Presentation.Shapes.StateAttribType.DropDownListing);
		}
	}
}
