/*
 * Holds one transfer's settings: the data type, the bit and word source and target addresses, and
 * how the register count is given.
 */
namespace FenviDor.Hmi.Components.Parts.DataTransmissionPart
{
    using FenviDor.Hmi.Address;

    /// <summary>
    ///     表示数据传送组件中一个传送的传送设定的接口。
    /// </summary>
    public interface IDataTransmissionSetModel
    {
        /// <summary>
        /// DataType is the only settable member. Its Word or Bit value matches the word and bit
        /// address pairs below.
        /// </summary>
        DataTransmissionDataType DataType
        {
            get; set;
        }

        IWritableAddress SourceBitAddress
        {
            get;
        }

        IWritableAddress SourceWordAddress
        {
            get;
        }

        IWritableAddress TargetBitAddress
        {
            get;
        }

        IWritableAddress TargetWordAddress
        {
            get;
        }

        /// <summary>
        /// RegisterNumberType is Variable or Constant; NumberVariableAddress is named for the
        /// Variable case.
        /// </summary>
        DataTransmissionRegisterNumberType RegisterNumberType
        {
            get;
        }

        IWritableAddress NumberVariableAddress
        {
            get;
        }
    }
}
