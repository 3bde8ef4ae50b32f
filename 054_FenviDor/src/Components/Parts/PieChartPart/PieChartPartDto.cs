/*
 * Serializable settings for a pie chart part. PieChartGraphPropertyDto holds text and font options
 * for channel labels and the title, a position, a title text dictionary keyed by Int32, and the
 * list of channel items. PieChartNormalDto holds the channel count, the data type, angle and
 * sector values, border and channel colours, read and command addresses, display flags and a
 * Version. Members equal to their defaults are omitted from the output. Empty lists and
 * dictionaries are still written, because only null counts as the default for them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using FenviDor.Models;
using FenviDor.Hmi.Address;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Models.HMI;
using FenviDor.Components.Text;

namespace FenviDor.Components.Parts.PieChartPart
{
    #region PieChartGraphPropertyData
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "PieChartGraphPropertyData")]
    public class PieChartGraphPropertyDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsLanguageIndependent
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 Language
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 PointX
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 PointY
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public TextUsingTypeDto ChannelTextUsingType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public FontInfoDto ChannelFontInfo
        {
            get;
            set;
        }
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Guid ChannelTextLibId
        {
            get;
            set;
        }
        [DataMemberAttribute(EmitDefaultValue = false)]
        public TextUsingTypeDto TitleTextUsingType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public FontInfoDto TitleFontInfo
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsUseDisplayTitle
        {
            get;
            set;
        }
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsSameWithChannel
        {
            get;
            set;
        }
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Guid TitleTextLibId
        {
            get;
            set;
        }

        /// <summary>
        /// The data contract serializer writes a Dictionary as a list of key/value entries. A null
        /// dictionary is omitted, while an empty one is written with no entries. Deserialization
        /// does not run constructors, so an absent TitleText comes back null rather than empty.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Dictionary<Int32, String> TitleText
        {
            get;
            set;
        }

        /// <summary>
        /// PieChartChannelItemDto must itself be serializable by the data contract serializer for
        /// this list to be written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<PieChartChannelItemDto> ChannelCollection
        {
            get;
            set;
        }
    }
    #endregion

    #region PieChartNoramlData
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "PieChartNoramlData")]
    public class PieChartNormalDto
    {
        /// <summary>
        /// This class does not tie ChannelNum to the length of ChannelColorList, or to
        /// ChannelCollection in PieChartGraphPropertyDto; each is stored as given.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 ChannelNum
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public PieChartDataType PieChartDataType
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public FontInfoDto DataFontInfo
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public BarSectorDirection SectorDirection
        {
            get;
            set;
        }

        /// <summary>
        /// IsFullAngle, StartAngle and EndAngle are stored independently. A start or end angle of 0
        /// is omitted and reads back as 0, exactly as if it had never been set.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsFullAngle
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 StartAngle
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 EndAngle
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 SecterWidth
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsBorder
        {
            get;
            set;
        }
        [DataMemberAttribute(EmitDefaultValue = false)]
        public String BorderColor
        {
            get;
            set;
        }
        [DataMemberAttribute(EmitDefaultValue = false)]
        public List<String> ChannelColorList
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressInfoDto ReadAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean PresentationPercentageWrite
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public AddressInfoDto CommandOperationAddress
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public Boolean IsPieChartPresentationDisplaysData
        {
            get;
            set;
        }

        /// <summary>
        /// Both visibility members are plain strings, so any text is accepted here. A null value is
        /// omitted, but an empty string is written.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public String PercentageVisibility
        {
            get;
            set;
        }
        [DataMemberAttribute(EmitDefaultValue = false)]
        public String RegisterDesVisibility
        {
            get;
            set;
        }
        /// <summary>
        /// Version has no Order, so unlike the Version in NumericCharNumericSettingDto it is placed
        /// alphabetically among the other members; it falls last only because of its name. A zero
        /// Version is omitted from the output.
        /// </summary>
        [DataMemberAttribute(EmitDefaultValue = false)]
        public Int32 Version
        {
            get;
            set;
        }
    }
    #endregion
}
