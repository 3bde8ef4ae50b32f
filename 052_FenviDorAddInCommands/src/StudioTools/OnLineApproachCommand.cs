using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioTools
{
    /// <summary>
    /// 在线进入
    /// </summary>
    public class OnLineApproachCommand : AbstractMenuCommand
    {
        /// <summary>
        /// Menu entry with no action.
        /// </summary>
        public override void Run()
        {
        }
    }
}
