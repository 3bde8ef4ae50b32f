/*
 * Defines the view model for an OperateLog view and its OperateLogInfo part; its only
 * customization is taking the operate-log style key from BinderResources.
 */
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using System.Windows;

namespace OperateLogModels
{
    class OperateLogViewModel : ViewModelBase<OperateLog, OperateLogInfo>
    {
        protected override ComponentResourceKey GetComponentResourceKey()
        {
            return BinderResources.OperateLogStyleKey;
        }
    }
}
