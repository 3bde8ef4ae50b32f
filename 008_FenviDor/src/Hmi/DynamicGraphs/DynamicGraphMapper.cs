/*
 * Turns dynamic-graph settings into a node writer for serialization. It returns null when the
 * feature is off, otherwise packs the three control options into bit flags and attaches an address
 * register built from the context's services.
 */
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraphNew;
using RegisterAddressing;
using ServiceHost;
using SingleChildNodes;

namespace Hmi.DynamicGraphs
{
    internal static class DynamicGraphMapper
    {
        public static SingleChildNodeWriter MapDynamicGraph(this object parameter, object context)
        {
            // A non-null parameter of any other type fails this cast with an InvalidCastException.
            if (parameter == null || !((DynamicGraphData)parameter).UseDynamicGraph)
            {
                return null;
            }
            DynamicGraphData graphData = (DynamicGraphData)parameter;
            SingleChildNodeWriter writer = new SingleChildNodeWriter();
            // Each enabled option ORs in its own bit, so position plus rotate gives 1 | 4 = 5.
            if (graphData.IsControlPostion)
            {
                writer.Version |= 1u;
            }
            if (graphData.IsControlSize)
            {
                writer.Version |= 2u;
            }
            if (graphData.IsControlRotate)
            {
                writer.Version |= 4u;
            }
            // The context must be a BuildContext whose Services is this host type, or the casts
            // throw.
            AddressBook.ServiceHost services = (AddressBook.ServiceHost)((BuildContext)context).Services;
            writer.Child = AddressRegisterBuilder.Build(graphData.ControlAddress, services.OperandOne, services.OperandTwo, services.OperandThree, services.OperandFour);
            return writer;
        }
    }
}
