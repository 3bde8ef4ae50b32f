/*
 * Holds one language's label for static text: the LanguageSN value, the text content, font data,
 * label position and a version. Default builds an instance centred both ways, with a fresh font
 * style and Version 2.
 */
using System;
using System.Runtime.Serialization;
using Torvoto.Annotations;
using FenviDor.Font;
using FenviDor.GraphicsDesign;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Graphicses
{
    [DataContract(Name = "StaticTextContentInfo", Namespace = DataContractConstants.Namespace)]
    public class StaticTextContentInfoDto
    {
        [DataMember(Name = "LanguageSN", EmitDefaultValue = false)]
        public int LanguageSN { get; set; } 

        [DataMember(Name = "LabelContent", EmitDefaultValue = false)]
        public string LabelContent { get; set; }

        [DataMember(Name = "FontInfo", EmitDefaultValue = false)]
        public FontInfoDto FontInfo { get; set; }

        [DataMember(Name = "Position", EmitDefaultValue = false)]
        public StaticTextTagPositionInfoDto Position { get; set; }

        /// <summary>
        /// Version and FontStyleData carry Order 1 and 2, so they are written after the unordered
        /// members, in that order.
        /// </summary>
        [DataMember(Name = "Version", EmitDefaultValue = false, Order = 1)]
        public int Version { get; set; }

        [DataMember(Name = "FontStyleData", EmitDefaultValue = false, Order = 2)]
        public NewFontWithFontStyleDto FontStyleData { get; set; }

        [NotNull]
        public static StaticTextContentInfoDto Default()
        {
            var s = new StaticTextContentInfoDto
                        {
                            Position = StaticTextTagPositionInfoDto.Default()
                        };
            // FontStyleData must be assigned before the next two lines, because setting
            // IsMonospaced goes through it. IsMonospaced is forced to false after
            // NewFontDto.Default has run, whatever that method set.
            s.FontStyleData = new NewFontWithFontStyleDto { Font = NewFontDto.Default() };
            s.Version = 2;
            s.FontStyleData.Font.IsMonospaced = false;
            return s;
        }
    }
}
