using System;
using System.Linq;
using BuildContexts;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart;
using FenviDor.Hmi.Models.Components.Parts.PopupWindowPart.Common;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.Query;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Tests.Address;
using FenviDor.Tests.Configs;
using FunctionKeyOperMapping;
using QueryBinding;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// Choices a new component's defaults or dialog give, as the build takes them: a recipe display's query
    /// (045 RecipeQueryData → 008 QueryControlBuilder), a popup's title (004 TitleSettingInfo → 008
    /// PopupTitleBarProvider) and a function key's G-code file operation (018 SwitchTextManipulationTypeCollection →
    /// 008 FunctionKeyOperMapper).
    /// </summary>
    [Collection("IDE host")]
    public class RecipeQueryTitleFunctionKeyChoiceTests
    {
        private static readonly Guid PanelId = Guid.NewGuid();

        public RecipeQueryTitleFunctionKeyChoiceTests()
        {
            StartIoc();
        }

        [Fact]
        public void ARecipeDisplaysQueryBuildsAsARangeSearch()
        {
            var context = OpenPanel();
            var query = new RecipeQueryData().GuiQuery;
            query.UseQuery = true;
            query.TriggerAddress = Address(AddressTypeDto.Bit, AddressHelper.CombineRegisterId(254, AddressWidthType.Bit), AddressWidthTypeDto.Bit);
            query.SearchAddress = Address(AddressTypeDto.Word, AddressHelper.CombineRegisterId(255, AddressWidthType.Word), AddressWidthTypeDto.Word);

            var control = query.BuildQueryControl(context);

            // A range search (bit 0) on the trigger and search registers.
            Assert.Equal(1u, control._flag);
            Assert.NotNull(control._trig);
            Assert.NotNull(control._serch);
        }

        [Fact]
        public void ANewPopupsTitleBuildsItsLabels()
        {
            var info = TitleSettingInfo.CreateAsChild();
            var row = info.TitleSettingContentInfos.AddNew();
            row.LanguageSN = 1;
            row.LabelContent = "Pump";
            var dto = new TitleSettingInfoDto();
            info.Save(dto);
            var popup = new PopupWindowModel { CommonInfo = new PopupWindowCommonModel { IsWithWindowControlBar = true, IsShowTitle = true, Title = TitleSettingModel.Load(dto) } };

            var fonts = new PopupTitleBar.PopupTitleBarProvider().BuildGraphics(popup, null).ToList();

            Assert.Equal("Pump", fonts.Single().Text);
        }

        [Fact]
        public void TheGCodeFileOperationOfferedBuildsTheFourthManipulation()
        {
            var dto = FunctionKeySwitchActionDto.Default();
            dto.Function = SwitchFunctionTypeDto.Keyboard;
            dto.KeyboardFunc = KeyboardFuncActionDto.Default();
            dto.KeyboardFunc.KeyboardFuncType = SwitchKeyboardFuncTypeDto.ManipulateText;
            dto.KeyboardFunc.TextManipulationType = SwitchTextManipulationTypeCollection.Fetch().Last().Key.ToDto();

            var oper = new FunctionKeySwitchActionData(dto).BuildOper(null);

            Assert.Equal(776u | 0x04000000u, oper._flag);
        }

        private static void StartIoc()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
        }

        /// <summary>The build's project: one panel with the LB bit and LW word registers.</summary>
        private static IBuildContext OpenPanel()
        {
            var registers = new[] { AddressProject.Register("LB", 254, AddressWidthType.Bit), AddressProject.Register("LW", 255, AddressWidthType.Word) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1]) : (object)null);
            var context = BuildProject.Open(Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? PanelId : name.EndsWith("GetConfiguration") ? configuration : (object)null));
            StartIoc();
            return context;
        }

        private static AddressData Address(AddressTypeDto type, uint register, AddressWidthTypeDto width)
        {
            return new AddressData(new AddressDto
            {
                AddressType = type, Version = 5, OccupiedWord = 1, AddressLength = 1, DataType = type == AddressTypeDto.Word ? DataTypeDto.UInt16 : (DataTypeDto?)null,
                Raw = new AddressRawDto { DeviceId = PanelId, RegisterId = register, AddressWidth = width, MainAddress = 7, Version = 4, Length = 1 },
            });
        }
    }
}
