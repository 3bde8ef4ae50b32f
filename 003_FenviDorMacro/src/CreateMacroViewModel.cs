/*
 * Dialog view model for creating or editing a macro. It wraps a MacroInfo in DialogScreenBase,
 * supplies CreateMacroView as its content and picks a localized title from isCreate.
 */
using ICSharpCode.Core;
using FenviDor.View;

namespace FenviDor.Macro
{
    /// <summary>
    /// 新建宏ViewModel
    /// </summary>
    internal class CreateMacroViewModel:DialogScreenBase<MacroInfo>
    {
        /// <summary>
        /// 创建ContentView
        /// </summary>
        protected override object CreateView()
        {
            return new CreateMacroView();
        }

        /// <summary>
        /// 新建宏ViewModel
        /// </summary>
        /// <param name="macro">宏模型</param>
        /// <param name="isCreate">是否是新建宏</param>
        public CreateMacroViewModel(MacroInfo macro, bool isCreate)
            : base(macro, false, false, false)
        {
            DisplayName = isCreate ? StringParser.Parse("${res:新建宏}") : StringParser.Parse("${res:修改宏}");
        }
    }
}
