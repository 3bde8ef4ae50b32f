using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.FunctionKeyActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A switch saved in the older format (version below 7: its actions in SwitchProperty), rebuilt as SwitchInfo and
    /// SwitchModel load it (045 SwitchPropertyDtoToSwitchSettingsDto, then the new model's SwitchSettingsData): its
    /// word actions carry the operation their kind reads, and a keyboard key its key. A loaded word action (018's
    /// SwitchWordFuncInfo) that steps its address is valid only with a valid step.
    /// </summary>
    [Collection("IDE host")]
    public class OldSwitchFormatTests
    {
        private static DataInfoDto Constant(string value)
        {
            return new DataInfoDto { Type = NumberTypeDto.Constant, Constant = value };
        }

        private static SwitchWordFuncInfoDto Word(SwitchWordFuncTypeDto kind)
        {
            return new SwitchWordFuncInfoDto
            {
                FuncType = kind, Address = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                AddSubtract = Constant("1"), UpperLimit = Constant("100"), LowerLimit = Constant("0"), ExecutionTime = 0.5,
            };
        }

        [Fact]
        public void AnOldSwitchWithWordAndKeyboardActionsLoads()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>(null));
            var old = new SwitchPropertyInfoDto
            {
                SwitchFunctionIsEnabled = true,
                ActionList = new List<SwitchActionListItemBaseDto>
                {
                    Word(SwitchWordFuncTypeDto.Increase),
                    Word(SwitchWordFuncTypeDto.Subtract),
                    new SwitchFKeyFuncInfoDto { Function = SwitchFunctionTypeDto.Keyboard, Key = "A" },
                },
            };

            var actions = new SwitchSettingsData(SwitchPropertyDtoToSwitchSettingsDto.ToNewSwitchSettings(old)).ActionList.ToList();

            Assert.Equal(100.0, System.Convert.ToDouble(((WordSwitchActionData)actions[0]).Usage.ManualCaculate.UpperLimit.Constant));
            var automatic = ((WordSwitchActionData)actions[1]).Usage.AutoCaculate;
            Assert.Equal(5, automatic.ExecutionTime);
            Assert.Equal(1.0, System.Convert.ToDouble(automatic.ManualCaculate.PluseWith.Constant));
            Assert.Equal("A", ((FunctionKeySwitchActionData)actions[2]).KeyboardFunc.Key);
        }

        [Fact]
        public void ASubtractActionWhoseStepIsAnEmptyAddressIsNotValid()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>(null));
            var dto = Word(SwitchWordFuncTypeDto.Subtract);
            dto.ConstantValue = Constant("0");
            dto.AddSubtract.Enable = true;
            foreach (var data in new[] { dto.AddSubtract, dto.UpperLimit, dto.LowerLimit, dto.ConstantValue })
                data.Variable = new AddressInfoDto();
            dto.ASCIIVariable = new AddressInfoDto();
            dto.LogicVariable = new AddressInfoDto();
            var action = SwitchWordFuncInfo.FetchAsChild(dto);
            Assert.True(action.IsValid);

            action.AddSubtract.Type = FenviDor.Hmi.NumberType.Variable;

            Assert.False(action.IsValid);
        }

        [Fact]
        public void ATagSavedWithoutStateLabelsLoadsWithAnEmptyStateList()
        {
            var tag = TagPropertyInfo.FetchAsChild(new TagPropertyInfoDto());

            Assert.Empty(tag.TagStateInfos);
        }
    }
}
