namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// Whether an address names a bit or a word; AddressTypeExtension maps it to AddressTypeDto by name.
    /// The alarm table's Excel export offers these names as a list, which Excel holds to 255 characters.
    /// </summary>
    public enum AddressType
    {
        Bit,
        Word,
        // Read by 004's TagNameRule.
        Number,
        // Read by 019's AddressSelector (local output and memory addresses).
        Output,
        Memory,
        // Read by 018's word switch clone (a Direct address rebuilds its register list).
        Direct,
        R,
        AcrossDevice,
        // Read by 036's FormulaNormalInfo (a new recipe's external and current-recipe addresses).
        WriteOnly,
        Normal,
        // Written by 019's CSV tag import (a label's station and block-index addresses before they are read).
        Local,
        // Read by 004's MQTT monitor points (Default, Real) and monitor-point model (Tag).
        Default,
        Real,
        Tag,
        // Read by 018's recipe-transfer switch action (its PLC and notice addresses).
        PlcHardwareAddress,
        NoticeHardwareAddress,
        // Read by 027's MQTT dialog (a monitor point's kind in two of its versions' type checks)
        FromStation,
        DeviceAddress,
        // Read by 017's struct tag library (an angle takes word registers only).
        Angle,
        // Read by 008's AddressViewModel (a macro label keeps the data type chosen on its source).
        Macro,
        SystemVariable,
        IoAddress,
        // Read by 027's timer trigger page (a trigger bit on a temporary storage register is
        // switched to an indirect bit address).
        TemporaryStorageRegister,
        IndirectBitAddress
    }
}
