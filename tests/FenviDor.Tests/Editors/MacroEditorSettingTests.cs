using System;
using System.IO;
using FenviDor.Hmi.Macro;
using FenviDor.Macro;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>The macro editor choice (normal or AI) that 052's macro commands store and check.</summary>
    public class MacroEditorSettingTests
    {
        [Fact]
        public void TheEditorChoiceIsSavedAndReadBack()
        {
            string folder = Path.Combine(Path.GetTempPath(), "macro-setting-" + Guid.NewGuid().ToString("N"));
            string saved = MacroEditorSettingInfo.FilePath;
            try
            {
                MacroEditorSettingInfo.FilePath = Path.Combine(folder, "config", "MacroEditorSetting.xml");
                Assert.Equal(MacroEditorType.Normal, MacroEditorSettingInfo.Load().LastEditorType);

                var setting = MacroEditorSettingInfo.Load();
                setting.LastEditorType = MacroEditorType.AI;
                setting.Save();
                Assert.Equal(MacroEditorType.AI, MacroEditorSettingInfo.Load().LastEditorType);

                object sender = null;
                EventHandler listener = (s, e) => sender = s;
                MacroEditorSettingInfo.EditorTypeChanged += listener;
                MacroEditorSettingInfo.RaiseEditorTypeChanged();
                MacroEditorSettingInfo.EditorTypeChanged -= listener;
                Assert.Same(MacroEditorSettingInfo.Instance, sender);

                File.WriteAllText(MacroEditorSettingInfo.FilePath, "not a setting");
                Assert.Equal(MacroEditorType.Normal, MacroEditorSettingInfo.Load().LastEditorType);
            }
            finally
            {
                MacroEditorSettingInfo.FilePath = saved;
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
