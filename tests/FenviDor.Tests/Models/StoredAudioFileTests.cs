using System;
using FenviDor.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// 004's audio library entry loaded from the project's audio list and saved back.
    /// </summary>
    public class StoredAudioFileTests
    {
        public StoredAudioFileTests()
        {
            // Models take the event aggregator from the container, as the add-in registers it.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        [Fact]
        public void AFileInALibrarySubfolderKeepsItsPathThroughSaving()
        {
            var stored = new AudioFileInfoDto { FileId = Guid.NewGuid(), Name = "beep", FileName = @"HMI\Lib\Audio\Alarms\beep.wav" };
            var audio = AudioFileInfo.FetchAsChild(stored);

            var saved = new AudioFileInfoDto();
            audio.Save(saved);

            Assert.Equal(@"HMI\Lib\Audio\Alarms\beep.wav", saved.FileName);
        }
    }
}
