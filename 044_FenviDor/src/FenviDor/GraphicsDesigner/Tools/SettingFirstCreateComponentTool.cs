/*
 * An abstract designer tool that, when activated, builds a graphic model, shows a settings dialog
 * for it and, on confirmation, creates a design item of type T and places it at the origin at its
 * default size. Activate calls CreateNewComponent, which opens the change group held in
 * _changeGroup, and then StartInsert. A dispatcher callback at Input priority then starts a
 * drag-move and commits that group, or aborts it on failure. If the dialog is cancelled, the
 * model's reference is disabled and the pointer tool becomes current again.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using ICSharpCode.WpfDesign.Designer.Services;
using Torvoto.Annotations;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Reference;
using FenviDor.Services;
using FenviDor.Services.Fs;
using FenviDor.Project;
using DesignItemDragDrop;
using Torvoto.Presentation;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.GraphicsDesigner.Tools
{
    /// <summary>
    /// 设置第一创建图形的工具
    /// </summary>
    public abstract class SettingFirstCreateComponentTool<T> : ITool
    {
        /// <summary>
        /// Called once per activation before the dialog opens; the result is passed to the dialog
        /// and to CreateViewModel.
        /// </summary>
        protected abstract IGraphic CreateModel();

        /// <summary>
        /// Called when the tool is activated
        /// </summary>
        public virtual void Activate(ObraFenPanel designPanel)
        {
            // Error reports stay muted for the whole activation and resume when the object
            // returned by Mute is disposed at the end of the using block.
            using (Torvoto.Infrastructure.IoC.Resolve<IErrorReportService>().Mute)
            {
                _designContext = designPanel.Context;
                // The root model must be IReferenceAware because its ProjectContext is used to
                // enable references on the new model; otherwise activation throws before any model
                // is created.
                var rootModel = _designContext.Services.GetLayoutService().Model as IReferenceAware;
                if (rootModel == null)
                    throw new ArgumentNullException("rootModel");

                _graphicModel = CreateModel();
                var modelRef = _graphicModel as IReferenceAware;
                // Only models that implement IReferenceAware get references, and the same null
                // check guards DisableReference on the cancel and failure paths.
                if (modelRef != null) modelRef.EnableReference(rootModel.ProjectContext);
                try
                {
                    // 显示配置窗口
                    var ret = SettingOperation.ShowSetting(_graphicModel, BeforeShowSetting, AfterShowSetting, CreateViewModel(_graphicModel));
                    // Only a result of exactly true creates the component; any other value takes
                    // the cancel branch.
                    if (ret == true)
                    {
                        // 确定创建
                        _newComponent = CreateNewComponent(designPanel.Context);
                        // The item is inserted at default(Point), which is (0,0). Committing is
                        // posted at Input priority, which runs after WPF's render pass, so the
                        // drag-move starts once the new item is visible. If insertion cannot
                        // start, the group opened in CreateNewComponent is aborted instead.
                        if (StartInsert(designPanel.Context.RootItem, _newComponent, default(Point), _graphicModel))
                            // 产生视觉变化后撤消/重做栈事务转换
                            Application.Current.Dispatcher.BeginInvoke(
                                new Action<ChangeGroup, DesignItem>(CallNextChangeGroup),
                                System.Windows.Threading.DispatcherPriority.Input,
                                _changeGroup,
                                _newComponent);
                        else
                            _changeGroup.Abort();
                    }
                    else
                    {
                        if (modelRef != null) modelRef.DisableReference();
                        designPanel.Context.Services.Tool.CurrentTool = designPanel.Context.Services.Tool.PointerTool;
                    }
                }
                catch
                {
                    if (modelRef != null) modelRef.DisableReference();
                    // The field is null if the failure came before CreateNewComponent. Abort
                    // errors are only logged, so the original exception is the one rethrown.
                    if (_changeGroup != null)
                    {
                        try
                        {
                            _changeGroup.Abort();
                        }
                        catch (Exception ex)
                        {
                            LoggingService.Error(ex.ToString());
                        }
                    }
                    throw;
                }
                finally
                {
                    // The model is cleared on every exit path, so the field holds it only during
                    // this call.
                    _graphicModel = null;
                }
            }
        }

        /// <summary>
        ///     Gets the configuration values.
        /// </summary>
        [CanBeNull]
        protected virtual IDictionary<string, object> GetWindowSettings()
        {
            // Returning null means there are no window settings.
            return null;
        }

        /// <summary>
        /// For example, a default size of 100x50 gives the rectangle (0,0,100,50) before rounding.
        /// The method returns false with no other effect if placement cannot start; otherwise it
        /// registers the model against the item and selects the item before committing the
        /// placement.
        /// </summary>
        private static bool StartInsert(DesignItem contextRoot, DesignItem item, Point pos, IGraphic graphicModel)
        {
            var defaultSize = ModelTools.GetDefaultSize(item);
            var insertRect = new Rect(pos, defaultSize).Round();
            var insertRects = new[] {insertRect};
            var op = PlacementOperation.TryStartInsertNewComponents(contextRoot, new[] {item}, insertRects, PlacementType.AddItem);
            if (op == null)
                return false;

            contextRoot.Services.GetRootGraphicRegistry().RegisterRootGraphic(graphicModel, item);
            contextRoot.Services.Selection.SetSelectedComponents(new[] {item});
            op.Commit();
            return true;
        }

        /// <summary>
        /// Called when the tool is deactivated
        /// </summary>
        public virtual void Deactivate(ObraFenPanel designPanel)
        {
        }

        /// <summary>
        /// Gets the cursor that is displayed when the tool is active
        /// </summary>
        public virtual Cursor Cursor
        {
            get { return Cursors.Arrow; }
        }

        /// <summary>
        /// The default null view model is passed as-is to ShowSetting and to the before/after
        /// hooks.
        /// </summary>
        protected virtual object CreateViewModel(IGraphic graphic)
        {
            return null;
        }

        /// <summary>
        /// The generic argument decides which control type CreateNewComponent instantiates.
        /// </summary>
        private readonly Type _componentType = typeof(T);
        /// <summary>
        /// Opened in CreateNewComponent, then either committed in CallNextChangeGroup or aborted by
        /// Activate.
        /// </summary>
        private ChangeGroup _changeGroup;
        private DesignItem _newComponent;
        private IGraphic _graphicModel;
        private DesignContext _designContext;

        private DesignItem CreateNewComponent(DesignContext context)
        {
            DesignItem newItem;
            // The control is built through the extension manager's custom instance factory with
            // null arguments and then registered to obtain its design item.
            var control = context.Services.ExtensionManager.CreateInstanceWithCustomInstanceFactory(_componentType,
                                                                                                    null);
            // 创建一个 DesignItem 对象，并且注册设计服务
            newItem = context.Services.Component.RegisterComponentForDesigner(control);
            // 创建一个新的组合事件
            // 在回调该操作后，组合事件将会在确定或取消的情况下提交或终止
            _changeGroup = newItem.OpenGroup(GetOperationName());

            //初始化控件
            context.Services.ExtensionManager.ApplyDefaultInitializers(newItem);

            return newItem;
        }

        protected virtual string GetOperationName()
        {
            // The resource key is resolved by StringParser and used as the change group's name.
            return StringParser.Parse("${res:添加元件}");
        }

        /// <summary>
        /// 生成器件Id 
        /// </summary>
        /// <param name="modelType">器件模型类型</param>
        protected int GenerateComponentId(Type modelType)
        {
            // Relies on _designContext, which is set only by Activate.
            return _designContext.Services.GetComponentIdGenerator().GenerateId(modelType);
        }

        /// <summary>
        /// Called by the meter, move and numeric-char tools' constructors; it does nothing.
        /// </summary>
        protected void Initialize()
        {
        }

        protected virtual void BeforeShowSetting(object viewModel)
        {
        }
        protected virtual void AfterShowSetting(object viewModel)
        {
        }
        protected Project.FsProject Project
        {
            get
            {
                // Returns the nearest FsProject found on the layout model itself or its parents;
                // like GenerateComponentId, it needs Activate to have run first.
                return ModelHelper.FirstSelfOrParent<FsProject>(_designContext.Services.GetLayoutService().Model);
            }
        }

        /// <summary>
        /// 当视觉效果产生之后将会调用该方法
        /// </summary>
        private void CallNextChangeGroup(ChangeGroup group, DesignItem items)
        {
            // Reads _newComponent and _changeGroup as they are when the callback runs. If the
            // drag-move or the commit throws, the group is aborted and the exception rethrown.
            try
            {
                var tool = new DesignItemDragMover(_newComponent);
                tool.BeginDragMove();
                _changeGroup.Commit();
            }
            catch (Exception)
            {
                _changeGroup.Abort();
                throw;
            }
        }

    }
}
