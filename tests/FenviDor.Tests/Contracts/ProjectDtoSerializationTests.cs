using System;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.HMI.Window;
using FenviDor.Models.HMI;
using FenviDor.Project;
using Xunit;

namespace FenviDor.Tests.Contracts
{
    /// <summary>The project file's data contracts written and read back as the project does.</summary>
    public class ProjectDtoSerializationTests
    {
        private static string Write<T>(T value)
        {
            using (var stream = new MemoryStream())
            {
                new DataContractSerializer(typeof(T)).WriteObject(stream, value);
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        private static T Read<T>(string xml)
        {
            using (var stream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xml)))
                return (T)new DataContractSerializer(typeof(T)).ReadObject(stream);
        }

        private static AddressInfoDto Address(uint main)
        {
            return new AddressInfoDto
            {
                Id = Guid.NewGuid(),
                AddressType = AddressTypeDto.Word,
                DeviceId = Guid.NewGuid(),
                MainAddress = main,
                DataType = DataTypeDto.Int32,
                UseStationReference = true,
                StationAddress = new AddressInfoDto { AddressType = AddressTypeDto.Word, MainAddress = main + 1 },
            };
        }

        [Fact]
        public void ProjectWindowActionAndSwitchComponentSurviveTheFile()
        {
            var project = new FsProjectDto { EnableHMI = true, Version = "10.176", CurrentLanguageId = 2 };
            var window = Guid.NewGuid();
            var action = new HMIWindowActionDto
            {
                ActionType = HMIWindowActionTypeDto.WindowInit,
                BitAddress = Address(100),
                WordAddress = Address(200),
                WordAddressConstant = 12.5,
                SwitchPage = window,
                Description = "open",
                Index = 3,
            };
            var component = new SwitchWindowFuncInfoDto { FuncType = SwitchWindowFuncTypeDto.Popup, Window = window, Content = "Main" };

            var actionXml = Write(action);
            var projectBack = Read<FsProjectDto>(Write(project));
            var actionBack = Read<HMIWindowActionDto>(actionXml);
            var componentBack = Read<SwitchWindowFuncInfoDto>(Write(component));

            Assert.True(projectBack.EnableHMI);
            Assert.Equal(new Version(10, 176), projectBack.GetVersion());
            Assert.Equal(2, projectBack.CurrentLanguageId);
            Assert.Equal(HMIWindowActionTypeDto.WindowInit, actionBack.ActionType);
            Assert.Equal(200u, actionBack.WordAddress.MainAddress);
            Assert.Equal(DataTypeDto.Int32, actionBack.WordAddress.DataType);
            Assert.Equal(action.BitAddress.DeviceId, actionBack.BitAddress.DeviceId);
            Assert.Equal(201u, actionBack.WordAddress.StationAddress.MainAddress);
            Assert.Equal(12.5, actionBack.WordAddressConstant);
            Assert.Equal(window, actionBack.SwitchPage);
            Assert.Equal(window, componentBack.Window);
            Assert.Equal(SwitchWindowFuncTypeDto.Popup, componentBack.FuncType);

            // The member names come from the name holders; a file written by the program names them so.
            var names = XElement.Parse(actionXml);
            Assert.NotNull(names.Element(names.Name.Namespace + "WordAddress"));
            Assert.NotNull(names.Element(names.Name.Namespace + "SwitchPage"));
            Assert.Equal(DataContractConstants.Namespace, XElement.Parse(Write(Address(1))).Name.NamespaceName);
        }

        [Fact]
        public void ProjectWithoutVersionIsVersionOne()
        {
            var back = Read<FsProjectDto>(Write(new FsProjectDto()));

            Assert.Null(back.Version);
            Assert.Equal(new Version(1, 0), back.GetVersion());
        }
    }
}
