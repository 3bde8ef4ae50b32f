/*
 * Resolves the single selector view model through the IoC container, handing it the control, its
 * info object and project-wide resources.
 */
using ICSharpCode.WpfDesign;
using System.Windows;
using System.Windows.Controls;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.GraphicsDesigner.Binders.Components;
using SingleSelectorViewModel = FenviDor.GraphicsDesigner.Binders.Components.SingleSelectorViewModel;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;



namespace SingleSelectorBinding
{
    /// <summary>
    /// 单选器多功能多选器视图组件绑定器
    /// 单选器与多功能多选器都使用此绑定器，通过判断model的属性区分
    /// </summary>
    internal class SingleSelectorBinder : FenviDor.GraphicsDesigner.Binders.ProjectViewBinderBase<SingleSelectorInfo, SingleSelector>
    {
        public SingleSelectorBinder()
        {
        }

        /// <summary>
        /// 创建ViewModel
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, SingleSelector view, SingleSelectorInfo model, FsProject fsProject)
        {  
            // Arguments are passed as name and value pairs. Besides view and model, the graph
            // library and the language configuration and text library services are read from
            // fsProject, so a null project, context or services object throws
            // NullReferenceException before resolution.
            return IoC.Resolve<SingleSelectorViewModel>("view",view,
                "model", model,
                "graphLibInfo", fsProject.GraphLib,
                "languageConfigurationService",fsProject.ProjectContext.Services.LanguageConfigurationService,
                "textLibraryService",fsProject.ProjectContext.Services.TextLibraryService);
        }
    }
}
