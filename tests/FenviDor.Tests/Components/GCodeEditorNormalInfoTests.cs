using System;
using System.Reflection;
using FenviDor.Components.Parts.GCodeEditor;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A G-code editor's registers (018's GCodeEditorNormalInfo) as a screen loads them from its DTO and saves them back.
    /// </summary>
    [Collection("IDE host")]
    public class GCodeEditorNormalInfoTests
    {
        [Fact]
        public void ADisabledPathRegisterIsSavedAsTheDefaultWordAddressAndAnEnabledOneAsStored()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var dto = new GCodeEditorNormalInfoDto
            {
                TargetPlcPath = "PlcLogic/_cnc/",
                UseAgePathRegister = false,
                PathRegisterAddress = new AddressInfoDto { AddressType = AddressTypeDto.Bit },
                UseFileOperation = true,
                FileOperationAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word },
            };

            var info = GCodeEditorNormalInfo.FetchAsChild(dto);
            var saved = new GCodeEditorNormalInfoDto();
            info.Save(saved);

            Assert.Equal(AddressTypeDto.Word, saved.PathRegisterAddress.AddressType);
            Assert.Equal(16, saved.PathRegisterAddress.WordCount);
            Assert.Equal(AddressTypeDto.Word, saved.FileOperationAddress.AddressType);
        }
    }
}
