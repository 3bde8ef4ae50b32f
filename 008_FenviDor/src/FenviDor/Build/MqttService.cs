/*
 * Resolves the shared build context, attaches it to the current project, and uses the HMI project
 * model to turn HMI addresses into communication-parameter files and register strings. Build
 * writes one binary .con file for each serial port and each Ethernet PLC tied to a device the
 * addresses reference, then compiles every address into a comma-separated register line.
 * GetRegList does only the register step. Both add the HMI service's port lookup to the static
 * GetPortId delegate, so it stays null until one of them has run.
 */
using AddressCompiler;
using AddressViews;
using App.Devices.Ethernet;
using BuildPipeline;
using Torvoto.Infrastructure;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Address;
using FenviDor.Project;
using PlcPortConfig;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AddressViewModel = AddressViews.AddressViewModel;

namespace FenviDor.Build
{
    public class MqttService
    {
        /// <summary>
        /// Multicast delegate: each Build or GetRegList call appends another handler, and invoking
        /// it returns the result of the last one added.
        /// </summary>
        public static Func<Guid, ushort> GetPortId;

        /// <summary>
        /// 要收集的hmi地址
        /// </summary>
        /// <param name="fileName">文件所属文件</param>
        /// <param name="addresss">hmi地址</param>
        public static List<string> Build(string fileName, List<INewAddress> addresss, Guid deviceId)
        {
            var services = IoC.Resolve<ProjectBuildContext>();
            // The project must be attached before any service is read, so that the port model and
            // address services reflect the current project file.
            services.AttachProject(FsProjectService.CurrentProject.FileName);

            var port = services.Services.HmiProjectService();
            var model = port.Model;
            // Keeps only serial ports whose device is referenced by at least one address; an empty
            // address list yields no serial files.
            var localPorts = model.LocalConnectionInfo.UsedPorts.Where(p => addresss.Any(t => t.Raw.DeviceId == p.DeviceId)).ToList();
            foreach (var p in localPorts)
            {
                var e = PortModelExtensions.BuildComParams(p, services);
                // fileName is used as a plain prefix, so it must end with any needed separator;
                // for example "out/" with PortID 2 gives "out/com_2.con".
                string type = fileName + "com_" + p.PortID + ".con";
                Export(e, type);
            }

            // Unlike the serial ports, an Ethernet PLC is also kept when its DeviceId equals
            // deviceId, even if no address refers to it.
            var tcp = model.EthernetConnectionInfo.InternetPLCInfos
                .Where(p => addresss.Any(t => t.Raw.DeviceId == p.DeviceId) || p.DeviceId == deviceId).ToList();

            foreach (var p in tcp)
            {
                var d = ComPortMapper.GetComPrmEx(p, port.GetPortId(p.DeviceId), services);

                // The number in the file name comes from the HMI service's port lookup for the
                // device, the same value passed to GetComPrmEx.
                string type = fileName + "tcp_" + port.GetPortId(p.DeviceId) + ".con";
                Export(d, type);
            }

            // One string is added per address, in input order.
            List<string> res = new List<string>();
            foreach (var item in addresss)
            {
                var str = GetAddress(services, item);
                res.Add(str);
            }

            GetPortId += port.GetPortId;
            return res;
        }

        public static List<string> GetRegList(List<INewAddress> addresss)
        {
            var services = IoC.Resolve<ProjectBuildContext>();
            services.AttachProject(FsProjectService.CurrentProject.FileName);

            var port = services.Services.HmiProjectService();

            List<string> res = new List<string>();
            foreach (var item in addresss)
            {
                var str = GetAddress(services,item);
                res.Add(str);
            }

            GetPortId += port.GetPortId;
            return res;
        }

        public static void GetDeviceBit(List<INewAddress> addresss)
        {
            var services = IoC.Resolve<ProjectBuildContext>();
            services.AttachProject(FsProjectService.CurrentProject.FileName);

            var port = services.Services.HmiProjectService();
            var model = port.Model;
        }

        /// <summary>
        /// 输出文件
        /// </summary>
        private static void Export(ComPrm comPrm, string fileName)
        {
            // FileMode.Create overwrites an existing file. Fields are written in a fixed order
            // with BinaryWriter's encoding for each field's type, so any reader must use the same
            // order and widths.
            using (var fs = File.Open(fileName, FileMode.Create))
            {
                var sw = new BinaryWriter(fs);
                sw.Write(comPrm._flag);
                sw.Write(comPrm._hardware);
                sw.Write(comPrm._protocolType);
                sw.Write(comPrm._maxListLen);

                sw.Write(comPrm._no);
                sw.Write(comPrm._workMode);
                sw.Write(comPrm._byteOrder);
                sw.Write(comPrm._datBits);

                sw.Write(comPrm._checkBits);
                sw.Write(comPrm._baud);
                sw.Write(comPrm._stopBits);
                sw.Write(comPrm._masterSlaveMode);

                sw.Write(comPrm._plcDrvNo);
                sw.Write(comPrm._plcResponceTimeout);
                sw.Write(comPrm._protocalTimeout1);
                sw.Write(comPrm._protocalTimeout2);

                sw.Write(comPrm._slaveNo);
                sw.Write(comPrm._maxBlockWords);
                sw.Write(comPrm._maxBlockBits);
                sw.Write(comPrm._maxSpaceWords);

                sw.Write(comPrm._maxSpaceBits);
                sw.Write(comPrm._comIntervals);
                sw.Write(comPrm._almInfDispTms);
                sw.Write(comPrm._nRetrys);
                sw.Write(comPrm._broadNo);
            }
        }

        private static string GetAddress(ProjectBuildContext context, INewAddress bitAddress)
        {
            var services = context.Services;
            bool addressFlag;
            // The view model resolves the address against the project's labels and tag library.
            // Its MainView is then compiled into register parameters, using its own read-only
            // state.
            AddressViewModel addressView = new AddressViewModel(bitAddress, services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), out addressFlag, false, null, null, false);
            var res = RegisterCompiler.BuildRegPrm(addressView.MainView(), services.HmiProjectService(), services.ProjectSettingsService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache(), addressView.MainView().IsReadOnly());
            return GetReg(
                res);
        }

        private static string GetReg(object regPrm)
        {
            // Eleven fields are joined with commas and no spaces, in this fixed order. The cast
            // throws InvalidCastException if the compiler returns anything other than RegPrm.
            return $"{((RegPrm)regPrm)._flag},{((RegPrm)regPrm).Flag2},{((RegPrm)regPrm)._serverId},{((RegPrm)regPrm)._portNo},{((RegPrm)regPrm)._plcNo},{((RegPrm)regPrm)._regType},{((RegPrm)regPrm)._regId},{((RegPrm)regPrm)._width},{((RegPrm)regPrm)._addr},{((RegPrm)regPrm)._subRegId},{((RegPrm)regPrm)._subAddr}";
        }
    }
}
