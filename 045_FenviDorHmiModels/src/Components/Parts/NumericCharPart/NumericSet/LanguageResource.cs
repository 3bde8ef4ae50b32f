namespace FenviDor.Hmi.Components.Parts.NumericCharPart.NumericSet
{
    /// <summary>
    /// Resource keys of the data-type names a numeric display offers (NumericCharDataTypeCollection), as StringParser
    /// reads them; 027's list of the same types names the same keys.
    /// </summary>
    public static class LanguageResource
    {
        public const string FenviDor_Components_Int16 = "${res:FenviDor.Components.Int16}";
        public const string FenviDor_Components_Uint16 = "${res:FenviDor.Components.Uint16}";
        public const string FenviDor_Components_Int32 = "${res:FenviDor.Components.Int32}";
        public const string FenviDor_Components_Uint32 = "${res:FenviDor.Components.Uint32}";
        public const string FenviDor_Components_BCD16 = "${res:FenviDor.Components.BCD16}";
        public const string FenviDor_Components_BCD32 = "${res:FenviDor.Components.BCD32}";
        public const string FenviDor_Components_Hex16 = "${res:FenviDor.Components.Hex16}";
        public const string FenviDor_Components_Hex32 = "${res:FenviDor.Components.Hex32}";
        public const string FenviDor_Components_Binary16 = "${res:FenviDor.Components.Binary16}";
        public const string FenviDor_Components_Binary32 = "${res:FenviDor.Components.Binary32}";
        public const string FenviDor_Components_Float = "${res:FenviDor.Components.Float}";
        public const string FenviDor_Components_Double = "${res:FenviDor.Components.Double}";
        public const string FenviDor_Components_UInt64 = "${res:FenviDor.Components.UInt64}";
        public const string FenviDor_Components_Int64 = "${res:FenviDor.Components.Int64}";
    }
}
