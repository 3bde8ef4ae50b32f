/*
 * Holds the main settings of a static text: the UsingType choice with its text library, status and
 * language numbers, string table, string id or id address, layout flags, position, rotation,
 * animation, label position, and the per-language entries in StaticTextContentInfos. Default gives
 * the starting state that StaticTextInfoDto.Default uses. A false flag, a zero number, Guid.Empty
 * or a null object is omitted when written and reads back unchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Components.Common;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticTextNormalInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticTextNormalInfoDto
    {
        [DataMember(Name = "IsScrollRange", EmitDefaultValue = false)]
        public bool IsScrollRange { get; set; }

        [DataMember(Name = "UseGraphicsMode", EmitDefaultValue = false)]
        public bool UseGraphicsMode { get; set; }

        [DataMember(Name = "UsingType", EmitDefaultValue = false)]
        public StaticTextUsingTypeDto UsingType { get; set; }

        /// <summary>
        /// Guid.Empty is the default here, so an unset TextLibId is not written and reads back as
        /// Guid.Empty.
        /// </summary>
        [DataMember(Name = "TextLibId", EmitDefaultValue = false)]
        public Guid TextLibId { get; set; }

        [DataMember(Name = "TextStatusSN", EmitDefaultValue = false)]
        public int TextStatusSN { get; set; }

        [DataMember(Name = "LanguageSN", EmitDefaultValue = false)]
        public int LanguageSN { get; set; }

        [DataMember(Name = "DecisionLabelOverflow", EmitDefaultValue = false)]
        public bool DecisionLabelOverflow { get; set; }

        [DataMember(Name = "AutoLineFeed", EmitDefaultValue = false)]
        public bool AutoLineFeed { get; set; }

        [DataMember(Name = "AllowSetLabelPosition", EmitDefaultValue = false)]
        public bool AllowSetLabelPosition { get; set; }

        [DataMember(Name = "Position", EmitDefaultValue = false)]
        public GraphicsPositionDto Position { get; set; }

        [DataMember(Name = "Rotate", EmitDefaultValue = false)]
        public GraphicsRotateDto Rotate { get; set; }

        [DataMember(Name = "Animation", EmitDefaultValue = false)]
        public GraphicsAnimationDto Animation { get; set; }

        [DataMember(Name = "TagPosition", EmitDefaultValue = false)]
        public StaticTextTagPositionInfoDto TagPosition { get; set; }

        /// <summary>
        /// An empty list is not a default value, so the empty list from Default is still written;
        /// only null is omitted.
        /// </summary>
        [DataMember(Name = "StaticTextContentInfos", EmitDefaultValue = false)]
        public List<StaticTextContentInfoDto> StaticTextContentInfos { get; set; }

        /// <summary>
        /// 言語非依存に設定するか (true: 非依存, false: 依存)
        /// </summary>
        [DataMember(Name = "IsLanguageIndependent", EmitDefaultValue = false, Order = 1)]
        public bool IsLanguageIndependent { get; set; }

        /// <summary>
        /// Order 1 and 2 place IsLanguageIndependent and then Version after all unordered members,
        /// including the string-table members below, which have no Order.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 2)]
        public int Version { get; set; }

        [DataMember(Name = "SelectedStringTableName", EmitDefaultValue = false)]
        public string SelectedStringTableName { get; set; }

        [DataMember(Name = "StringIdType", EmitDefaultValue = false)]
        public VariableTypeDto StringIdType { get; set; }

        [DataMember(Name = "SelectedStringId", EmitDefaultValue = false)]
        public int SelectedStringId { get; set; }

        [DataMember(Name = "SelectedStringIdAddress", EmitDefaultValue = false)]
        public AddressInfoDto SelectedStringIdAddress { get; set; }

        [NotNull]
        public static StaticTextNormalInfoDto Default()
        {
            // Default stamps this value into Version; any other version comes only from data that
            // was read or from callers.
            const int  currentVersion = 3;
            // Only the listed members are set, and DecisionLabelOverflow starts true.
            // IsScrollRange, AutoLineFeed, IsLanguageIndependent and the string-table members keep
            // their defaults. TagPosition is a new object, centred both ways.
            return new StaticTextNormalInfoDto
            {
                Position = GraphicsPositionDto.Default(),
                Rotate = GraphicsRotateDto.Default(),
                UsingType = StaticTextUsingTypeDto.Label,
                DecisionLabelOverflow = true,
                Animation = GraphicsAnimationDto.Default(),
                TagPosition = StaticTextTagPositionInfoDto.Default(),
                StaticTextContentInfos = new List<StaticTextContentInfoDto>(),
                Version = currentVersion,
            };
        }
    }
}
