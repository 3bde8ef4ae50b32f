namespace FenviDor.HMI.ImportExport
{
    /// <summary>
    /// Resource keys of the alarm/event export column headers; ExcelHelper reads each as "${res:Key}".
    /// </summary>
    public static class HMIConfigurationResKeys
    {
        public const string AlertAndEvent_Export_A = "AlertAndEvent_Export_A";
        public const string AlertAndEvent_Export_AIsConstant = "AlertAndEvent_Export_AIsConstant";
        public const string AlertAndEvent_Export_AValue = "AlertAndEvent_Export_AValue";
        public const string AlertAndEvent_Export_AddressOffset = "AlertAndEvent_Export_AddressOffset";
        public const string AlertAndEvent_Export_B = "AlertAndEvent_Export_B";
        public const string AlertAndEvent_Export_BIsConstant = "AlertAndEvent_Export_BIsConstant";
        public const string AlertAndEvent_Export_BValue = "AlertAndEvent_Export_BValue";
        public const string AlertAndEvent_Export_BitCondition = "AlertAndEvent_Export_BitCondition";
        public const string AlertAndEvent_Export_BitNotify = "AlertAndEvent_Export_BitNotify";
        public const string AlertAndEvent_Export_BitPluseTime = "AlertAndEvent_Export_BitPluseTime";
        public const string AlertAndEvent_Export_BitValue = "AlertAndEvent_Export_BitValue";
        public const string AlertAndEvent_Export_BlockAddress = "AlertAndEvent_Export_BlockAddress";
        public const string AlertAndEvent_Export_BuzzerTimeOut = "AlertAndEvent_Export_BuzzerTimeOut";
        public const string AlertAndEvent_Export_Device = "AlertAndEvent_Export_Device";
        public const string AlertAndEvent_Export_GroupId = "AlertAndEvent_Export_GroupId";
        public const string AlertAndEvent_Export_Id = "AlertAndEvent_Export_Id";
        public const string AlertAndEvent_Export_IsBuzzerTimeOut = "AlertAndEvent_Export_IsBuzzerTimeOut";
        public const string AlertAndEvent_Export_Lang1 = "AlertAndEvent_Export_Lang1";
        public const string AlertAndEvent_Export_Lang2 = "AlertAndEvent_Export_Lang2";
        public const string AlertAndEvent_Export_Lang3 = "AlertAndEvent_Export_Lang3";
        public const string AlertAndEvent_Export_Lang4 = "AlertAndEvent_Export_Lang4";
        public const string AlertAndEvent_Export_Lang5 = "AlertAndEvent_Export_Lang5";
        public const string AlertAndEvent_Export_Lang6 = "AlertAndEvent_Export_Lang6";
        public const string AlertAndEvent_Export_Lang7 = "AlertAndEvent_Export_Lang7";
        public const string AlertAndEvent_Export_Lang8 = "AlertAndEvent_Export_Lang8";
        public const string AlertAndEvent_Export_LogicAB = "AlertAndEvent_Export_LogicAB";
        public const string AlertAndEvent_Export_MainAddress = "AlertAndEvent_Export_MainAddress";
        public const string AlertAndEvent_Export_Marco = "AlertAndEvent_Export_Marco";
        public const string AlertAndEvent_Export_NotifyBitAddress = "AlertAndEvent_Export_NotifyBitAddress";
        public const string AlertAndEvent_Export_NotifyWordAddress = "AlertAndEvent_Export_NotifyWordAddress";
        public const string AlertAndEvent_Export_Operator = "AlertAndEvent_Export_Operator";
        public const string AlertAndEvent_Export_RegName = "AlertAndEvent_Export_RegName";
        public const string AlertAndEvent_Export_RegisterType = "AlertAndEvent_Export_RegisterType";
        public const string AlertAndEvent_Export_Sn = "AlertAndEvent_Export_Sn";
        public const string AlertAndEvent_Export_Station = "AlertAndEvent_Export_Station";
        public const string AlertAndEvent_Export_SubAddress = "AlertAndEvent_Export_SubAddress";
        public const string AlertAndEvent_Export_UrgencyLevel = "AlertAndEvent_Export_UrgencyLevel";
        public const string AlertAndEvent_Export_UseBitIndex = "AlertAndEvent_Export_UseBitIndex";
        public const string AlertAndEvent_Export_Window = "AlertAndEvent_Export_Window";
        public const string AlertAndEvent_Export_WordNotify = "AlertAndEvent_Export_WordNotify";
        public const string AlertAndEvent_Export_WordValue = "AlertAndEvent_Export_WordValue";
    }
}
