/*
 * Runs when the active workbench view is a graphics designer whose root element is a Window or
 * Canvas, and then passes that designer's DesignContext to EditOperator.AlignHorizontalCenters.
 * Every other case returns without doing anything.
 */
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;
using FenviDor.GraphicsDesigner.Presentation.Transitions;
using System.Windows;
using System.Windows.Controls;
using FenviDor.Operations;
using FenviDor.Hmi;
using FenviDor.Services;
using FenviDor.Stores;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.GraphicsDesigner.Operations;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class CenterHorizontalCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // The cast gives null when any other kind of view is active, so the command does
            // nothing.
            var view = WorkbenchSingleton.Workbench.ActiveViewContent as GraphicsDesignerViewContent;

            if (view != null)
            {
                DesignItem root = view.DesignSurface.DesignContext.RootItem;

                // A root of another type, such as a Grid, skips the call.
                if (root.View is Window || root.View is Canvas)
                {
                    EditOperator.AlignHorizontalCenters(view.DesignSurface.DesignContext);                    
                }
            }

            return;
        }
    }
}
