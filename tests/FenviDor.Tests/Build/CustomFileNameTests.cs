using System;
using BuildServices;
using FenviDor.Components.Parts.CustomFileManager;
using FenviDor.Components.Parts.DbOperation;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.CustomFileManager;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Infrastructure;
using Unity;
using Xunit;
using CustomFileBuilder = CustomFileBuilding.CustomFileBuilder;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A data sample's custom file manager with "variable file name" ticked, made as its page
    /// (017 FileManagerInfo and FileManagerSettingInfo) makes it, saved and built (008 CustomFileBuilder).
    /// </summary>
    [Collection("IDE host")]
    public class CustomFileNameTests
    {
        [Fact]
        public void AVariableFileNameBuildsAsATextAddress()
        {
            Guid panelId;
            var context = BuildProject.OpenPanel(out panelId);
            var devices = context.Services.HmiProjectService().Devices;
            var deviceService = Fake.Of<IDeviceService>((name, args) => name == "GetLocalDeviceId" ? panelId : name == "get_Devices" ? devices : null);
            // The designer's open project, whose device service its address editor asks.
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services"
                ? new FsServiceContainerProvider(Fake.Of<IServiceProvider>((n, a) => (Type)a[0] == typeof(IDeviceService) ? deviceService : Fake.Of((Type)a[0], null))) : null);
            IoC.Resolve<IUnityContainer>().RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            var sample = HistoryDataSaveModel.Load(new HistoryDataSaveInfoDto
            {
                Version = 6, Target = HistoryDataSaveTargetDto.HMI, SubDirectoryName = "log",
                DbOperationData = new DbOperationDto(), FileManagerData = new FileManagerDto(),
            });
            // As the data sample's file manager page (058 DataSamplePropertyViewModel) loads it, both boxes ticked and
            // the name's 16 words set as its dialog (FileManagerSettingViewModel) sets them.
            var manager = IoC.Resolve<FileManagerInfo>().Load(sample.FileManagerData, deviceService, Fake.Of<IAddressLabelService>(null));
            manager.UseFileManager = true;
            manager.FileManagerSetting.UseVariableFileName = true;
            manager.FileManagerSetting.FileNameAddress.OccupiedWord = 16;
            var saved = new HistoryDataSaveInfoDto();
            sample.Save(saved);

            var file = CustomFileBuilder.BuildCustomFile(HistoryDataSaveModel.Load(saved).FileManagerData, context);

            Assert.Equal(0x302u, file._fileName._flag);
        }
    }
}
