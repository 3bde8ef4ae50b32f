/*
 * Menu command whose Run hands table drawing to the application service by action name.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 绘制等分表格
    /// </summary>
    public class AequilateTableCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            Torvoto.Core.AppService.Invoke("Drawing.DrawTable",true);
        }
    }
}
