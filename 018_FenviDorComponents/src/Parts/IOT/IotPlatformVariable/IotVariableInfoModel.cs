/*
 * Plain data class with the same variable fields as IotVariableInfo plus a Key string. It has no
 * base class, so it has no change notification, rules or data-portal support.
 */
namespace FenviDor.Components.Parts.IOT.IotPlatformVariable
{
    public class IotVariableInfoModel
    {
        /// <summary>
        /// When never set, Id, Start and End default to 0 and IsArray to false, while every string
        /// member defaults to null.
        /// </summary>
        public int Id { get; set; }
        public string VariableName { get; set; }
        public bool IsArray { get; set; }
        public int Start { get; set; }
        public int End { get; set; }
        public string NodeId { get; set; }
        public string OPCUAId { get; set; }
        public string CfgUUID { get; set; }
        public string IPAddrA { get; set; }
        public string IPAaddrB { get; set; }
        public string ReduFlag { get; set; }
        public string Index_Z { get; set; }
        public string BitOffset { get; set; }
        public string Offset { get; set; }
        public string IsSafety { get; set; }
        public string DeviceName { get; set; }
        public string DeviceId { get; set; }
        public string DataType { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        public string Comment { get; set; }
        public string AccessRight { get; set; }
        public string AttributeType { get; set; }
        /// <summary>
        /// The only member with no counterpart on IotVariableInfo.
        /// </summary>
        public string Key { get; set; }
    }
}
