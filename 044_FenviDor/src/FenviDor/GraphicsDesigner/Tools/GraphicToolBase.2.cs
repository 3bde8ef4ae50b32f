/*
 * Base for drawing tools that attach to a design panel. Activate records the panel, clears the
 * selection and hooks the left-button-down and right-button-up handlers. Deactivate unhooks them,
 * so the two calls must be paired on the same panel. Subclasses supply the model and graphic
 * factories and override the mouse handlers. Component ids come from the workbench's active
 * graphics view, not from the stored panel.
 */
using System;
using FenviDor.GraphicsDesign;
using ICSharpCode.SharpDevelop.Gui;

using ICSharpCode.WpfDesign;
using System.Windows.Input;

namespace FenviDor.GraphicsDesigner.Tools
{
   /// <summary>
   /// 矢量编辑器工具的基类。
   /// </summary>
   public abstract class GraphicToolBase<T> : ITool where T : System.Windows.FrameworkElement
   {
      #region Protected Fields

      /// <summary>
      /// Set by Activate and read by subclasses; Deactivate does not clear it, so it keeps the last
      /// activated panel.
      /// </summary>
      protected ObraFenPanel DesignPanel;

      #endregion Protected Fields

      #region Protected Methods

      /// <summary>
      /// 创建组件对应的模型数据。
      /// </summary>
      /// <returns></returns>
      protected abstract FenviDor.GraphicsDesign.IGraphic CreateModel();

      /// <summary>
      /// 创建一个图形实例。
      /// </summary>
      /// <returns></returns>
      protected abstract T CreateGraphic();

      #endregion Protected Methods

      #region Public Methods

      /// <summary>
      /// 激活工具。
      /// </summary>
      /// <param name="designPanel"></param>
      public void Activate(ObraFenPanel designPanel)
      {
         DesignPanel = designPanel;
         // The context's Services may be null, and then the selection is left as it was.
         if (designPanel.Context.Services != null)
         {
            designPanel.Context.Services.Selection.SetSelectedComponents(null);
         }
         designPanel.MouseLeftButtonDown += DesignPanelMouseLeftButtonDown;
         designPanel.MouseRightButtonUp += DesignPanelMouseRightButtonUp;
      }

      /// <summary>
      /// 反激活工具。
      /// </summary>
      /// <param name="designPanel"></param>
      public void Deactivate(ObraFenPanel designPanel)
      {
         designPanel.MouseLeftButtonDown -= DesignPanelMouseLeftButtonDown;
         designPanel.MouseRightButtonUp -= DesignPanelMouseRightButtonUp;
      }

      public virtual Cursor Cursor => Cursors.Pen;

      #endregion Public Methods

      #region Protected Methods

      protected virtual void DesignPanelMouseRightButtonUp(object sender, MouseButtonEventArgs e)
      {
      }

      protected virtual void DesignPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
      {
      }

      /// <summary>
      /// 提示：ChangeGroup的组名，用于撤销/还原的条目名称。
      /// </summary>
      protected virtual string GroupName => "Drop Control";

      /// <summary>
      /// 获取当前绘图设计器中的控件中心内容。
      /// </summary>
      /// <returns></returns>
      protected static IGraphicsViewContent GetGraphicsViewContent()
      {
         // Throws ArgumentNullException when no view is active or the active view is not a
         // graphics view, so callers never receive null.
         var ret = WorkbenchSingleton.Workbench.ActiveViewContent as IGraphicsViewContent;
         if (ret == null)
         {
            throw new ArgumentNullException();
         }
         return ret;
      }

      /// <summary>
      /// 为正在编辑的组件生成一个唯一标识。
      /// </summary>
      /// <param name="modelType">绘图元素模型的类型。</param>
      /// <returns></returns>
      protected int GenerateComponentId(System.Type modelType)
      {
         // The generator is looked up from the active view's services on each call. Ids therefore
         // come from whichever design context is active at call time, which need not be
         // DesignPanel's.
         var v = GetGraphicsViewContent();
         return ServiceContainerExtension.GetComponentIdGenerator(v.DesignContext.Services).GenerateId(modelType);
      }

      #endregion Protected Methods
   }
}
