using Caliburn.Micro;

namespace FenviDor.HMI.Controls
{
    /// <summary>
    /// The OPC UA node manager dialog (OPCUANodeTreeView) that OPCUANodeService and 056's network
    /// service page open modally (declared nowhere; written from those callers, which only create and
    /// show it).
    /// </summary>
    public class OPCUANodeTreeViewModel : Screen
    {
    }
}
