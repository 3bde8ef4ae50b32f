using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AudioFileIndex;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.HMI;
using FenviDor.Utility;
using Torvoto;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's audio section (008 AudioFileService, as the service container hands it to the part
    /// builders): the project's audio library, loaded from its file, gives each sound a part plays its build id in
    /// order of first use, in the AudioInf record written by 053, and lists the sounds to pack in that order.</summary>
    [Collection("IDE host")]
    public class AudioInfTests
    {
        private static readonly Guid Alarm = Guid.NewGuid(), Bell = Guid.NewGuid(), Unused = Guid.NewGuid();

        private static AudioFileService LoadProjectLibrary(params Guid[] ids)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".cfg");
            var dto = new AudioLibInfoDto
            {
                FileCollection = ids.Select(id => new AudioFileInfoDto { FileId = id, Name = "s" + id.ToString("N").Substring(0, 4), FileName = id + ".wav" }).ToList(),
            };
            DataContractSerializerHelper.SaveDto(dto, path);
            try
            {
                var service = new AudioFileService();
                service.LoadLibrary(AudioLibModel.Load(new FileName(path)));
                return service;
            }
            finally
            {
                File.Delete(path);
            }
        }

        private static byte[] Write(AudioInf record)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            record.Write(writer, new WriteContext(new StartSeg(), writer));
            return stream.ToArray();
        }

        [Fact]
        public void SoundsGetTheirBuildIdsInOrderOfFirstUseInTheirRecords()
        {
            var audios = LoadProjectLibrary(Alarm, Bell, Unused);

            // Two parts play the bell, one the alarm: the bell, used first, is sound 1.
            var records = new List<byte[]> { Write(audios.GetAudioInf(Bell)), Write(audios.GetAudioInf(Alarm)), Write(audios.GetAudioInf(Bell)) };

            Assert.Equal(new byte[] { 0, 0, 1, 0 }, records[0]);
            Assert.Equal(new byte[] { 0, 0, 2, 0 }, records[1]);
            Assert.Equal(records[0], records[2]);
            Assert.Equal(new[] { Bell, Alarm }, audios.GetAudios().Select(a => a.FileId));
            Assert.True(audios.Exists(Unused));
        }

        [Fact]
        public void ASoundAskedForWithoutAnIdOrAfterTheSectionIsClosedFailsTheCompile()
        {
            var audios = LoadProjectLibrary(Alarm);

            Assert.Throws<ArgumentException>(() => audios.GetAudioInf(Guid.Empty));
            audios.Freeze();
            Assert.Throws<InvalidOperationException>(() => audios.GetAudioInf(Alarm));
        }
    }
}
