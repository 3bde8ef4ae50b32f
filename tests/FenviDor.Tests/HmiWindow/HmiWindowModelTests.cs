using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Window;
using FenviDor.HMI.Window;
using FenviDor.Utility;
using Torvoto;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Xunit;

namespace FenviDor.Tests.HmiWindow
{
    /// <summary>The project's window files (HMI\Frame\...\*.wcfg) read by 045's HmiWindowModel, edited and saved back.</summary>
    [Collection("IDE host")]
    public class HmiWindowModelTests
    {
        [Fact]
        public void TheProjectsWindowsLoadAndAnEditedWindowIsSavedToItsFile()
        {
            DependencyResolverStartup.Start();
            var project = new DirectoryName(Path.Combine(Path.GetTempPath(), "win-" + Guid.NewGuid().ToString("N")));
            try
            {
                // A window of the first format (version 0) and one of the current one.
                var oldId = Guid.NewGuid();
                var oldFile = Write(project, WindowType.Basic, oldId, new HMIWindowInfoDto
                {
                    UniqueId = oldId, Version = 0, Type = HMIWindowTypeDto.Basic, Id = 1, Name = "Main",
                    Width = 800, Height = 480, WindowRotationType = HMIWindowRotationTypeDto.Vertical
                });
                var popupId = Guid.NewGuid();
                var popupCascade = Guid.NewGuid();
                Write(project, WindowType.Keyboard, popupId, new HMIWindowInfoDto
                {
                    UniqueId = popupId, Version = 3, Type = HMIWindowTypeDto.Keyboard, Id = 7, Name = "Numpad",
                    Width = 320, Height = 200, IsPopup = true, PopupPosition = HMIWindowPopupPositionDto.Custom,
                    PopupX = 40, PopupY = 60, SecurityLevel = 2, TopCascadedWindow = popupCascade,
                    WindowEffects = new List<HMIWindowEffectTypeDto> { HMIWindowEffectTypeDto.SlowOut },
                    WindowRotationType = HMIWindowRotationTypeDto.Vertical
                });

                var windows = HmiWindowModel.ParallelLoadWindows(project).ToDictionary(w => w.UniqueId);

                Assert.Equal(2, windows.Count);
                var main = windows[oldId];
                Assert.Equal(WindowType.Basic, main.Type);
                Assert.Equal("Main", main.Name);
                // The old file is upgraded as it loads: transparent, horizontal, no effects.
                Assert.True(main.IsTransparentPng);
                Assert.Equal(HMIWindowRotationTypeDto.Horizontal, main.WindowRotationType);
                Assert.Empty(main.WindowEffects);
                Assert.Equal(oldFile.ToString(), main.FileName.ToString());
                var popup = windows[popupId];
                Assert.Equal(WindowType.Keyboard, popup.Type);
                Assert.Equal(HMIWindowPopupPosition.Custom, popup.PopupPosition);
                Assert.Equal(60, popup.PopupY);
                Assert.Equal(popupCascade, popup.TopCascadedWindow);
                Assert.Equal(HMIWindowEffectType.SlowOut, popup.WindowEffects.Single().EffectType);

                main.Name = "Start";
                main.Save();

                var stored = DataContractSerializerHelper.LoadDto<HMIWindowInfoDto>(oldFile);
                Assert.Equal(3, stored.Version);
                Assert.Equal("Start", stored.Name);
                Assert.True(stored.IsTransparentPng);
                Assert.Equal(oldId, stored.UniqueId);
                var reloaded = HmiWindowModel.Load(oldFile);
                Assert.Equal("Start", reloaded.Name);
                Assert.Equal(800, reloaded.Width);
                Assert.Equal(HMIWindowRotationTypeDto.Horizontal, reloaded.WindowRotationType);
            }
            finally
            {
                if (Directory.Exists(project))
                    Directory.Delete(project, true);
            }
        }

        static FileName Write(DirectoryName project, WindowType type, Guid id, HMIWindowInfoDto dto)
        {
            var file = HmiPathManager.Windows.GetWindowFileName(project, type, id);
            Directory.CreateDirectory(file.GetParentDirectory());
            DataContractSerializerHelper.SaveDto(dto, file);
            return file;
        }
    }
}
