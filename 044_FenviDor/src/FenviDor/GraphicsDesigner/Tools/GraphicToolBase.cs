/*
 * Abstract base for designer tools that create graphics with the mouse. Activate stores the panel,
 * resets the selection through the panel's services and routes left-down and right-up mouse events
 * to overridable handlers. Deactivate unhooks those handlers. Subclasses provide the data model
 * through CreateModel and the visual element through CreateGraphic. New component ids come from
 * the id generator of the active graphics view.
 */
using System;
using ICSharpCode.WpfDesign;
using System.Windows;
using ICSharpCode.SharpDevelop.Gui;
using System.Windows.Input;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.Components;
using FenviDor.Components.Parts;

namespace FenviDor.GraphicsDesigner.Tools
{
    public abstract class GraphicToolBase<T> : ITool where T: System.Windows.FrameworkElement
    {
        /// <summary>
        /// Set by Activate and not cleared by Deactivate, so it keeps the last panel.
        /// </summary>
        protected ObraFenPanel DesignPanel;

        #region Implements of ITool
        public void Activate(ObraFenPanel designPanel)
        {
            DesignPanel = designPanel;
            ICSharpCode.WpfDesign.ServiceContainer services;
            services = designPanel.Context.Services;
            // The selection reset is skipped when the context has no services.
            if (services != null)
            {
                services.Selection.SetSelectedComponents(null);
            }
            // Activate and Deactivate must be called in pairs. A second Activate without
            // Deactivate adds the handlers again, so each click would be handled twice.
            designPanel.MouseLeftButtonDown += DesignPanelMouseLeftButtonDown;
            designPanel.MouseRightButtonUp += DesignPanelMouseRightButtonUp;
        }

        public void Deactivate(ObraFenPanel designPanel)
        {
            designPanel.MouseLeftButtonDown -= DesignPanelMouseLeftButtonDown;
            designPanel.MouseRightButtonUp -= DesignPanelMouseRightButtonUp;
        }

        public virtual Cursor Cursor
        {
            get
            {
                return Cursors.Pen;
            }
        }

        #endregion

        protected abstract IGraphic CreateModel();

        protected abstract T CreateGraphic();

        protected virtual void DesignPanelMouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
        }

        protected virtual void DesignPanelMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
        }

        /// <summary>
        /// Used by derived placement code as the name of the undo change group opened when an item
        /// is created.
        /// </summary>
        protected virtual string GroupName
        {
            get
            {
                return "Drop Control";
            }
        }

        protected static IGraphicsViewContent GetGraphicsViewContent()
        {
            var viewContent = ICSharpCode.SharpDevelop.Gui.WorkbenchSingleton.Workbench.ActiveViewContent as FenviDor.GraphicsDesign.IGraphicsViewContent;

            // The as-cast gives null when there is no active view or it is not a graphics view, so
            // id generation only works inside a graphics editor.
            if (viewContent == null)
            {
                throw new ArgumentNullException();
            }
            return viewContent;

        }

        protected int GenerateComponentId(Type modelType)
        {
            return ServiceContainerExtension.GetComponentIdGenerator(GetGraphicsViewContent().DesignContext.Services).GenerateId(modelType);

        }
    }
}
