/*
 * Holds the register parameters of one history-data variable as plain settable fields and is
 * marked serializable. Save copies them into the matching RegisterParameterDto.
 */
namespace FenviDor.Hmi.Models.Components.Parts.HistoryDataPart
{
  /// <summary>
  /// 寄存器参数
  /// </summary>
  [System.Serializable]
  public class RegisterParameter
  {
    /// <summary>
    /// 标记1
    /// </summary>
    public uint Flag { get; set; }
    /// <summary>
    /// 标记2
    /// </summary>
    public ushort Flag2 { get; set; }
    /// <summary>
    /// 服务器ID
    /// </summary>
    public ushort ServerId { get; set; }
    /// <summary>
    /// 端口号
    /// </summary>
    public ushort PortNo { get; set; }
    /// <summary>
    /// PLC站号
    /// </summary>
    public byte PlcNo { get; set; }
    /// <summary>
    /// 寄存器类型
    /// </summary>
    public byte RegType { get; set; }
    /// <summary>
    /// 寄存器
    /// </summary>
    public ushort RegId { get; set; }
    /// <summary>
    /// 字节长度
    /// </summary>
    public ushort Width { get; set; }
    /// <summary>
    /// 地址编号
    /// </summary>
    public uint Addr { get; set; }
    /// <summary>
    /// 子寄存器
    /// </summary>
    public ushort SubRegId { get; set; }
    /// <summary>
    /// 字节地址偏移量（起始地址）
    /// </summary>
    public ushort SubAddr { get; set; }


    /// <summary>
    /// Writes into the given DTO, or into a new one when null is passed, and returns that same
    /// instance.
    /// </summary>
    public FenviDor.Components.Parts.HistoryDataPart.RegisterParameterDto Save(FenviDor.Components.Parts.HistoryDataPart.RegisterParameterDto registerParameterDto)
    {
      if (registerParameterDto == null)
      {
        registerParameterDto = new FenviDor.Components.Parts.HistoryDataPart.RegisterParameterDto();
      }
      // All eleven fields are copied one to one with no conversion, since each DTO member is
      // assigned the same-named property; a field added to this class is not saved unless it is
      // also copied here.
      registerParameterDto.Flag = this.Flag;
      registerParameterDto.Flag2 = this.Flag2;
      registerParameterDto.ServerId = this.ServerId;
      registerParameterDto.PortNo = this.PortNo;
      registerParameterDto.PlcNo = this.PlcNo;
      registerParameterDto.RegType = this.RegType;
      registerParameterDto.RegId = this.RegId;
      registerParameterDto.Width = this.Width;
      registerParameterDto.Addr = this.Addr;
      registerParameterDto.SubRegId = this.SubRegId;
      registerParameterDto.SubAddr = this.SubAddr;
      return registerParameterDto;
    }
  }
}
