using FenviDor.Hmi.FormulaLibrary;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// for message definition
    /// </summary>
    public interface IWritableAddress:IAddress
    {
        /// <summary>
        /// device id
        /// </summary>
        System.Guid DeviceId { get; set; }
        /// <summary>
        /// addess
        /// </summary>
        uint RegisterId { get; set; }
        /// <summary>
        /// for new Sub Address Index 
        /// </summary>
        uint SubAddressIndex { get; set; }
        /// <summary>
        /// for all
        /// </summary>
        uint MainAddress { get; set; }
        /// <summary>
        /// for all
        /// </summary>
        uint SubAddress { get; set; }
        /// <summary>
        /// for all
        /// </summary>
        bool UseStationReference { get; set; }
        /// <summary>
        /// for all
        /// </summary>
        int StationNo { get; set; }
        
        /// <summary>
        /// for FANUC 
        /// </summary>
        SpeedType Speed { get; set; }
        /// <summary>
        /// Identifies a formula register by device and register number; equality is by value, so
        /// two keys built from the same pair compare equal.
        /// </summary>
        FormulaRegisterKey FormulaRegisterId { get; set; }
        
        
        
        
        
        /// <summary>
        /// for Matageng
        /// </summary>
        bool UseByteReference { get; set; }
        /// <summary>
        /// for Siemens Label: using label index ; Matageng Label : using label id
        /// </summary>
        bool IsLabelAddress { get; set; }
        /// <summary>
        /// for PLC label ==> label address
        /// Plc Label Address = Hmi Address Label Address
        /// </summary>
        System.Guid AddressLabelId { get; set; }
        /// <summary>
        /// for set all address as NewAddress type
        /// </summary>
        NumberType NewSubAddressIndexType { get; set; }
        /// <summary>
        /// /for set old address as NewAddress type
        /// Init include NewAddressIndex
        /// </summary>
        DataType DataType { get; set; }

        /// <summary>
        /// for Fanuc
        /// </summary>
        string TagName { get; set; }

        /// <summary>
        /// Copies the station settings from another address; the source may be null.
        /// </summary>
        void SetStationAddress([Torvoto.Annotations.CanBeNullAttribute] IAddress source);
        /// <summary>
        /// Copies the sub address index from another address; the source may be null.
        /// </summary>
        void SetNewSubAddressIndex([Torvoto.Annotations.CanBeNullAttribute] IAddress source);
        /// <summary>
        /// Copies the address reference from another address; the source may be null.
        /// </summary>
        void SetAddressReference([Torvoto.Annotations.CanBeNullAttribute] IAddress source);
        /// <summary>
        /// Sets how many words this address spans.
        /// </summary>
        void SetWordCount(int wordCount);
        string AddressDescription { get; set; }
    }
    /// <summary>
    /// Access speed for an address; Normal is the default value of zero.
    /// </summary>
    public enum SpeedType
    {
        /// <summary>
        /// in common case
        /// </summary>
        Normal = 0,
        Fast = 1,
        Slow = 2
    }


}
