/*
 * Base for single-step creation tools that open the settings dialog for a newly created item at
 * commit time, and use the dialog's answer to decide whether the commit goes ahead.
 */
using System.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Operations;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Tools
{
    public abstract class ComplatedShowSettingToolBase<T> : SingleStepCreateComponentTool<T> where T : FrameworkElement
    {
        protected ComplatedShowSettingToolBase( bool synchronousPosition = false )
            : base( synchronousPosition )
        {
        }

        protected override bool OnCommiting( DesignItem createdItem )
        {
            // The model behind the design item comes from its graphics provider, so the dialog
            // edits that same model.
            IGraphic graphic = createdItem.Services.GetGraphicsProvider().GetGraphic( createdItem );
            createdItem.Services.GetSerializationService().Stop();
            // The commit proceeds only when ShowSetting returns exactly true, and any other result
            // rejects it.
            return SettingOperation.ShowSetting( graphic, createdItem, null ) == true;
        }
    }
}
