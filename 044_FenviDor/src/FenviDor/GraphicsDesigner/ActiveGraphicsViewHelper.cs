/*
 * Finds the workbench's active view as a graphics view and returns its design context.
 * GetActiveDesignContext goes through GetActiveGraphicsViewContent, which throws
 * ArgumentNullException when the workbench is missing, no view is active, or the active view is
 * not a graphics view. CanDrawingGraphics checks the same conditions plus an opened project, but
 * without throwing, so callers can test it before calling the getters.
 */
using System;
using ICSharpCode.SharpDevelop.Gui;

using FenviDor.GraphicsDesign;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner {

	/// <summary>
	/// 判断活动的视图辅助类
	/// 获取活动的视图
	/// 获取活动的设计者上下文
	/// </summary>
	public static class ActiveGraphicsViewHelper {

		#region GetActiveGraphicsViewContent

		/// <summary>
		/// 其实不等于null
		/// <see cref="WorkbenchSingleton.Workbench.ActiveViewContent"/>
		/// </summary>
		public static IGraphicsViewContent GetActiveGraphicsViewContent() {

			if (WorkbenchSingleton.Workbench == null) {
				throw new ArgumentNullException("WorkbenchSingleton.Workbench");
			}

			if (WorkbenchSingleton.Workbench.ActiveViewContent == null) {
				throw new ArgumentNullException("WorkbenchSingleton.Workbench.ActiveViewContent");
			}

			IGraphicsViewContent viewContent = WorkbenchSingleton.Workbench.ActiveViewContent
				 as IGraphicsViewContent;

			// The as-cast yields null for any other kind of view, so a non-graphics view raises
			// the same exception type as a missing one.
			if (viewContent == null) {
				throw new ArgumentNullException("WorkbenchSingleton.Workbench.ActiveViewContent must be IGraphicsViewContent");
			}

			return viewContent;
		}

		/// <summary>
		/// 获取活动图形视图的设计者上下文
		/// <see cref="WorkbenchSingleton.Workbench.ActiveViewContent"/>
		/// </summary>
		public static DesignContext GetActiveDesignContext() {
			var graphicsViewContent = GetActiveGraphicsViewContent();
			return graphicsViewContent.DesignContext;
		}

        /// <summary>
        /// 当前活动窗口是否是图形视图
        /// 并且设计框架、项目不存在不可用的情况
        /// </summary>
        public static bool CanDrawingGraphics {
			get {
				// Short-circuit order matters: Workbench is null-checked before its
				// ActiveViewContent is read.
				return FsProjectService.IsProjectOpened &&
					WorkbenchSingleton.Workbench != null &&
					(WorkbenchSingleton.Workbench.ActiveViewContent as IGraphicsViewContent) != null;
			}
		}

		#endregion
	}
}
