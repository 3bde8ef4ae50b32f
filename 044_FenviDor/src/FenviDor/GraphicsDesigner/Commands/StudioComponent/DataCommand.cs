using System.Windows.Forms;
using FenviDor.Hmi.Library.Serialization;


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
