using FenviDor.Hmi.Address;

namespace FenviDor.Models.HMI
{
    #region ===OPCUA新扩展类型===
    /// <summary>
    /// OPCUA的DTO
    /// </summary>
    public class OPCUAAddressInfoDto
    {
        /// <summary>
        /// 浏览名称
        /// </summary>
        public string BrowseName;
        /// <summary>
        /// 变量唯一标识
        /// </summary>
        public string NodeId;
        /// <summary>
        /// 读写模式
        /// </summary>
        public AddressType ConditionModel;
        /// <summary>
        /// 绑定了的地址（根据读写模式，该地址区分为读地址和写地址）
        /// </summary>
        public AddressInfoDto BitAddressInfo;
        /// <summary>
        /// 绑定了的地址（根据读写模式，该地址区分为读地址和写地址）
        /// </summary>
        public AddressInfoDto WordAddressInfo;
        /// <summary>
        /// OPC原先的数据类型
        /// </summary>
        public string DataType;
        /// <summary>
        /// 当前变量占字数
        /// </summary>
        public int WordCount;
        /// <summary>
        /// OPC真实的数据类型
        /// </summary>
        public OPCUAAddressDataType NewDataType;

        /// <summary>
        /// 构造
        /// </summary>
        public OPCUAAddressInfoDto()
        {
            // Both addresses always exist so either can be filled without null checks;
            // ConditionModel decides which one is used and whether it reads or writes.
            BitAddressInfo = new AddressInfoDto();
            WordAddressInfo = new AddressInfoDto();
        }
    }
    #endregion
}
