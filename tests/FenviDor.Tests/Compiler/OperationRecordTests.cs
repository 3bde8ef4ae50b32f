using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using OperationRecordStrategies;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's operation-record texts (008 OperationRecordStrategies): each graphic's strategy, picked by its
    /// model type, gives the (text, language) pairs of the operation messages its controls record; a group gives its
    /// children's in z order.</summary>
    public class OperationRecordTests
    {
        private static SliderModel Slider(int zIndex, bool record, params string[] texts)
        {
            var message = new TitleSettingModel
            {
                Type = TitleSettingType.Label,
                TitleSettingContentInfos = texts.Select((t, i) => new TitleSettingContentModel { LanguageSN = i + 1, LabelContent = t }).ToList(),
            };
            return new SliderModel
            {
                ZIndex = zIndex,
                ControlSettingInfo = new ControlSettingsPropertyModel { IsRecordOperation = record, OperationMsg = message },
            };
        }

        [Fact]
        public void AGroupGivesTheRecordedSlidersMessagesInZOrder()
        {
            var group = new GroupGraphicModel
            {
                Graphics = new List<GraphicBaseModel> { Slider(2, true, "Up", "上"), Slider(1, true, "Down", "下"), Slider(0, false, "Off") },
            };

            var records = GraphicStrategy.GetStrategyFor(group).GetRecordEntries(group, null).ToList();

            Assert.Equal(new[] { Tuple.Create("Down", 1), Tuple.Create("下", 2), Tuple.Create("Up", 1), Tuple.Create("上", 2) }, records);
        }
    }
}
