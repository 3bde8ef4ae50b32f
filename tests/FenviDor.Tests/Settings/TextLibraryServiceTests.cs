using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using FenviDor.Asynchronous;
using FenviDor.HMI;
using FenviDor.Utility;
using FenviDor.Workbench;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>058's TextLibraryServiceImpl over a project's text library file (034's TextLibConfigInfo).</summary>
    [Collection("IDE host")]
    public class TextLibraryServiceTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "fenvidor-textlib-" + Guid.NewGuid().ToString("N"));

        public TextLibraryServiceTests()
        {
            // the library's save shows the host's wait dialog (a WPF window; Mono has no WPF)
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator())
                .RegisterInstance<IAsynchronousWaitDialog>(new NoWaitDialog());
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            Directory.Delete(_dir, true);
        }

        private string Library(string name, params TextItemInfoDto[] items)
        {
            var file = Path.Combine(_dir, name + ".xml");
            var dto = TextLibConfigInfoDto.Default();
            dto.TextItemInfos = items.ToList();
            DataContractSerializerHelper.SaveDto(dto, file);
            return file;
        }

        private static TextItemInfoDto Item(Guid id, string name, string text) => new TextItemInfoDto
        {
            Id = id, Name = name, PinyinName = name, StatusCount = 1,
            TextStatusInfos = new List<TextStatusInfoDto>
            {
                new TextStatusInfoDto { SN = 0, LanguageTextInfos = new List<LanguageTextInfoDto> { new LanguageTextInfoDto { LanguageSN = 1, LanguageText = text } } }
            }
        };

        [Fact]
        public void AnItemCopiedIntoAnotherLibraryIsSavedWithItsLanguagesMappedAndLoadsBack()
        {
            var id = Guid.NewGuid();
            var source = new TextLibraryServiceImpl(TextLibConfigInfo.FetchAsChild(Library("source", Item(id, "Alarm", "Pump stopped"))));
            var targetFile = Library("target", Item(Guid.NewGuid(), "Motor", "Motor running"));
            var target = new TextLibraryServiceImpl(TextLibConfigInfo.FetchAsChild(targetFile));

            target.AddTextLibraryItem(source.Items.GetValue(id), new Dictionary<int, int> { { 1, 2 } });

            var loaded = TextLibConfigInfo.FetchAsChild(targetFile).TextItemInfos;
            Assert.Equal(new[] { "Motor", "Alarm" }, loaded.Select(t => t.Name));
            var text = loaded.Single(t => t.Id == id).TextStatusInfos.Single().LanguageTextInfos.Single();
            Assert.Equal(2, text.LanguageSN);
            Assert.Equal("Pump stopped", text.LanguageText);

            // a second item of the same name is refused before anything is saved
            var again = new TextLibraryServiceImpl(TextLibConfigInfo.FetchAsChild(Library("other", Item(Guid.NewGuid(), "Alarm", "x"))));
            Assert.Throws<InvalidOperationException>(() => target.AddTextLibraryItem(again.Items.Single()));
            Assert.Equal(2, TextLibConfigInfo.FetchAsChild(targetFile).TextItemInfos.Count);
        }

        [Fact]
        public void ATextPastedOverAnItemThroughALanguageMapReplacesOnlyTheMappedLanguage()
        {
            var source = new TextLibraryServiceImpl(TextLibConfigInfo.FetchAsChild(Library("source", Item(Guid.NewGuid(), "Alarm", "Pump stopped"))));
            var id = Guid.NewGuid();
            var existing = Item(id, "Alarm", null);
            existing.TextStatusInfos[0].LanguageTextInfos = new List<LanguageTextInfoDto>
            {
                new LanguageTextInfoDto { LanguageSN = 3, LanguageText = "Bomba parada" },
                new LanguageTextInfoDto { LanguageSN = 2, LanguageText = "Pumpe aus" }
            };
            var targetFile = Library("target", existing);
            var target = new TextLibraryServiceImpl(TextLibConfigInfo.FetchAsChild(targetFile));

            // the source project's language 1 is the target's language 2
            target.ReplaceText(id, source.Items.Single(), new Dictionary<int, int> { { 1, 2 } });

            var texts = TextLibConfigInfo.FetchAsChild(targetFile).TextItemInfos.Single().TextStatusInfos.Single().LanguageTextInfos;
            Assert.Equal(new[] { "3 Bomba parada", "2 Pump stopped" }, texts.Select(t => t.LanguageSN + " " + t.LanguageText));
        }

        private sealed class NoWaitDialog : IAsynchronousWaitDialog, IProgressMonitor
        {
            public IProgressMonitor ShowWaitDialog(string titleName, bool allowCancel = false, bool topMost = false) => this;
            public void ShowWaitDialogForAsyncOperation(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false) => asyncOperation(this);
            public IProgressMonitor ShowWaitDialogForAsyncOperation2(string titleName, Action<IProgressMonitor> asyncOperation, bool allowCancel = false) { asyncOperation(this); return this; }
            public int ShowDialogCount() => 0;
            public string TaskName { get; set; }
            public double Progress { get; set; }
            public CancellationToken CancellationToken => CancellationToken.None;
            public IProgressMonitor CreateSubTask(double workAmount = 1) => this;
            public void Dispose() { }
        }
    }
}
