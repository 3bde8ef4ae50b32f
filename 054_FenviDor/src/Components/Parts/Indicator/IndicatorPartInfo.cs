/*
 * Two data-contract classes hold plain settings for serialization and have no behaviour of their
 * own. Every member sets EmitDefaultValue to false, so a zero Frequency, StatusCount or BitOffset
 * and a false IsNegativeLogic are left out of the written data. Because the data contract
 * serializer does not run constructors, an absent member reads back as 0 or false.
 */
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.Indicator
{
    #region AutoLoop
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "AutoLoop")]
    public class AutoLoopDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public int Frequency
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int StatusCount
        {
            get;
            set;
        }
    }
    #endregion

    #region BitCondition
    [DataContractAttribute(Namespace = "http://schemas.torvoto.example/fs/model/1", Name = "BitCondition")]
    public class BitConditionDto
    {
        [DataMemberAttribute(EmitDefaultValue = false)]
        public bool IsNegativeLogic
        {
            get;
            set;
        }

        [DataMemberAttribute(EmitDefaultValue = false)]
        public int BitOffset
        {
            get;
            set;
        }
    }
    #endregion
}
