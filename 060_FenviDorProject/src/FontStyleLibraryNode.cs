/*
 * Tree entry that opens the font style library of the current project. Its name is resolved from a
 * resource key through the string Parse extension, and its icon is fixed at 16 pixels.
 */
using Torvoto.Core;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;
using ICSharpCode.Core;

namespace FenviDor.Project
{
    using StringParser = ICSharpCode.Core.StringParser;

    /// <summary>
    /// 字体样式库结点
    /// </summary>
    public sealed class FontStyleLibraryNode : TreeNode
    {
        #region 构造函数

        public FontStyleLibraryNode()
        {
            Name = "${res:FontStyleLib_FontStyleLib}".Parse();
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.FontTemplate";
        }

        #endregion

        #region 实现接口

        public override void DoubleClick()
        {
            base.DoubleClick();

            // The null-conditional call makes the double-click a no-op when no project is open.
            HmiServices.ProjectService.CurrentProject?.Services.FontStyleLibraryService.OpenFontStyleLib();
        }

        #endregion
    }
}
