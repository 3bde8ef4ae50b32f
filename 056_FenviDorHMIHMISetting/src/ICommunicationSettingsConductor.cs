/*
 * Lets callers select the communication tab for a given port ID.
 */
using Caliburn.Micro;
using FenviDor.Hmi.Device;

namespace FenviDor.HMI.HMISetting
{
    public interface ICommunicationSettingsConductor
    {
        void SelectComTab(int portId);
    }
}
