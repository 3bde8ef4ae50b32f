/*
 * Binds the numeric-character component in the designer by specializing the project binder to
 * NumericCharInfo and NumericChar and supplying its view model.
 */
using System.Windows;
using FenviDor.Components;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.HMI;
using FenviDor.Project;
using Microsoft.Win32;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Binders.Components;

namespace NumericCharBinders
{
    internal class NumericCharBinder :
        ProjectViewBinderBase<NumericCharInfo, NumericChar>
    {
        /// <summary>
        /// Unlike the alert binder, this also passes the project's graphics library, so project
        /// must not be null here.
        /// </summary>
        protected override object CreateViewModel(DesignItem designItem, NumericChar view, NumericCharInfo model, FsProject project)
        {
            return new NumericCharViewModel(view, model, project.GraphLib);
        }
    }
}
