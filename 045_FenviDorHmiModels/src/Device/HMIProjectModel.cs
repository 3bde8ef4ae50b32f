/*
 * Represents an HMI project's device settings and converts them to and from HMIProjectInfoDto,
 * which is read from a file through DataContractSerializerHelper. Loading upgrades the DTO in
 * place, one version step at a time, while copying it into the model, so the DTO passed to Load is
 * changed as a side effect. Save always writes version 7, so a load followed by a save upgrades an
 * older file. HMI configurations are found in HmiServices by matching their Id to the project's
 * ID.
 */
using System;
using System.Linq;
using Csla;
using Torvoto.Annotations;
using Torvoto;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device.EthernetConnect;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Utility;

namespace FenviDor.Hmi.Models.Device
{
    [Serializable]
    public class HMIProjectModel : ModelBaseModel, IHMIProjectModel
    {
        public Guid DeviceId { get; set; }

        public int ID { get; set; }

        public string Name { get; set; }

        public int AdjustedColor { get; set; }

        public bool IsGprs { get; set; }

        public LocalConnectionModel LocalConnectionInfo { get; set; }

        /// <summary>
        /// Explicit interface members hand out the concrete sub-models under their interface types,
        /// so IHMIProjectModel callers see the same instances as this class.
        /// </summary>
        ILocalConnectionModel IHMIProjectModel.Local
        {
            get { return LocalConnectionInfo; }
        }

        public EthernetConnectionModel EthernetConnectionInfo { get; set; }

        public ServiceModel ServiceInfo { get; set; }

        public FlexLINKModel FlexLINKInfo { get; set; }

        public PrinterModel PrinterInfo { get; set; }

      
        public bool IsFtp { get; set; }

      
        public string FtpPassword { get; set; }

        public KeyboardModel KeyboardInfo { get; set; }

        public bool UseLan { get; set; }

        public int FLink { get; set; }

        public CloudServiceOnlineType CloudServiceOnlineType { get; set; }

        IEthernetConnectionModel IHMIProjectModel.EthernetConnectionInfo
        {
            get { return EthernetConnectionInfo; }
        }

        IServiceModel IHMIProjectModel.ServiceInfo
        {
            get
            {
                return ServiceInfo;
            }
        }

        [NotNull]
        public static HMIProjectModel Load([NotNull] FileName fileName)
        {
            if (fileName == null)
            {
                throw new ArgumentNullException("fileName");
            }

            
            // Reads the DTO from the file and delegates to the DTO overload, so file loads and
            // in-memory loads share the same upgrade steps.
            return Load(DataContractSerializerHelper.LoadDto<HMIProjectInfoDto>((string)fileName));
        }

        [NotNull]
        public static HMIProjectModel Load([NotNull] HMIProjectInfoDto macroInfoDto)
        {
            if (macroInfoDto == null)
            {
                throw new ArgumentNullException("languageInfoDto");
            }

            HMIProjectModel projectModel = new HMIProjectModel();
            projectModel.LoadCore(macroInfoDto);
            return projectModel;
        }

