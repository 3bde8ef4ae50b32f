namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    using System;
    using System.Linq;
    using ICSharpCode.Core;
    using ICSharpCode.WpfDesign;
    using Operations;

    /// <summary>
    /// 另存为组件库命令。定义另存为组件库操作的行为。
    /// </summary>
    public class SaveToComponentLibCommand : AbstractMenuCommand
    {
        /// <summary>
        /// 操作运行。实现另存为组件库的操作。
        /// </summary>
        public override void Run()
        {
            // Assumes a design context is active; a null context would fail on the next line when
            // reading its services.
            DesignContext context = ActiveGraphicsViewHelper.GetActiveDesignContext();
            DesignModel.SelectionHelper selectionHelper = ServiceContainerExtension.GetRootService(context.Services);

            // The selection is copied to a list before saving; the component goes into the first
            // category of the open project's library (the one the library browser selects first).
            var category = FenviDor.Project.FsProjectService.CurrentProject.ComponentLib.Category.FirstOrDefault();
            SaveToComponentLibOperation.SaveToComponentLib(selectionHelper.GetSelectedItems().ToList(), category == null ? Guid.Empty : category.Id);
        }
    }
}
