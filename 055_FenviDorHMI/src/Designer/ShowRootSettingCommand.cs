/*
 * Menu command that shows the design surface's root item in the property pane by handing it to the
 * required IHandleSetProperties service.
 */
using System;
using FenviDor.GraphicsDesigner.Operations;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer;

namespace FenviDor.HMI.Designer
{
    public class ShowRootSettingCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            // Owner must be a DesignSurface; anything else throws ArgumentNullException.
            var designSurface = this.Owner as DesignSurface;
            if (designSurface == null)
                throw new ArgumentNullException("designSurface");

            //torvoto.studio.graphdesigner 视图界面和属性界面联动
            var _propertiesHandler = designSurface.DesignContext.Services.GetRequiredService<IHandleSetProperties>();
            _propertiesHandler.SetProperties(designSurface.DesignContext.RootItem);
        }
    }
}
