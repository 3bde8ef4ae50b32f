/*
 * Defines the shared location frames that name the device settings tabs and the child entries of a
 * serial port. It also maps serial port ids 0 to 3 to the COM1 to COM4 frames and back.
 * DeviceAddressProvider builds paths from these instances and DeviceLocationManager compares
 * incoming frames against them with ==. Each frame subclass clones to its own type with the same
 * id. Each one describes itself as localized resource text, the description hyphen and its id.
 */
namespace FenviDor.Hmi.Models.Device
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Locating;
    using FenviDor.Services.Fs;

    public static class DeviceLocationTable
    {
        /// <summary>
        /// Maps a port id to its COM frame, for example portId 2 to Com3. Any id outside 0 to 3
        /// throws InvalidOperationException.
        /// </summary>
        public static TabItemLocationFrame GetSerialLocationFrame(int portId)
        {
            if (portId == 0)
            {
                return Com1;
            }

            if (portId == 1)
            {
                return Com2;
            }

            if (portId == 2)
            {
                return Com3;
            }

            if (portId == 3)
            {
                return Com4;
            }

            throw new InvalidOperationException("Not valid portId:" + portId);
        }

        /// <summary>
        /// This is the inverse of GetSerialLocationFrame, so GetSerialId(GetSerialLocationFrame(n))
        /// gives back n for n from 0 to 3. Frames other than the four COM frames throw
        /// NotRecognizedLocationFrameException.
        /// </summary>
        public static int GetSerialId(TabItemLocationFrame locationFrame)
        {
            if (locationFrame == Com1)
            {
                return 0;
            }

            if (locationFrame == Com2)
            {
                return 1;
            }

            if (locationFrame == Com3)
            {
                return 2;
            }

            if (locationFrame == Com4)
            {
                return 3;
            }

            throw new NotRecognizedLocationFrameException(locationFrame);
        }

        /// <summary>
        /// The four serial frames use the COM name as their id, and that id is also the last part
        /// of their description.
        /// </summary>
        [NotNull]
        public static SerialLocationFrame Com1 = new SerialLocationFrame("COM1");

        [NotNull]
        public static SerialLocationFrame Com2 = new SerialLocationFrame("COM2");

        [NotNull]
        public static SerialLocationFrame Com3 = new SerialLocationFrame("COM3");

        [NotNull]
        public static SerialLocationFrame Com4 = new SerialLocationFrame("COM4");

        [NotNull]
        public static EthernetHMILocationFrame EthernetHMI = new EthernetHMILocationFrame("EthernetHMI");

        [NotNull]
        public static EthernetPLCLocationFrame EthernetPLC = new EthernetPLCLocationFrame("EthernetPLC");

        [NotNull]
        public static InternetPLCLocationFrame InternetPLC = new InternetPLCLocationFrame("InternetPLC");

        /// <summary>
        /// ServiceSetting is the one tab frame that DeviceLocationManager passes whole to
        /// ServiceLocationManager.
        /// </summary>
        [NotNull]
        public static ServiceSettingLocationFrame ServiceSetting = new ServiceSettingLocationFrame("ServiceSetting");

        /// <summary>
        /// DeviceLocationManager has no branch for this frame. A path starting with it has a second
        /// frame dequeued there and then throws NotRecognizedLocationFrameException.
        /// </summary>
        [NotNull]
        public static ServiceSettingLocationFrame PrinterSetting = new ServiceSettingLocationFrame("PrinterSetting");
    }

    /// <summary>
    /// These frames come right after a COM tab frame and choose the station address, the service
    /// station address or the work mode of that port.
    /// </summary>
    public static class ComLocationTable
    {
        [NotNull]
        public static IdentityLocationFrame StationAddress = new IdentityLocationFrame("StationAddress");

        [NotNull]
        public static IdentityLocationFrame ServiceAddressStation = new IdentityLocationFrame("ServiceAddressStation");

        [NotNull]
        public static IdentityLocationFrame WorkMode = new IdentityLocationFrame("WorkMode");
    }

    public class SerialLocationFrame : TabItemLocationFrame
    {
        public SerialLocationFrame([NotNull] string id)
            : base(id)
        {
        }

        /// <summary>
        /// Clone keeps the subclass, so a copied location still describes itself as a serial
        /// connection.
        /// </summary>
        public override LocationFrame Clone()
        {
            return new SerialLocationFrame(this.Id);
        }

        public override string GetDescription()
        {
            // For Com2 this returns the localized text for the resource key, the description
            // hyphen and "COM2".
            return StringParser.Parse("${res:本地连接}") + Location.GetDescriptionHyphen() + this.Id;
        }
    }

    public class EthernetHMILocationFrame : TabItemLocationFrame
    {
        public EthernetHMILocationFrame([NotNull] string id)
            : base(id)
        {
        }

        public override LocationFrame Clone()
        {
            return new EthernetHMILocationFrame(this.Id);
        }

        public override string GetDescription()
        {
            return StringParser.Parse("${res:FenviDor.HMIWizard.RemoteHMI}") + Location.GetDescriptionHyphen() + this.Id;
        }
    }

    public class EthernetPLCLocationFrame : TabItemLocationFrame
    {
        public EthernetPLCLocationFrame([NotNull] string id)
            : base(id)
        {
        }

        public override LocationFrame Clone()
        {
            return new EthernetPLCLocationFrame(this.Id);
        }

        public override string GetDescription()
        {
            return StringParser.Parse("${res:FenviDor.HMIWizard.RemotePLC2}") + Location.GetDescriptionHyphen() + this.Id;
        }
    }

    public class InternetPLCLocationFrame : TabItemLocationFrame
    {
        public InternetPLCLocationFrame([NotNull] string id)
            : base(id)
        {
        }

        public override LocationFrame Clone()
        {
            return new InternetPLCLocationFrame(this.Id);
        }

        public override string GetDescription()
        {
            return StringParser.Parse("${res:FenviDor.Project.InternetPLCNode.Name}") + Location.GetDescriptionHyphen() + this.Id;
        }
    }

    public class ServiceSettingLocationFrame : TabItemLocationFrame
    {
        public ServiceSettingLocationFrame([NotNull] string id)
            : base(id)
        {
        }

        public override LocationFrame Clone()
        {
            return new ServiceSettingLocationFrame(this.Id);
        }

        public override string GetDescription()
        {
            return StringParser.Parse("${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.DisplayName}") + Location.GetDescriptionHyphen() + this.Id;
        }
    }
}
