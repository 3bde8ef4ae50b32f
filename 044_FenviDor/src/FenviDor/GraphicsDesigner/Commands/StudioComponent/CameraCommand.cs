/*
 * Menu command that runs the "Drawing.DrawCamera" service through AppService.Invoke, passing no
 * extra arguments.
 */
using System.Windows.Forms;
using Torvoto.Core;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
	/// <summary>
	/// 摄像头
	/// </summary>
	public class CameraCommand : ICSharpCode.Core.AbstractMenuCommand
	{
		public override void Run()
		{
		    AppService.Invoke("Drawing.DrawCamera");
		}
	}
}
