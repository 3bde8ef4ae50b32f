namespace FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel
{
    /// <summary>
    /// The PLC's basic (IEC 61131-3) data types. The importers keep a member or variable when its
    /// type name parses as one of these (Enum.TryParse, so the names are the PLC's own spelling);
    /// Unknown and UNDEFINE are the importers' "not parsed" starting values and customType marks a
    /// variable typed by a structure. The tag tree stores the name (ToString) as the tag's type.
    /// </summary>
    public enum PLCBasicDataType
    {
        Unknown,
        UNDEFINE,
        BOOL,
        BYTE,
        WORD,
        DWORD,
        LWORD,
        SINT,
        USINT,
        INT,
        UINT,
        DINT,
        UDINT,
        LINT,
        ULINT,
        REAL,
        LREAL,
        STRING,
        WSTRING,
        TIME,
        UInt32,
        customType
    }
}
