using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// 拥有图形工具服务的接口.
    /// </summary>
    public interface IToolServiceHost
    {
        /// <summary>
        /// 获取图形工具服务.
        /// </summary>
        IToolService ToolService
        {
            // The tool service that decides which drawing tool the design surface currently uses.
            get;
        }
    }
}
