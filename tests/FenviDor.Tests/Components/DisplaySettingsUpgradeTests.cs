using System;
using System.Collections.Generic;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A control's display settings (018's DisplaySettingsWithConditionModelInfo) loaded from a project saved before
    /// the condition controls existed, and saved back in the current format.
    /// </summary>
    [Collection("IDE host")]
    public class DisplaySettingsUpgradeTests
    {
        [Fact]
        public void AnOldVisibilityConditionComesBackAsALogicConditionControl()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new NoProject());
            var dto = new DisplaySettingsWithConditionInfoDto
            {
                Version = 2,
                DisplaySettingInfo = new DisplaySettingInfoDto
                {
                    VisibilityType = VisibilityTypeDto.Condition,
                    VisibilityInfo = new GraphicsVisibilityInfoDto
                    {
                        IsControlLogic = true,
                        ConditionCollection = new List<GraphicsVisibilityConditionInfoDto>
                        {
                            new GraphicsVisibilityConditionInfoDto
                            {
                                ConditionModel = AddressTypeDto.Bit,
                                IsConditionOn = false,
                                BitAddressInfo = new AddressInfoDto { AddressType = AddressTypeDto.Bit },
                            },
                        },
                    },
                },
            };

            var settings = DisplaySettingsWithConditionModelInfo.FetchAsChild(dto);
            var saved = new DisplaySettingsWithConditionInfoDto();
            settings.Save(saved);

            Assert.Equal(4, saved.Version);
            var control = saved.Settings.ConditionControl;
            Assert.Equal(EffectiveTypeDto.Condition, control.EffectiveType);
            Assert.True(control.EffectiveCondition.IsLogicControl);
            Assert.False(control.EffectiveCondition.IsUserLevel);
            var item = Assert.Single(control.EffectiveCondition.LogicControlCondition.LogicConditionItems);
            Assert.Equal(LogicConditionTypeDto.Bit, item.LogicCondition);
            Assert.Equal(BitStatusTypeDto.Off, item.BitLogic.BitStatus);
            Assert.Equal(RelationshipTypeDto.None, item.LogicRelation);
        }

        [Fact]
        public void AWordConditionChecksItsBitOffsetAgainstTheWordAddress()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new NoProject());
            var condition = GraphicsVisibilityConditionInfo.FetchAsChild(new GraphicsVisibilityConditionInfoDto
            {
                Version = 3,
                ConditionModel = AddressTypeDto.Word,
                WordAddressInfo = new AddressInfoDto { AddressType = AddressTypeDto.Word, DataType = DataTypeDto.UInt32 },
                BitOffset = 20,
            });

            condition.CheckRules(GraphicsVisibilityConditionInfo.BitOffsetProperty);

            Assert.DoesNotContain(condition.BrokenRulesCollection, r => r.Property == GraphicsVisibilityConditionInfo.BitOffsetProperty.Name);
        }

        /// <summary>No project open: the upgrade leaves user levels and permissions unset.</summary>
        private class NoProject : IHmiProjectService
        {
            public IHmiProject CurrentProject { get { return null; } }
            public bool IsProjectClosing { get { return false; } }
            public event EventHandler<HmiProjectEventArgs> ProjectLoaded { add { } remove { } }
            public event EventHandler<HmiProjectEventArgs> ProjectClosed { add { } remove { } }
            public bool IsProjectOpened(string projectLocation, string projectName) { return false; }
            public void LoadProject(string projectLocation, string projectName) { throw new NotSupportedException(); }
        }
    }
}
