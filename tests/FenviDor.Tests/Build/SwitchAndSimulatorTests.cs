using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using AppServiceBuild;
using BuildContexts;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart.Bit;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Tests.Address;
using FenviDor.Tests.Configs;
using FenviDor.Tests.Programs;
using FunctionKeyOperMapping;
using SwitchOperations;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// A word switch's Add and Subtract reloaded and built (045 ManualCaculateOperationData → 008
    /// SwitchOperationBuilder), a function key's clear events built (008 FunctionKeyOperMapper), a switch change's tag
    /// alignment (TxtPrmExtensions, SwitchChangeExtensions), and the simulator's
    /// process host (008 GuiProcessHost) when one device tool exits after the other (the stand-ins exit at once).
    /// </summary>
    [Collection("IDE host")]
    public class SwitchAndSimulatorTests
    {
        private static void StartIoc()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
        }

        [Fact]
        public void AReloadedWordSwitchDoingAddOrSubtractWithoutLoopingBuilds()
        {
            var context = BuildProject.OpenPanel(out var panelId);
            var address = new AddressDto
            {
                AddressType = AddressTypeDto.Word, Version = 5, OccupiedWord = 1, AddressLength = 1, DataType = DataTypeDto.UInt16,
                Raw = new AddressRawDto { DeviceId = panelId, RegisterId = AddressHelper.CombineRegisterId(255, AddressWidthType.Word), AddressWidth = AddressWidthTypeDto.Word, MainAddress = 7, Version = 4, Length = 1 },
            };

            foreach (var type in new[] { SwitchWordFuncTypeDto.Add, SwitchWordFuncTypeDto.Subtract })
            {
                var usage = new WordSwitchActionUsageDto { FuncType = type, AutoCaculate = AutoCaculateOperationDto.Default(type) };
                var action = new WordSwitchActionData(new WordSwitchActionDto { Function = SwitchFunctionTypeDto.Word, Usage = usage, Address = address });

                Assert.NotEqual(0u, action.BuildOperation(context)._flag);
            }
        }

        [Fact]
        public void AFunctionKeysClearEventsBuildsItsGroupRange()
        {
            StartIoc();
            var dto = FunctionKeySwitchActionDto.Default();
            dto.Function = SwitchFunctionTypeDto.System;
            dto.SystemFunc = SystemFuncActionDto.Default();
            dto.SystemFunc.SwitchFKeySystemType = SwitchFKeySystemTypeDto.ClearEventsIsEnabled;

            var oper = new FunctionKeySwitchActionData(dto).BuildOper(null);

            Assert.Equal(1282u, oper._flag);
            Assert.Equal(new[] { 1u }, oper._prm[0]._val);
            Assert.Equal(new[] { 64u }, oper._prm[1]._val);
        }

        [Fact]
        public void ASwitchChangeTagAlignedRightAndBottomBuildsTheTextFlagsOfThoseSides()
        {
            var tag = new SwitchChangeLanguageTextModel
            {
                TagHorizontalPosition = new TagHorizontalPositionModel { TagHorizontalAlignmentType = TagHorizontalAlignmentType.Right },
                TagVerticalPosition = new TagVerticalPositionModel { TagVerticalAlignmentType = TagVerticalAlignmentType.Bottom },
            };
            var bit = new SwitchChangeBitModel { TagHorizontalPosition = tag.TagHorizontalPosition, TagVerticalPosition = tag.TagVerticalPosition };

            // as the word's text params (SwitchChangeBuilder.BuildTextParams) write them: Right 512, Bottom 8192, over the base bit 2
            Assert.Equal(2u | 512u | 8192u, SwitchTextParams.TxtPrmExtensions.BuildTagTextParams(tag)._flag);
            Assert.Equal(2u | 512u | 8192u, SwitchChangeRendering.SwitchChangeExtensions.BuildTagTextParam(bit)._flag);
        }

        [Fact]
        public void TheSimulatorHostLeavesAToolThatHasExitedOrBeenDisposedWhenTheOtherExits()
        {
            var host = new GuiProcessHost();
            var server = ExitedTool("FCS.exe");
            BuildProject.Keep(host, "guiProcess", ExitedTool("FSGUI.exe"));
            BuildProject.Keep(host, "serverProcess", server);
            Func<string, MethodInfo> handler = name => typeof(GuiProcessHost).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance);

            // The server's exit stops the GUI, which has exited; the GUI's exit then stops the server, which the
            // server's handler has disposed but (running at the same time) not yet cleared. Neither may throw.
            handler("OnServerExited").Invoke(host, new object[] { null, EventArgs.Empty });
            BuildProject.Keep(host, "serverProcess", server);
            handler("OnGuiExited").Invoke(host, new object[] { null, EventArgs.Empty });
        }

        /// <summary>A device tool's stand-in from beside the library, run until it has exited (as it does at once).</summary>
        private static Process ExitedTool(string name)
        {
            var info = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name)) { UseShellExecute = false };
            info.EnvironmentVariables["DEVICE_TOOLS_LOG"] = Path.Combine(MonoProcess.NewFolder(), "device-tools.log");
            var process = Process.Start(info);
            process.WaitForExit();
            return process;
        }
    }
}
