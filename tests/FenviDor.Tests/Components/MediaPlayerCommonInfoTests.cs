using System.Globalization;
using System.Threading;
using FenviDor.Components.Parts.VideoMediaPart;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Obdetor.Commons;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// The media player's imported files (018's MediaPlayerCommonInfo): an empty list is refused while imported
    /// files are the source, and the sizes show as the Windows shell shows them.
    /// </summary>
    [Collection("IDE host")]
    public class MediaPlayerCommonInfoTests
    {
        [Fact]
        public void AnEmptyImportedListIsRefusedAndTheSizesShowAsTheShellShowsThem()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                var info = MediaPlayerCommonInfo.CreateAsChild();
                info.UseImportedMediaFiles = true;
                Assert.Contains(info.BrokenRulesCollection, r => r.Property == MediaPlayerCommonInfo.MediaFilesProperty.Name);

                var clip = MediaFileItem.CreateAsChild();
                clip.FileSize = 1340;
                var film = MediaFileItem.CreateAsChild();
                film.FileSize = 1572864;
                info.MediaFiles.Add(clip);
                info.MediaFiles.Add(film);

                Assert.DoesNotContain(info.BrokenRulesCollection, r => r.Property == MediaPlayerCommonInfo.MediaFilesProperty.Name);
                Assert.Equal("1.30 KB", clip.FileSizeHumanReadable);
                Assert.Equal("1.50 MB", film.FileSizeHumanReadable);
                Assert.Equal("1.50 MB", info.MediaFilesTotalLength);
                Assert.Equal("532 bytes", MathUtilities.GetHumanReadableFileSizeUsingShellApi(532));
                Assert.Equal("22.9 KB", MathUtilities.GetHumanReadableFileSizeUsingShellApi(23506));
                Assert.Equal("2.23 GB", MathUtilities.GetHumanReadableFileSizeUsingShellApi(2400000000));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
