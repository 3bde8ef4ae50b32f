using System;
using System.Reflection;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Controls
{
    /// <summary>
    /// A word switch action's function (017's WordSwitchActionUsageInfo) as its page loads the record 045's
    /// WordSwitchActionUsageData keeps: the function decides which operation editor the page shows.
    /// </summary>
    [Collection("IDE host")]
    public class WordSwitchActionUsageInfoTests
    {
        [Fact]
        public void AStoredIncreaseLoadsTheManualStepEditorWithItsUpperLimitOnly()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var data = new WordSwitchActionUsageData(new WordSwitchActionUsageDto
            {
                FuncType = SwitchWordFuncTypeDto.Increase,
                ManualCaculate = ManualCaculateOperationDto.Default(SwitchWordFuncTypeDto.Increase),
            });

            var usage = container.Resolve<IDependencyResolver>().Resolve<WordSwitchActionUsageInfo>()
                .Load(data, DataType.Int16, Fake.Of<IDeviceService>(), Fake.Of<IAddressLabelService>());

            Assert.Equal(SwitchWordFuncType.Increase, usage.FuncType);
            Assert.NotNull(usage.ManualCaculate);
            Assert.Null(usage.AutoCaculate);
            Assert.Null(usage.ConstSet);
            Assert.NotNull(usage.ManualCaculate.UpperLimit);
            Assert.Null(usage.ManualCaculate.LowerLimit);
        }

        [Fact]
        public void ANewWordActionStartsAsAddWithTheTimedStepEditorSteppingByOne()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());

            // As the switch page's "add word action" builds it.
            var data = new WordSwitchActionUsageData(WordSwitchActionUsageDto.Default());
            var usage = container.Resolve<IDependencyResolver>().Resolve<WordSwitchActionUsageInfo>()
                .Load(data, DataType.Int16, Fake.Of<IDeviceService>(), Fake.Of<IAddressLabelService>());

            Assert.Equal(SwitchWordFuncType.Add, usage.FuncType);
            Assert.Null(usage.ManualCaculate);
            Assert.Equal(1, Convert.ToInt32(usage.AutoCaculate.ManualCaculate.PluseWith.Constant));
        }

        [Fact]
        public void AnOrWithMinusOneLoadsAndShowsItsMaskInHexadecimal()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var usage = new WordSwitchActionUsageDto
            {
                FuncType = SwitchWordFuncTypeDto.Logic,
                LogicCaculate = new LogicCaculateOperationDto
                {
                    LogicMode = SwitchLogicModeDto.OR,
                    LogicData = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = -1 },
                },
            };
            var data = new WordSwitchActionData(new WordSwitchActionDto
            {
                Function = SwitchFunctionTypeDto.Word, Usage = usage,
                Address = new AddressDto { AddressType = AddressTypeDto.Word, Version = 5, DataType = DataTypeDto.Int16 },
            });
            var devices = Fake.Of<IDeviceService>((name, args) => name == "GetDeviceCoreInfos" ? new IDeviceCoreInfo[0] : null);

            var action = container.Resolve<IDependencyResolver>().Resolve<WordSwitchActionInfo>()
                .Load(data, devices, Fake.Of<IAddressLabelService>());

            Assert.EndsWith(" FFFFFFFF", action.Content);
        }
    }
}
