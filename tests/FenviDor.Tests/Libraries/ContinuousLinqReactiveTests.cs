using System.ComponentModel;
using FenviDor.Components.Language;
using FenviDor.Components.Text;
using Xunit;

namespace FenviDor.Tests.Libraries
{
    /// <summary>LanguageDependentNotifier (018) follows its setting and notifier through its ContinuousLinq reactions.</summary>
    public class ContinuousLinqReactiveTests
    {
        private sealed class Notifier : INotifyLanguageChanged, ILanguageDependentSetting
        {
            private int _languageId;
            private bool _isLanguageIndependent;

            public event PropertyChangedEventHandler PropertyChanged;

            public int LanguageId
            {
                get { return _languageId; }
                set { _languageId = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(LanguageId))); }
            }

            public bool IsLanguageIndependent
            {
                get { return _isLanguageIndependent; }
                set { _isLanguageIndependent = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsLanguageIndependent))); }
            }
        }

        [Fact]
        public void LanguageIdFollowsTheNotifiersLanguage()
        {
            var source = new Notifier { LanguageId = 3 };
            var notifier = new LanguageDependentNotifier(new Notifier(), source);
            var raised = 0;
            notifier.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(notifier.LanguageId)) raised++; };

            source.LanguageId = 5;

            Assert.Equal(5, notifier.LanguageId);
            Assert.Equal(1, raised);
        }

        [Fact]
        public void ALanguageIndependentSettingPinsTheIdToOneUntilItIsDependentAgain()
        {
            var setting = new Notifier();
            var source = new Notifier { LanguageId = 4 };
            var notifier = new LanguageDependentNotifier(setting, source);
            Assert.Equal(4, notifier.LanguageId);

            setting.IsLanguageIndependent = true;
            source.LanguageId = 6;
            Assert.Equal(1, notifier.LanguageId);

            setting.IsLanguageIndependent = false;
            Assert.Equal(6, notifier.LanguageId);
        }
    }
}
