namespace FenviDor.HMI.Controls.ImportMqttAddress
{
    /// <summary>
    /// The read/write kinds a monitor point's ReadWriteType may hold, as the .cfg import keeps them;
    /// the values are the two the CSV import accepts ("0" and "1").
    /// </summary>
    public static class EnDisplayAccess
    {
        public const int ONLY_READ = 0;
        public const int ONLY_WRITE = 1;
    }

    /// <summary>
    /// The conversions a monitor point's Conversion may hold, as the .cfg import keeps them; the
    /// values are the three the CSV import accepts, the first being what an unknown one becomes.
    /// </summary>
    public static class EnDisplayType
    {
        public const int DEC = 0;
        public const int HEX = 1;
        public const int BIN = 2;
    }
}
