/*
 * Holds the settings of a normal QR code component: its trigger and target addresses, how many
 * characters to read, and how their bytes are encoded and ordered. It converts these settings to
 * and from QRCodeNormalInfoDto. Load creates a model and copies every DTO field in through
 * LoadCore, first setting the code type to QRCode for DTOs older than version 1. Save writes every
 * field back and stamps the DTO as version 2. The interface exposes only the two addresses, as
 * IWritableAddress, for the location manager and address provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.TimerPart;
using FenviDor.Hmi.Components.Parts.QRCodePart;
using FenviDor.Models.HMI;
using FenviDor.Components.Parts.QRCodePart;

namespace FenviDor.Hmi.Models.Components.Parts.QRCodePart
{
  /// <summary>
  /// 扫描枪（一般）组件模型。
  /// </summary>
  [Serializable]//序列化
  public class QRCodeNormalModel : ModelBaseModel, IQRCodeNormalModel//ModelBaseModel组件基类，IQRCodeNormalModel扫描枪(一般)的接口
  {
    #region 触发控制地址
    /// <summary>
    /// 获取或设置触发控制地址。
    /// </summary>
    public AddressModel TriggerAddress { get; set; }
    #endregion

    #region 触发方式
    /// <summary>
    /// 获取或设置触发方式。
    /// </summary>
    public TriggerMode TriggerMode { get; set; }
    #endregion

    #region 是否自动复位
    /// <summary>
    /// 获取或设置一个值。该值指示是否自动复位控制双稳态地址。
    /// </summary>
    public bool IsAutoReset { get; set; }
    #endregion

    #region 读取字符数
    /// <summary>
    /// 获取或设置读取条形码字符数。
    /// </summary>
    public int CharacterCount { get; set; }
    #endregion

    #region 字符格式
    /// <summary>
    /// 获取或设置读取条码字符格式。
    /// </summary>
    public bool UseUnicode { get; set; }
    #endregion

    #region 启用交换字节顺序
    /// <summary>
    /// 获取或设置读取条码时是否使用字节顺序高低字节交换。
    /// </summary>
    public bool UseByteExchange { get; set; }
    #endregion

    #region 某些国家二维码限制，字符高低字节交换
    /// <summary>
    /// 获取或设置获取设置某些国家二维码扫描时的特殊的高低字节交换。
    /// </summary>
    public bool UseGbByteExchanged { get; set; }
    #endregion

    #region 写入字符串地址
    /// <summary>
    /// 获取或设置写入条形码字符串的地址。
    /// </summary>
    public AddressModel Address { get; set; }
    #endregion

    #region 编码类型
    /// <summary>
    /// 编码类型
    /// </summary>
    public CodeType CodeType { get; set; }
    #endregion

    #region IQRCodeNormalModel 成员
    /// <summary>
    /// Returns the same AddressModel as the public property, typed for address lookup and
    /// replacement.
    /// </summary>
    IWritableAddress IQRCodeNormalModel.TriggerAddress
    {
      get { return TriggerAddress; }
    }

    IWritableAddress IQRCodeNormalModel.Address
    {
      get { return Address; }
    }
    #endregion

    /// <summary>
    /// 用指定的 <see cref="QRCodeNormalInfoDto"/> 对象加载扫描枪(一般)组件模型。
    /// </summary>
    /// <param name="qrCodeNormalInfoDto"><see cref="QRCodeNormalInfoDto"/> 对象。</param>
    /// <returns>扫描枪(一般)组件模型。</returns>
    [NotNull]
    public static QRCodeNormalModel Load([NotNull] QRCodeNormalInfoDto qrCodeNormalInfoDto)//主要是：读取
    {
      if (qrCodeNormalInfoDto == null) throw new ArgumentNullException("qrCodeNormalInfoDto");

      var qrCodeNormalModel = new QRCodeNormalModel();
      qrCodeNormalModel.LoadCore(qrCodeNormalInfoDto);

      return qrCodeNormalModel;
    }

    private void LoadCore([NotNull] QRCodeNormalInfoDto qrCodeNormalInfoDto)
    {
      // For a DTO below version 1, the stored code type is overwritten with QRCode before it is
      // read. Example: a DTO with Version 0 loads with CodeType QRCode whatever it held, while
      // Version 2 keeps its value. This changes the passed DTO itself.
      if (qrCodeNormalInfoDto.Version < 1)
      {
        qrCodeNormalInfoDto.CodeType = CodeTypeDto.QRCode;
      }
      TriggerAddress = AddressModel.Load(qrCodeNormalInfoDto.TriggerAddress);
      // Enum fields are converted with FromDto here and with ToDto in Save.
      TriggerMode = qrCodeNormalInfoDto.TriggerMode.FromDto();
      IsAutoReset = qrCodeNormalInfoDto.IsAutoReset;
      CharacterCount = qrCodeNormalInfoDto.CharacterCount;
      UseUnicode = qrCodeNormalInfoDto.UseUnicode;
      UseByteExchange = qrCodeNormalInfoDto.UseByteExchange;
      Address = AddressModel.Load(qrCodeNormalInfoDto.Address);
      CodeType = qrCodeNormalInfoDto.CodeType.FromDto();
      UseGbByteExchanged = qrCodeNormalInfoDto.UseGbByteExchanged;
    }

    /// <summary>
    /// 用指定的 <see cref="QRCodeNormalInfoDto"/> 对象保存扫描枪(一般)组件模型。
    /// </summary>
    /// <param name="qrCodeNormalInfoDto"><see cref="QRCodeNormalInfoDto"/> 对象。</param>
    public void Save([NotNull] QRCodeNormalInfoDto qrCodeNormalInfoDto)//主要是：保存
    {
      if (qrCodeNormalInfoDto == null) throw new ArgumentNullException("qrCodeNormalInfoDto");

      // A missing address DTO is created before saving; an existing one is written into in place.
      if (qrCodeNormalInfoDto.Address == null)
        qrCodeNormalInfoDto.Address = new AddressInfoDto();
      Address.Save(qrCodeNormalInfoDto.Address);

      if (qrCodeNormalInfoDto.TriggerAddress == null)
        qrCodeNormalInfoDto.TriggerAddress = new AddressInfoDto();
      TriggerAddress.Save(qrCodeNormalInfoDto.TriggerAddress);

      qrCodeNormalInfoDto.TriggerMode = FenviDor.Hmi.Components.Parts.TimerPart.TriggerModeExtension.ToDto(TriggerMode);
      qrCodeNormalInfoDto.IsAutoReset = IsAutoReset;
      qrCodeNormalInfoDto.CharacterCount = CharacterCount;
      qrCodeNormalInfoDto.UseUnicode = UseUnicode;
      qrCodeNormalInfoDto.UseByteExchange = UseByteExchange;
      qrCodeNormalInfoDto.UseGbByteExchanged = UseGbByteExchanged;
      qrCodeNormalInfoDto.CodeType = CodeType.ToDto();
      // Every saved DTO is stamped as version 2, so reloading it keeps the saved CodeType instead
      // of applying the override in LoadCore.
      qrCodeNormalInfoDto.Version = 2;
    }
  }
}
