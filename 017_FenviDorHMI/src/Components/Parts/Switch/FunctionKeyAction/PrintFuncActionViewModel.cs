/*
 * View model for the print action that adds no members of its own and relies on its base class
 * bound to a PrintFuncActionInfo model.
 */
using Caliburn.Micro;
using FenviDor.View;

namespace FenviDor.Hmi.Components.Parts.Switch.FunctionKeyAction
{
    public class PrintFuncActionViewModel: ConductorWithModel<object,PrintFuncActionInfo>
    {

    }
}
