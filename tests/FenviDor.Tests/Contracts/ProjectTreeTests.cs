using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.GraphicsDesign;
using FenviDor.HMI.Window;
using FenviDor.Models.HMI;
using FenviDor.Project;
using Xunit;

namespace FenviDor.Tests.Contracts
{
    /// <summary>
    /// A project's files as the program writes them with the data-contract serializer: the project
    /// file and one file a window, the window holding its graphics (groups, shapes, parts) under their
    /// common base.
    /// </summary>
    public class ProjectTreeTests
    {
        private static T RoundTrip<T>(T dto)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using (var stream = new MemoryStream())
            {
                serializer.WriteObject(stream, dto);
                stream.Position = 0;
                return (T)serializer.ReadObject(stream);
            }
        }

        [Fact]
        public void WindowsWithAGroupedPartAndItsAddressesComeBack()
        {
            var device = Guid.NewGuid();
            var qrCode = new QRCodeInfoDto
            {
                UniqueId = Guid.NewGuid(),
                ComponentId = 7,
                NormalInfo = new QRCodeNormalInfoDto
                {
                    TriggerAddress = new AddressInfoDto { AddressType = AddressTypeDto.Bit, DeviceId = device, MainAddress = 10, SubAddressIndex = 3 },
                    Address = new AddressInfoDto { AddressType = AddressTypeDto.Word, DeviceId = device, MainAddress = 300, DataType = DataTypeDto.String },
                    CharacterCount = 32,
                },
            };
            var main = new HMIWindowInfoDto
            {
                UniqueId = Guid.NewGuid(),
                Id = 1,
                Name = "Main",
                Width = 800,
                Height = 480,
                Graphicses = new List<GraphicsBaseDto>
                {
                    new GroupGraphicsInfoDto { UniqueId = Guid.NewGuid(), Graphicses = new List<GraphicsBaseDto> { qrCode } },
                    new RectangleInfoDto { UniqueId = Guid.NewGuid(), ZIndex = 2 },
                },
            };
            var alarm = new HMIWindowInfoDto { UniqueId = Guid.NewGuid(), Id = 2, Name = "Alarm", IsPopup = true };

            var projectBack = RoundTrip(new FsProjectDto { EnableHMI = true, Version = "10.176" });
            var windows = new[] { main, alarm }.Select(RoundTrip).ToList();

            Assert.True(projectBack.EnableHMI);
            Assert.Equal(new[] { "Main", "Alarm" }, windows.Select(w => w.Name));
            Assert.True(windows[1].IsPopup);
            var mainBack = windows[0];
            Assert.Equal(main.UniqueId, mainBack.UniqueId);
            Assert.Equal(2, mainBack.Graphicses.Count);
            var group = Assert.IsType<GroupGraphicsInfoDto>(mainBack.Graphicses[0]);
            Assert.IsType<RectangleInfoDto>(mainBack.Graphicses[1]);
            var qrBack = Assert.IsType<QRCodeInfoDto>(Assert.Single(group.Graphicses));
            Assert.Equal(7, qrBack.ComponentId);
            Assert.Equal(32, qrBack.NormalInfo.CharacterCount);
            Assert.Equal(AddressTypeDto.Bit, qrBack.NormalInfo.TriggerAddress.AddressType);
            Assert.Equal(3u, qrBack.NormalInfo.TriggerAddress.SubAddressIndex);
            Assert.Equal(300u, qrBack.NormalInfo.Address.MainAddress);
            Assert.Equal(DataTypeDto.String, qrBack.NormalInfo.Address.DataType);
            Assert.Equal(device, qrBack.NormalInfo.Address.DeviceId);
        }
    }
}
