/*
 * Menu command whose Run method takes no action, so invoking it leaves the designer unchanged.
 */
using System.Windows.Forms;


namespace FenviDor.GraphicsDesigner.Commands.StudioComponent
{
    /// <summary>
    /// 数据配方
    /// </summary>
    public class DataCommand : ICSharpCode.Core.AbstractMenuCommand
    {
        public override void Run()
        {

        }
    }
}
