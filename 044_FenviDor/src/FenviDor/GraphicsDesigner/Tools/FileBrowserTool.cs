/*
 * Exposes one shared, lazily built tool whose CreateModel builds a child file browser model from a
 * generated id and two further arguments, both 260.
 */
using Torvoto.Annotations;
using Torvoto.Obdetor.Commons;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 文件浏览器工具.
    /// </summary>
    public class FileBrowserTool : SettingFirstCreateComponentTool<FileBrowser>
    {
        private static FileBrowserTool s_instance;

        /// <summary>
        /// 获取单实例.
        /// </summary>
        [NotNull]
        public static FileBrowserTool Instance
        {
            get
            {
                // The getter creates the tool on its first call and reuses it after that, so it
                // never returns null, which agrees with the NotNull mark.
                return s_instance ?? ( s_instance = new FileBrowserTool() );
            }
        }

        /// <summary>
        /// 创建文件浏览器.
        /// </summary>
        /// <returns>已创建的文件浏览器.</returns>
        [NotNull]
        protected override IGraphic CreateModel()
        {
            // Unlike the other tools here, this one passes two more values after the id, 260 and
            // 260, straight to CreateAsChild.
            return FileBrowserInfo.CreateAsChild( GenerateComponentId( typeof( FileBrowserInfo ) ), 260, 260 );
        }
    }
}
