/*
 * Models a display condition for a graphic. It holds a logic type, whether a bit or a word address
 * is read, both addresses, an on/off flag, a word comparison value, a state condition type, a bit
 * offset and a negative-logic flag. Load upgrades and reads a GraphicsVisibilityConditionInfoDto,
 * applying rules that depend on the record's version. Save writes everything back and stamps the
 * record as version 3. The optional nested parts (the two addresses and the condition value) stay
 * null on load when the record has none. On save they are written only when present, creating a
 * nested record if needed and otherwise reusing the existing one. Interface members expose the
 * same address and condition objects under their interface types.
 */
using System;
using System.Drawing.Design;
using System.Windows;
using System.Xml.Serialization;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.Models
{
    [Serializable]
    public class GraphicsConditionSettingModel: ModelBaseModel, FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel
    {
        /// <summary>
        /// Nullable: a record with no logic type loads as null, and null is saved back as null
        /// through the null-conditional conversions.
        /// </summary>
        public LogicType? LogicType { get; set; }
        public AddressType ConditionModel { get; set; }
        public AddressModel BitAddressInfo { get; set; }
        public AddressModel WordAddressInfo { get; set; }
        public bool IsConditionOn { get; set; }
        public Hmi.Models.WordConditionModel ConditionValue { get; set; }
        /// <summary>
        /// These explicit implementations return the very same objects held in the public
        /// properties. Writes made through IWritableAddress therefore change this model's addresses
        /// directly.
        /// </summary>
        FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.WordCondition.IWordConditionModel FenviDor.Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel.ConditionValue => this.ConditionValue;

        IWritableAddress Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel.BitAddressInfo => BitAddressInfo;

        IWritableAddress Hmi.Components.Graphicses.GraphicsConditionSetting.IGraphicsConditionModel.WordAddressInfo => WordAddressInfo;

        public StateConditionType StateConditionType { get; set; }

        public int BitOffset { get; set; }

        public bool IsNegativeLogic { get; set; }

        /// <summary>
        /// Checks the record for null, then fills a fresh instance through LoadCore.
        /// </summary>
        [NotNull]
        public static GraphicsConditionSettingModel Load(
            [NotNull] GraphicsVisibilityConditionInfoDto graphicsVisibilityConditionInfoDto)
        {
            if (graphicsVisibilityConditionInfoDto == null)
            {
                throw new ArgumentNullException("graphicsVisibilityConditionInfoDto");
            }
            var d = new GraphicsConditionSettingModel();
            d.LoadCore(graphicsVisibilityConditionInfoDto);
            return d;
        }

        /// <summary>
        /// Relies on Load for the null check. The version upgrades run before the addresses are
        /// converted, so AddressModel.Load already sees the corrected speeds.
        /// </summary>
        private void LoadCore([NotNull] GraphicsVisibilityConditionInfoDto graphicsVisibilityConditionInfoDto)
        {
            LogicType = graphicsVisibilityConditionInfoDto.LogicType?.FromDto();
            ConditionModel = graphicsVisibilityConditionInfoDto.ConditionModel.FromDto();
            // 版本号低于2时的向后兼容处理
            if (graphicsVisibilityConditionInfoDto.Version < 2)
            {
                // In version 1 and earlier records, an address bound to a tag may carry a
                // non-default speed; it is forced to Normal here. This writes into the passed
                // record itself.
                if (graphicsVisibilityConditionInfoDto.BitAddressInfo != null &&
                    !string.IsNullOrEmpty(graphicsVisibilityConditionInfoDto.BitAddressInfo.TagName) &&
                    graphicsVisibilityConditionInfoDto.BitAddressInfo.Speed != SpeedTypeDto.Normal)
                {
                    graphicsVisibilityConditionInfoDto.BitAddressInfo.Speed = SpeedTypeDto.Normal;
                }
                if (graphicsVisibilityConditionInfoDto.WordAddressInfo != null &&
                    !string.IsNullOrEmpty(graphicsVisibilityConditionInfoDto.WordAddressInfo.TagName) &&
                    graphicsVisibilityConditionInfoDto.WordAddressInfo.Speed != SpeedTypeDto.Normal)
                {
                    graphicsVisibilityConditionInfoDto.WordAddressInfo.Speed = SpeedTypeDto.Normal;
                }
            }
            // Addresses and the condition value are converted only when the record has them. On a
            // new instance from Load, an absent part stays null.
            if (graphicsVisibilityConditionInfoDto.BitAddressInfo != null)
            {
                BitAddressInfo = AddressModel.Load(graphicsVisibilityConditionInfoDto.BitAddressInfo);
            }
            if (graphicsVisibilityConditionInfoDto.WordAddressInfo != null)
            {
                WordAddressInfo = AddressModel.Load(graphicsVisibilityConditionInfoDto.WordAddressInfo);
            }
            IsConditionOn = graphicsVisibilityConditionInfoDto.IsConditionOn;
            if (graphicsVisibilityConditionInfoDto.ConditionValue != null)
            {
                ConditionValue = WordConditionModel.Load(graphicsVisibilityConditionInfoDto.ConditionValue);
            }

            // For records older than version 3, the stored state condition type is ignored and
            // OnLine is used. For example, a version 2 record always loads as OnLine whatever its
            // StateConditionTypeDto field says.
            if (graphicsVisibilityConditionInfoDto.Version < 3)
            {
                StateConditionType = StateConditionType.OnLine;
            }
            else
            {
                StateConditionType = graphicsVisibilityConditionInfoDto.StateConditionTypeDto.FromDto();
            }
            BitOffset = graphicsVisibilityConditionInfoDto.BitOffset;
            IsNegativeLogic = graphicsVisibilityConditionInfoDto.IsNegativeLogic;
        }

        /// <summary>
        /// Stamps version 3 before writing, so the next load skips both the speed upgrade and the
        /// OnLine default. The same record is returned so calls can be chained.
        /// </summary>
        public GraphicsVisibilityConditionInfoDto Save(
            [NotNull] GraphicsVisibilityConditionInfoDto graphicsVisibilityConditionInfoDto)
        {
            if (graphicsVisibilityConditionInfoDto == null)
            {
                throw new ArgumentNullException("graphicsVisibilityConditionInfoDto");
            }
            graphicsVisibilityConditionInfoDto.Version = 3;
            graphicsVisibilityConditionInfoDto.LogicType = LogicType?.ToDto();
            graphicsVisibilityConditionInfoDto.ConditionModel = ConditionModel.ToDto();
            // When the model has no bit address, any address already in the record is left as it
            // was rather than cleared. The same holds for the word address and the condition value
            // below.
            if (BitAddressInfo != null)
            {
                // Tag-bound addresses are always saved with Normal speed, the same rule the load
                // upgrade applies. This also changes the model's own address, not just the output.
                if (!string.IsNullOrEmpty(BitAddressInfo.TagName) &&
                    BitAddressInfo.Speed != SpeedType.Normal)
                {
                    BitAddressInfo.Speed = SpeedType.Normal;
                }
                // A nested address record is created only when missing. An existing one is reused,
                // so any of its fields that AddressModel.Save does not write keep their earlier
                // values.
                if (graphicsVisibilityConditionInfoDto.BitAddressInfo == null)
                {
                    graphicsVisibilityConditionInfoDto.BitAddressInfo = new AddressInfoDto();
                }
                BitAddressInfo.Save(graphicsVisibilityConditionInfoDto.BitAddressInfo);
            }
            if (WordAddressInfo != null)
            {
                if (!string.IsNullOrEmpty(WordAddressInfo.TagName) &&
                    WordAddressInfo.Speed != SpeedType.Normal)
                {
                    WordAddressInfo.Speed = SpeedType.Normal;
                }
                if (graphicsVisibilityConditionInfoDto.WordAddressInfo == null)
                {
                    graphicsVisibilityConditionInfoDto.WordAddressInfo = new AddressInfoDto();
                }
                WordAddressInfo.Save(graphicsVisibilityConditionInfoDto.WordAddressInfo);
            }
            graphicsVisibilityConditionInfoDto.IsConditionOn = IsConditionOn;
            // The condition value follows the same pattern: it is skipped when null, and a nested
            // record is created only if the record has none.
            if (ConditionValue != null)
            {
                if (graphicsVisibilityConditionInfoDto.ConditionValue == null)
                {
                    graphicsVisibilityConditionInfoDto.ConditionValue = new WordConditionInfoDto();
                }
                ConditionValue.Save(graphicsVisibilityConditionInfoDto.ConditionValue);
            }

            graphicsVisibilityConditionInfoDto.StateConditionTypeDto = StateConditionType.ToDto();
            graphicsVisibilityConditionInfoDto.BitOffset = BitOffset;
            graphicsVisibilityConditionInfoDto.IsNegativeLogic = IsNegativeLogic;
            return graphicsVisibilityConditionInfoDto;
        }

        /// <summary>
        /// Resolves the resource reference for the "address is required" message through
        /// StringParser and returns the resulting text. It does not read or change any model state.
        /// </summary>
        public static string GetBitAddressReferenceIsRequired()
        {
            return StringParser.Parse("${res:FenviDor.Components.Error.AddressIsRequired}");
        }
    }
}
