using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Indicator.Combined;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Tests.Address;
using Torvoto.Infrastructure;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// An indicator switched to the combined mode: 017's register-control rule makes a new IndicatorCombinedData and
    /// loads it into the dialog, which retypes the statuses when the mode changes and adds further statuses in the
    /// type of its mode; 008's indicator builder compiles each status's condition.
    /// </summary>
    [Collection("IDE host")]
    public class CombinedIndicatorModeTests
    {
        [Fact]
        public void ChoosingTheCombinedModeGivesStatusesTheDialogTakesAndTheBuildCompiles()
        {
            var project = new AddressProject(Guid.NewGuid(), null);
            var data = new IndicatorCombinedData(project.DeviceService);
            var indicator = IoC.Resolve<IndicatorCombinedInfo>()
                .Load(data, project.DeviceService, Fake.Of<IAddressLabelService>(), new global::Torvoto.Services.EventAggregator());

            // The signed mode, and a further status as the dialog's status count adds it.
            indicator.DataType = MultiBitCombineDataType.SignedNum;
            var dataType = indicator.GetDataType();
            indicator.Statuses.Add(IoC.Resolve<CombinedStatusInfo>().Load(new CombinedStatusData(dataType), dataType,
                indicator.GetMinimum(), indicator.GetMaximun(), project.DeviceService, Fake.Of<IAddressLabelService>(), indicator.GetAddressDataTypeCase()));

            Assert.Equal(2, data.Statuses.Count);
            Assert.All(indicator.Statuses, status => Assert.True(status.Condition.VariableA.IsValid));
            foreach (var status in data.Statuses)
            {
                var logic = new CondLogic();
                // A signed combination compares as DWord.
                ConditionApplying.WordConditionCompiler.ApplyWordConditionData(status.Condition, logic, DataType.DWord, null, null, null, null, null);
                // Greater than 0.
                Assert.Equal(512u, logic._flag);
                Assert.Equal(0u, logic._a._val[0]);
            }
        }
    }
}
