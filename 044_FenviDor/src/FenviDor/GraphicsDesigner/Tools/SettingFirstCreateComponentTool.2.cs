/*
 * Abstract base for a design tool that adds a new component. On activation it creates a graphic
 * model through the subclass, binds it to the project's references and shows a settings dialog. If
 * the dialog is confirmed, it creates a design item of type T, places it in the root item and
 * selects it. It then starts a drag move on the dispatcher. The undo group opened while creating
 * the item is committed or aborted depending on how these steps end.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DesignItemDragDrop;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Model;
using FenviDor.Reference;
using FenviDor.Services;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace FenviDor.GraphicsDesigner.Tools
{
	/// <summary>
	/// 设置第一次创建组件工具
	/// </summary>
	public abstract class SettingFirstCreateComponentTool<T> : ITool
	{
		protected Project.FsProject Project
		{
			// Walks from the layout model up to the first FsProject, itself or a parent;
			// designContext must already be set by Activate.
			get { return Model.ModelHelper.FirstSelfOrParent<Project.FsProject>(designContext.Services.GetLayoutService().Model); }
		}


		public virtual void Activate(ObraFenPanel designPanel)
		{
			var errorReportService = IoC.Resolve<IErrorReportService>();
			using (errorReportService.Mute)
			{
				designContext = designPanel.Context;
				// The layout model must be IReferenceAware, because its ProjectContext is handed
				// to the new graphic.
				var project = designContext.Services.GetLayoutService().Model as IReferenceAware;
				if (project == null)
				{
					throw new ArgumentNullException("rootModel");
				}
				graphic = CreateModel();
				var aware = graphic as IReferenceAware;
				// References are enabled before the dialog opens and disabled again on cancel or
				// failure.
				if (aware != null)
					aware.EnableReference(project.ProjectContext);
				try
				{
					// Only an explicit true proceeds; false or null is handled as a cancel.
					if (SettingOperation.ShowSetting(graphic, BeforeShowSetting, AfterShowSetting, CreateViewModel(graphic)) == true)
					{
						// CreateDesignItem also opens undoGroup, so every path after this point
						// must commit or abort it.
						designItem = CreateDesignItem(designPanel.Context);
						if (TryPlacementDrop(designPanel.Context.RootItem, designItem, new Point(), graphic))
						{
							// The drag move is deferred at Input priority and the group is
							// committed once it starts; an exception there aborts the group and is
							// rethrown.
							Application.Current.Dispatcher.BeginInvoke(
								(Action<ChangeGroup, DesignItem>)(
									(undo, c) =>
									{
										try
										{
											new DesignItemDragMove(designItem).StartDragMove();
											undoGroup.Commit();
										}
										catch (Exception)
										{
											undoGroup.Abort();
											throw;
										}
									}
								),
								DispatcherPriority.Input, undoGroup, designItem);
						}
						else
						{
							undoGroup.Abort();
						}
					}
					else
					{
						//取消了设置
						if (aware != null)
							aware.DisableReference();
						// After a cancel, control returns to the pointer tool.
						designPanel.Context.Services.Tool.CurrentTool = designPanel.Context.Services.Tool.PointerTool;
					}
				}
				catch (Exception)
				{
					if (aware != null)
						aware.DisableReference();
					// undoGroup is null when the failure came before any design item was created;
					// errors from Abort are logged so the original exception is the one rethrown.
					if (undoGroup != null)
					{
						try
						{
							undoGroup.Abort();
						}
						catch (Exception e)
						{
							LoggingService.Error(e.ToString());
						}
					}
					throw;
				}
				finally
				{
					// The model reference is cleared on every exit path.
					graphic = null;
				}
			}
		}


		/// <summary>
		/// 获取窗口设置
		/// </summary>
		[CanBeNull]
		protected virtual IDictionary<string, object> GetWindowSettings()
		{
			return null;
		}


		/// <summary>
		/// 放置元件
		/// </summary>
		private static bool TryPlacementDrop(DesignItem container, DesignItem item, Point position, IGraphic graphic)
		{
			var size = ModelTools.GetDefaultSize(item);
			// The component gets its default size at the given position, here the origin, rounded.
			var bounds = new Rect[] { new Rect(position, size).Round() };
			var operation = PlacementOperation.TryStartInsertNewComponents(container, new DesignItem[] { item }, bounds, PlacementType.AddItem);
			// A null operation means the container refused the insertion, and nothing is
			// registered.
			if (operation == null)
				return false;
			// The graphic is registered with its item before the item is selected and the
			// placement committed.
			container.Services.GetRootGraphicRegistry().RegisterRootGraphic(graphic, item);
			container.Services.Selection.SetSelectedComponents(new DesignItem[] { item });
			operation.Commit();
			return true;
		}


		/// <summary>
		/// 创建组件DesignItem
		/// </summary>
		private DesignItem CreateDesignItem(DesignContext context)
		{
			//添加设计时元件模型
			var component = context.Services.ExtensionManager.CreateInstanceWithCustomInstanceFactory(type, null);
			//反向关联组件，将设计时元件转化为DesignItem
			var rtItem = context.Services.Component.RegisterComponentForDesigner(component);
			// Every change made after this line, including the default initializers, belongs to
			// this undo group.
			undoGroup = rtItem.OpenGroup(GetOperationName());
			context.Services.ExtensionManager.ApplyDefaultInitializers(rtItem);
			return rtItem;
		}

		/// <summary>
		/// 获取操作名
		/// </summary>
		protected virtual string GetOperationName()
		{
			return StringParser.Parse("${res:添加元件}");
		}

		/// <summary>
		/// 生成组件id
		/// </summary>
		protected int GenerateComponentId(Type modelType)
		{
			return designContext.Services.GetComponentIdGenerator().GenerateId(modelType);
		}


		public virtual void Deactivate(ObraFenPanel designPanel)
		{
		}

		/// <summary>
		/// 显示设置前操作
		/// </summary>
		protected virtual void BeforeShowSetting(object viewModel)
		{
		}


		/// <summary>
		/// 显示设置后操作
		/// </summary>
		protected virtual void AfterShowSetting(object viewModel)
		{
		}

		public virtual Cursor Cursor
		{
			get { return Cursors.Arrow; }
		}

		protected abstract IGraphic CreateModel();
		protected virtual Object CreateViewModel(IGraphic graphic)
		{
			return null;
		}

		private DesignItem designItem;

		private ChangeGroup undoGroup;

		/// <summary>
		/// The component instance is built from this type through the extension manager.
		/// </summary>
		private readonly Type type = typeof(T);

		private IGraphic graphic;
		private DesignContext designContext;
	}
}