        private void LoadCore(HMIProjectInfoDto projectInfoDto)
        {
            // Looked up before any upgrade, using the ID stored in the file. The result is reused
            // by the version 2 and version 6 steps and is null when no configuration matches, in
            // which case those steps are skipped.
            IHmiConfiguration hmiConfig =
              HmiServices.DeviceConfigurationService.HmiProvider.GetConfigs().FirstOrDefault(
                t => t.Id == projectInfoDto.ID);
            if (projectInfoDto.Version < 1)
            {
                // Files below version 1 that name model 1000 are moved to model 1005, and the
                // configuration is fetched again for the new ID, so the name and the later steps
                // come from the 1005 entry.
                if (projectInfoDto.ID == 1000)
                {
                    projectInfoDto.ID = 1005;
                    hmiConfig =
                    HmiServices.DeviceConfigurationService.HmiProvider.GetConfigs().FirstOrDefault(
                      t => t.Id == projectInfoDto.ID);
                }

                if (hmiConfig != null)
                {
                    projectInfoDto.Name = hmiConfig.Name;
                }

                projectInfoDto.Version = 1;
            }

            // Because of the hmiConfig guard, a version-1 file with no matching configuration
            // keeps its stored AdjustedColor and IsGprs instead of taking 16 and the
            // configuration's GPRS flag.
            if (projectInfoDto.Version < 2 && hmiConfig!=null)
            {
                projectInfoDto.AdjustedColor = 16;
                projectInfoDto.IsGprs = hmiConfig.Gprs;
            }

            // Example: a version-2 file loads with FTP off and the password 888888, which
            // DeviceChecker rejects only if FTP is later turned on.
            if (projectInfoDto.Version < 3)
            {
                projectInfoDto.IsFtp = false;
                projectInfoDto.FtpPassword = "888888";
            }

            DeviceId = projectInfoDto.DeviceId;
            ID = projectInfoDto.ID;
            Name = projectInfoDto.Name;
            AdjustedColor = projectInfoDto.AdjustedColor;
            IsGprs = projectInfoDto.IsGprs;

            // A section missing from the DTO leaves the matching property null, and Save in turn
            // omits any null section.
            if (projectInfoDto.LocalConnectionInfo != null)
            {
                LocalConnectionInfo = LocalConnectionModel.Load(projectInfoDto.LocalConnectionInfo);
            }

            if (projectInfoDto.EthernetConnectionInfo != null)
            {
                EthernetConnectionInfo = EthernetConnectionModel.Load(projectInfoDto.EthernetConnectionInfo);
            }

            if (projectInfoDto.ServiceInfo != null)
            {
                ServiceInfo = ServiceModel.Load(projectInfoDto.ServiceInfo);
            }

            if (projectInfoDto.FlexLINKInfo != null)
            {
                FlexLINKInfo = FlexLINKModel.Load(projectInfoDto.FlexLINKInfo);
            }

            if (projectInfoDto.PrinterInfo != null)
            {
                PrinterInfo = PrinterModel.Load(projectInfoDto.PrinterInfo);
            }


            IsFtp = projectInfoDto.IsFtp;
            FtpPassword = projectInfoDto.FtpPassword;
            
            // Files below version 4 get a new keyboard DTO, which is loaded and then overwritten
            // with the first keyboard configuration from the IoC-resolved service and a USB
            // keyboard type. First throws when that service returns no configurations.
            if (projectInfoDto.Version < 4)
            {
                projectInfoDto.KeyboardInfo = new KeyboardInfoDto();

                KeyboardInfo = KeyboardModel.Load(projectInfoDto.KeyboardInfo);

                var kbConfig = Torvoto.Infrastructure.IoC.Resolve<IDeviceConfigurationService>().GetKeyboardConfiguration().First();
                KeyboardInfo.KeyboardID = kbConfig.ID;
                KeyboardInfo.KeyboardName = kbConfig.Name;
                KeyboardInfo.KeyboardType = KeyboardType.USB;
                KeyboardInfo.WorkMode = kbConfig.WorkMode;
                KeyboardInfo.Baud = kbConfig.Baud;
                KeyboardInfo.DataBits = kbConfig.DataBits;
                KeyboardInfo.StopBits = kbConfig.StopBits;
                KeyboardInfo.Parity = kbConfig.ParityType;
                KeyboardInfo.PortType = kbConfig.PortType;
            }
            else
            {
                // From version 4 on, the DTO must carry KeyboardInfo, since KeyboardModel.Load
                // throws ArgumentNullException on null.
                KeyboardInfo = KeyboardModel.Load(projectInfoDto.KeyboardInfo);
            }

            if (projectInfoDto.Version < 5)
            {
                projectInfoDto.UseLan = false;
            }

            if (projectInfoDto.Version < 6 && hmiConfig !=null)
            {
                projectInfoDto.SubType = hmiConfig.SubType;
            }

            if (projectInfoDto.Version < 7)
            {
                projectInfoDto.FLink = 0;
            }


            // UseLan and FLink are copied only after their upgrade steps above, so files below
            // versions 5 and 7 load them as false and 0.
            FLink = projectInfoDto.FLink;
            UseLan = projectInfoDto.UseLan;

            
            CloudServiceOnlineType = projectInfoDto.CloudServiceOnlineType.FromDto();
        }

        /// <summary>
        /// 保存
        /// </summary>
       [NotNull]
       public HMIProjectInfoDto Save()
        {
            // Only top-level fields go into the initializer; each non-null sub-model writes itself
            // into a new section DTO below, and a null sub-model leaves its section null.
            HMIProjectInfoDto info = new  HMIProjectInfoDto
                                          {
                                              DeviceId = this.DeviceId,
                                              ID = this.ID,
                                              Name = this.Name,
                                              AdjustedColor = this.AdjustedColor,
                                              IsGprs = this.IsGprs
                                          };
            if (LocalConnectionInfo != null)
            {
            if (info.LocalConnectionInfo == null)
            {
                info.LocalConnectionInfo = new LocalConnectionInfoDto();
            }

            LocalConnectionInfo.Save(info.LocalConnectionInfo);
            }

            if (EthernetConnectionInfo != null)
            {
            if (info.EthernetConnectionInfo == null)
            {
                info.EthernetConnectionInfo = new EthernetConnectionInfoDto();
            }

            EthernetConnectionInfo.Save(info.EthernetConnectionInfo);
            }

            if (ServiceInfo != null)
            {
            if (info.ServiceInfo == null)
            {
                info.ServiceInfo = new ServiceInfoDto();
            }

            ServiceInfo.Save(info.ServiceInfo);
            }
            if (FlexLINKInfo != null)
            {
                if (info.FlexLINKInfo == null)
                {
                    info.FlexLINKInfo = new FlexLINKInfoDto();
                }

                FlexLINKInfo.Save(info.FlexLINKInfo);
            }
            if (PrinterInfo != null)
            {
                if (info.PrinterInfo == null)
                {
                    info.PrinterInfo = new PrinterInfoDto();
                }
                PrinterInfo.Save(info.PrinterInfo);
            }

            // Must match the highest version handled in LoadCore: a new upgrade step needs this
            // number raised, or files saved now would run that step again on their next load.
            info.Version = 7;

            info.IsFtp = IsFtp;
            info.FtpPassword = FtpPassword;

            if (KeyboardInfo != null)
            {
                if (info.KeyboardInfo == null)
                {
                    info.KeyboardInfo = new KeyboardInfoDto();
                }

                KeyboardInfo.Save(info.KeyboardInfo);
            }

            info.UseLan = UseLan;
            info.FLink = FLink;
            info.CloudServiceOnlineType = CloudServiceOnlineType.ToDto();
            
            return info;
        }
    }
}
