using System;
using System.Reflection;
using FenviDor.Components.Common;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.Condition;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.WordCondition;
using FenviDor.Models.HMI;
using WordConditionInfo = FenviDor.Hmi.Components.Common.Condition.WordConditionInfo;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A word condition (017's WordConditionInfo: operand A, and operand B joined by AND/OR) as an element's
    /// condition page loads it from its stored form and saves it back.
    /// </summary>
    [Collection("IDE host")]
    public class WordConditionInfoTests
    {
        [Fact]
        public void ASecondOperandIsDroppedWithTheRelationAndComesBackWithItsEdit()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var data = new WordConditionData(new WordConditionDto
            {
                ComparatorA = ComparatorTypeDto.GreaterOrEqual,
                ComparatorB = ComparatorTypeDto.Less,
                Relationship = RelationshipTypeDto.AND,
                VariableA = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 10 },
                VariableB = new VariableDto { VariableType = VariableTypeDto.Constant, Constant = 20 },
            });

            var condition = container.Resolve<WordConditionInfo>()
                .Load(data, DataType.Int16, Fake.Of<IDeviceService>(), Fake.Of<IAddressLabelService>());

            Assert.Equal((short)10, condition.VariableA.Constant);
            Assert.Equal((short)20, condition.VariableB.Constant);

            condition.VariableB.Constant = (short)25;
            condition.Relationship = RelationshipType.None;
            var saved = data.SaveTo();
            Assert.Equal(RelationshipTypeDto.None, saved.Relationship);
            Assert.Null(saved.VariableB);

            condition.Relationship = RelationshipType.OR;
            saved = data.SaveTo();
            Assert.Equal(RelationshipTypeDto.OR, saved.Relationship);
            Assert.Equal(ComparatorTypeDto.GreaterOrEqual, saved.ComparatorA);
            Assert.Equal(ComparatorTypeDto.Less, saved.ComparatorB);
            Assert.Equal(10, Convert.ToInt32(saved.VariableA.Constant));
            Assert.Equal(25, Convert.ToInt32(saved.VariableB.Constant));
        }

        [Fact]
        public void AStaticValueIsSavedAsItsConstantAndLoadedBack()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // A static number holds a fixed value; the stored condition keeps it.
            var saved = new WordConditionInfoDto
            {
                ComparatorA = ComparatorTypeDto.GreaterOrEqual,
                ComparatorB = ComparatorTypeDto.Less,
                RelationshipAB = RelationshipTypeDto.AND,
                AValue = new NumberInfoDto { Type = NumberTypeDto.Constant, Constant = 100 },
                BValue = new NumberInfoDto { Type = NumberTypeDto.Static, Constant = 250 },
            }.ToWordConditionDto();

            var condition = container.Resolve<WordConditionInfo>()
                .Load(new WordConditionData(saved), DataType.Int16, Fake.Of<IDeviceService>(), Fake.Of<IAddressLabelService>());

            Assert.Equal((short)100, condition.VariableA.Constant);
            Assert.Equal((short)250, condition.VariableB.Constant);
        }
    }
}
