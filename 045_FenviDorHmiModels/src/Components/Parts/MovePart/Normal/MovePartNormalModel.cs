/*
 * Holds the settings of a standard moving part: for each of the X and Y axes, a use flag, the
 * address the position is output to, display-axis upper and lower limits, ratio and reverse flags,
 * and input-value upper and lower limits. Each limit keeps a ScaleValueType, a constant and an
 * AddressModel side by side, and all three are kept whichever type is selected. Load builds a new
 * instance from a MovePartNormalInfoDto, and Save writes the values back into an existing one,
 * converting value types with FromDto/ToDto and addresses with AddressModel.Load/Save. The
 * explicit interface members hand the addresses out as IWritableAddress to callers such as the
 * location manager, which reads the flags to decide which addresses apply.
 */
using System;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Components.Parts.MovePart;
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using FenviDor.Models.HMI;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.MovePart;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart.Normal
{
  /// <summary>
  /// 移動部品(標準)のモデル
  /// </summary>
  [Serializable]
  [SuppressMessage("ReSharper", "InconsistentNaming")]
  public class MovePartNormalModel : ModelBaseModel, IMovePartNormalModel
  {
    /// <summary>
    /// X移動倍率使用の有無
    /// </summary>
    public bool IsUseXAxis { get; set; }

    /// <summary>
    /// X座標位置を出力するアドレスを取得または設定します。
    /// </summary>
    public AddressModel XReadAddress { get; set; }

    /// <summary>
    /// X表示位置軸上限値の値設定方法
    /// </summary>
    public ScaleValueType XAxisUpperValueType { get; set; }

    /// <summary>
    /// X表示位置軸上限値の固定値
    /// </summary>
    public int XAxisUpperConstantValue { get; set; }

    /// <summary>
    /// X表示位置軸上限値の変数値
    /// </summary>
    public AddressModel XAxisUpperVariablesValue { get; set; }

    /// <summary>
    /// X表示位置軸下限値の値設定方法
    /// </summary>
    public ScaleValueType XAxisLowerValueType { get; set; }

    /// <summary>
    /// X表示位置軸下限値の固定値
    /// </summary>
    public int XAxisLowerConstantValue { get; set; }

    /// <summary>
    /// X表示位置軸下限値の変数値
    /// </summary>
    public AddressModel XAxisLowerVariablesValue { get; set; }

    /// <summary>
    /// X入力値変換の有効/無効
    /// </summary>
    public bool IsUseXRatio { get; set; }

    /// <summary>
    /// X出力値の反転の有無
    /// </summary>
    public bool IsUseXReverse { get; set; }

    /// <summary>
    /// X入力値上限値の値設定方法
    /// </summary>
    public ScaleValueType XInputUpperValueType { get; set; }

    /// <summary>
    /// X入力値上限値の固定値
    /// </summary>
    public double XInputUpperConstantValue { get; set; }

    /// <summary>
    /// X入力値上限値の変数値
    /// </summary>
    public AddressModel XInputUpperVariablesValue { get; set; }

    /// <summary>
    /// X入力値下限値の値設定方法
    /// </summary>
    public ScaleValueType XInputLowerValueType { get; set; }

    /// <summary>
    /// X入力値下限値の固定値
    /// </summary>
    public double XInputLowerConstantValue { get; set; }

    /// <summary>
    /// X入力値下限値の変数値
    /// </summary>
    public AddressModel XInputLowerVariablesValue { get; set; }

    /// <summary>
    /// Y移動倍率使用の有無
    /// </summary>
    public bool IsUseYAxis { get; set; }

    /// <summary>
    /// Y座標位置を出力するアドレスを取得または設定します。
    /// </summary>
    public AddressModel YReadAddress { get; set; }

    /// <summary>
    /// Y表示位置軸上限値の値設定方法
    /// </summary>
    public ScaleValueType YAxisUpperValueType { get; set; }

    /// <summary>
    /// Y表示位置軸上限値の固定値
    /// </summary>
    public int YAxisUpperConstantValue { get; set; }

    /// <summary>
    /// Y表示位置軸上限値の変数値
    /// </summary>
    public AddressModel YAxisUpperVariablesValue { get; set; }

    /// <summary>
    /// Y表示位置軸下限値の値設定方法
    /// </summary>
    public ScaleValueType YAxisLowerValueType { get; set; }

    /// <summary>
    /// Y表示位置軸下限値の固定値
    /// </summary>
    public int YAxisLowerConstantValue { get; set; }

    /// <summary>
    /// Y表示位置軸下限値の変数値
    /// </summary>
    public AddressModel YAxisLowerVariablesValue { get; set; }

    /// <summary>
    /// Y入力値変換の有効/無効
    /// </summary>
    public bool IsUseYRatio { get; set; }

    /// <summary>
    /// Y出力値の反転の有無
    /// </summary>
    public bool IsUseYReverse { get; set; }

    /// <summary>
    /// Y入力値上限値の値設定方法
    /// </summary>
    public ScaleValueType YInputUpperValueType { get; set; }

    /// <summary>
    /// Y入力値上限値の固定値
    /// </summary>
    public double YInputUpperConstantValue { get; set; }

    /// <summary>
    /// Y入力値上限値の変数値
    /// </summary>
    public AddressModel YInputUpperVariablesValue { get; set; }

    /// <summary>
    /// Y入力値下限値の値設定方法
    /// </summary>
    public ScaleValueType YInputLowerValueType { get; set; }

    /// <summary>
    /// Y入力値下限値の固定値
    /// </summary>
    public double YInputLowerConstantValue { get; set; }

    /// <summary>
    /// Y入力値下限値の変数値
    /// </summary>
    public AddressModel YInputLowerVariablesValue { get; set; }

    #region IMovePartNormalModel のメンバ

    /// <summary>
    /// X座標位置を出力するアドレスを取得します。
    /// </summary>
    IWritableAddress IMovePartNormalModel.XReadAddress
    {
      // Returns the value of the public XReadAddress property typed as IWritableAddress. It is
      // null when no X read address was loaded or set; the nine members below follow the same
      // pattern for the other addresses.
      get { return XReadAddress; }
    }

    /// <summary>
    /// X表示位置軸上限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.XAxisUpperVariablesValue
    {
      get { return XAxisUpperVariablesValue; }
    }

    /// <summary>
    /// X表示位置軸下限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.XAxisLowerVariablesValue
    {
      get { return XAxisLowerVariablesValue; }
    }

    /// <summary>
    /// X入力値上限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.XInputUpperVariablesValue
    {
      get { return XInputUpperVariablesValue; }
    }

    /// <summary>
    /// X入力値下限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.XInputLowerVariablesValue
    {
      get { return XInputLowerVariablesValue; }
    }

    /// <summary>
    /// Y座標位置を出力するアドレスを取得します。
    /// </summary>
    IWritableAddress IMovePartNormalModel.YReadAddress
    {
      get { return YReadAddress; }
    }

    /// <summary>
    /// Y表示位置軸上限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.YAxisUpperVariablesValue
    {
      get { return YAxisUpperVariablesValue; }
    }

    /// <summary>
    /// Y表示位置軸下限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.YAxisLowerVariablesValue
    {
      get { return YAxisLowerVariablesValue; }
    }

    /// <summary>
    /// Y入力値上限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.YInputUpperVariablesValue
    {
      get { return YInputUpperVariablesValue; }
    }

    /// <summary>
    /// Y入力値下限値の変数値
    /// </summary>
    IWritableAddress IMovePartNormalModel.YInputLowerVariablesValue
    {
      get { return YInputLowerVariablesValue; }
    }


    #endregion

    /// <summary>
    /// 移動部品(標準)のモデルを、Dtoから生成します
    /// </summary>
    /// <param name="movePartNormalInfoDto">情報が格納されているDto</param>
    /// <returns>生成された移動部品(標準)のモデル</returns>
    [NotNull]
    public static MovePartNormalModel Load(MovePartNormalInfoDto movePartNormalInfoDto)
    {
      // LoadCore dereferences the DTO on its first line without a check, so the null test has to
      // happen here.
      if (movePartNormalInfoDto == null)
      {
        throw new ArgumentNullException("movePartNormalInfoDto");
      }

      // LoadCore is private and reached only from here, so it always runs on a fresh instance. Any
      // address the DTO omits therefore stays null instead of keeping an earlier value.
      var result = new MovePartNormalModel();
      result.LoadCore(movePartNormalInfoDto);

      return result;
    }

    /// <summary>
    /// Copies the DTO field by field, the X fields first and then Y. Flags and constants are
    /// assigned directly, value types go through FromDto, and addresses are loaded only when
    /// present.
    /// </summary>
    private void LoadCore(MovePartNormalInfoDto movePartNormalInfoDto)
    {
      IsUseXAxis = movePartNormalInfoDto.IsUseXAxis;
      // AddressModel.Load runs only for a non-null DTO address; a null one leaves XReadAddress
      // unset. Each of the other nine addresses gets the same guard.
      if (movePartNormalInfoDto.XReadAddress != null)
      {
        XReadAddress = AddressModel.Load(movePartNormalInfoDto.XReadAddress);
      }
      // A limit's type, constant and variable address are loaded together whatever the type is, so
      // switching the type later still finds the other setting's stored value.
      XAxisUpperValueType = movePartNormalInfoDto.XAxisUpperValueType.FromDto();
      XAxisUpperConstantValue = movePartNormalInfoDto.XAxisUpperConstantValue;
      if (movePartNormalInfoDto.XAxisUpperVariablesValue != null)
      {
        XAxisUpperVariablesValue = AddressModel.Load(movePartNormalInfoDto.XAxisUpperVariablesValue);
      }
      XAxisLowerValueType = movePartNormalInfoDto.XAxisLowerValueType.FromDto();
      XAxisLowerConstantValue = movePartNormalInfoDto.XAxisLowerConstantValue;
      if (movePartNormalInfoDto.XAxisLowerVariablesValue != null)
      {
        XAxisLowerVariablesValue = AddressModel.Load(movePartNormalInfoDto.XAxisLowerVariablesValue);
      }
      // The ratio and reverse flags are loaded even when IsUseXAxis is false; nothing in this
      // method ties one flag to another.
      IsUseXRatio = movePartNormalInfoDto.IsUseXRatio;
      IsUseXReverse = movePartNormalInfoDto.IsUseXReverse;
      XInputUpperValueType = movePartNormalInfoDto.XInputUpperValueType.FromDto();
      // Input-limit constants are doubles, while the display-axis limit constants above are ints.
      // The DTO values are assigned directly, so the DTO fields must have types that convert to
      // these.
      XInputUpperConstantValue = movePartNormalInfoDto.XInputUpperConstantValue;
      if (movePartNormalInfoDto.XInputUpperVariablesValue != null)
      {
        XInputUpperVariablesValue = AddressModel.Load(movePartNormalInfoDto.XInputUpperVariablesValue);
      }
      XInputLowerValueType = movePartNormalInfoDto.XInputLowerValueType.FromDto();
      XInputLowerConstantValue = movePartNormalInfoDto.XInputLowerConstantValue;
      if (movePartNormalInfoDto.XInputLowerVariablesValue != null)
      {
        XInputLowerVariablesValue = AddressModel.Load(movePartNormalInfoDto.XInputLowerVariablesValue);
      }
      // The Y block reads the Y counterpart of each X field in the same order and with the same
      // null guards on addresses.
      IsUseYAxis = movePartNormalInfoDto.IsUseYAxis;
      if (movePartNormalInfoDto.YReadAddress != null)
      {
        YReadAddress = AddressModel.Load(movePartNormalInfoDto.YReadAddress);
      }
      YAxisUpperValueType = movePartNormalInfoDto.YAxisUpperValueType.FromDto();
      YAxisUpperConstantValue = movePartNormalInfoDto.YAxisUpperConstantValue;
      if (movePartNormalInfoDto.YAxisUpperVariablesValue != null)
      {
        YAxisUpperVariablesValue = AddressModel.Load(movePartNormalInfoDto.YAxisUpperVariablesValue);
      }
      YAxisLowerValueType = movePartNormalInfoDto.YAxisLowerValueType.FromDto();
      YAxisLowerConstantValue = movePartNormalInfoDto.YAxisLowerConstantValue;
      if (movePartNormalInfoDto.YAxisLowerVariablesValue != null)
      {
        YAxisLowerVariablesValue = AddressModel.Load(movePartNormalInfoDto.YAxisLowerVariablesValue);
      }
      IsUseYRatio = movePartNormalInfoDto.IsUseYRatio;
      IsUseYReverse = movePartNormalInfoDto.IsUseYReverse;
      YInputUpperValueType = movePartNormalInfoDto.YInputUpperValueType.FromDto();
      YInputUpperConstantValue = movePartNormalInfoDto.YInputUpperConstantValue;
      if (movePartNormalInfoDto.YInputUpperVariablesValue != null)
      {
        YInputUpperVariablesValue = AddressModel.Load(movePartNormalInfoDto.YInputUpperVariablesValue);
      }
      YInputLowerValueType = movePartNormalInfoDto.YInputLowerValueType.FromDto();
      YInputLowerConstantValue = movePartNormalInfoDto.YInputLowerConstantValue;
      if (movePartNormalInfoDto.YInputLowerVariablesValue != null)
      {
        YInputLowerVariablesValue = AddressModel.Load(movePartNormalInfoDto.YInputLowerVariablesValue);
      }
    }

    /// <summary>
    /// このインスタンスの情報をdtoに保存します。
    /// </summary>
    /// <param name="movePartNormalInfoDto">情報が格納されているDto</param>
    public void Save(MovePartNormalInfoDto movePartNormalInfoDto)
    {
      // Save fills a DTO the caller has already created, so a null DTO is rejected before any
      // field is written.
      if (movePartNormalInfoDto == null)
      {
        throw new ArgumentNullException("movePartNormalInfoDto");
      }
      // Flags, value types and constants are always overwritten. Address fields are written only
      // when this model holds an address, as in the blocks below.
      movePartNormalInfoDto.IsUseXAxis = IsUseXAxis;
      // When the model has no X read address, the DTO's existing XReadAddress is left untouched,
      // whether it was null or held an earlier value.
      if (XReadAddress != null)
      {
        // An existing AddressInfoDto is reused and filled in place, and a new one is created only
        // when the DTO has none. For example, saving twice into the same DTO creates the nested
        // object once and overwrites it the second time.
        if (movePartNormalInfoDto.XReadAddress == null)
        {
          movePartNormalInfoDto.XReadAddress = new AddressInfoDto();
        }
        XReadAddress.Save(movePartNormalInfoDto.XReadAddress);
      }
      // The type, constant and address of each limit are saved together in the grouping LoadCore
      // reads, so the constant and the address are both written even when the type selects only
      // one of them.
      movePartNormalInfoDto.XAxisUpperValueType = XAxisUpperValueType.ToDto();
      movePartNormalInfoDto.XAxisUpperConstantValue = XAxisUpperConstantValue;
      if (XAxisUpperVariablesValue != null)
      {
        if (movePartNormalInfoDto.XAxisUpperVariablesValue == null)
        {
          movePartNormalInfoDto.XAxisUpperVariablesValue = new AddressInfoDto();
        }
        XAxisUpperVariablesValue.Save(movePartNormalInfoDto.XAxisUpperVariablesValue);
      }
      movePartNormalInfoDto.XAxisLowerValueType = XAxisLowerValueType.ToDto();
      movePartNormalInfoDto.XAxisLowerConstantValue = XAxisLowerConstantValue;
      if (XAxisLowerVariablesValue != null)
      {
        if (movePartNormalInfoDto.XAxisLowerVariablesValue == null)
        {
          movePartNormalInfoDto.XAxisLowerVariablesValue = new AddressInfoDto();
        }
        XAxisLowerVariablesValue.Save(movePartNormalInfoDto.XAxisLowerVariablesValue);
      }
      // As in LoadCore, the ratio and reverse flags are written regardless of IsUseXAxis.
      movePartNormalInfoDto.IsUseXRatio = IsUseXRatio;
      movePartNormalInfoDto.IsUseXReverse = IsUseXReverse;
      movePartNormalInfoDto.XInputUpperValueType = XInputUpperValueType.ToDto();
      movePartNormalInfoDto.XInputUpperConstantValue = XInputUpperConstantValue;
      if (XInputUpperVariablesValue != null)
      {
        if (movePartNormalInfoDto.XInputUpperVariablesValue == null)
        {
          movePartNormalInfoDto.XInputUpperVariablesValue = new AddressInfoDto();
        }
        XInputUpperVariablesValue.Save(movePartNormalInfoDto.XInputUpperVariablesValue);
      }
      movePartNormalInfoDto.XInputLowerValueType = XInputLowerValueType.ToDto();
      movePartNormalInfoDto.XInputLowerConstantValue = XInputLowerConstantValue;
      if (XInputLowerVariablesValue != null)
      {
        if (movePartNormalInfoDto.XInputLowerVariablesValue == null)
        {
          movePartNormalInfoDto.XInputLowerVariablesValue = new AddressInfoDto();
        }
        XInputLowerVariablesValue.Save(movePartNormalInfoDto.XInputLowerVariablesValue);
      }
      // The Y half repeats the X half with the Y fields. LoadCore reads the same fields in the
      // same grouping, so a field added to one method or one axis has a counterpart in the other
      // three places.
      movePartNormalInfoDto.IsUseYAxis = IsUseYAxis;
      if (YReadAddress != null)
      {
        if (movePartNormalInfoDto.YReadAddress == null)
        {
          movePartNormalInfoDto.YReadAddress = new AddressInfoDto();
        }
        YReadAddress.Save(movePartNormalInfoDto.YReadAddress);
      }
      movePartNormalInfoDto.YAxisUpperValueType = YAxisUpperValueType.ToDto();
      movePartNormalInfoDto.YAxisUpperConstantValue = YAxisUpperConstantValue;
      if (YAxisUpperVariablesValue != null)
      {
        if (movePartNormalInfoDto.YAxisUpperVariablesValue == null)
        {
          movePartNormalInfoDto.YAxisUpperVariablesValue = new AddressInfoDto();
        }
        YAxisUpperVariablesValue.Save(movePartNormalInfoDto.YAxisUpperVariablesValue);
      }
      movePartNormalInfoDto.YAxisLowerValueType = YAxisLowerValueType.ToDto();
      movePartNormalInfoDto.YAxisLowerConstantValue = YAxisLowerConstantValue;
      if (YAxisLowerVariablesValue != null)
      {
        if (movePartNormalInfoDto.YAxisLowerVariablesValue == null)
        {
          movePartNormalInfoDto.YAxisLowerVariablesValue = new AddressInfoDto();
        }
        YAxisLowerVariablesValue.Save(movePartNormalInfoDto.YAxisLowerVariablesValue);
      }
      movePartNormalInfoDto.IsUseYRatio = IsUseYRatio;
      movePartNormalInfoDto.IsUseYReverse = IsUseYReverse;
      movePartNormalInfoDto.YInputUpperValueType = YInputUpperValueType.ToDto();
      movePartNormalInfoDto.YInputUpperConstantValue = YInputUpperConstantValue;
      if (YInputUpperVariablesValue != null)
      {
        if (movePartNormalInfoDto.YInputUpperVariablesValue == null)
        {
          movePartNormalInfoDto.YInputUpperVariablesValue = new AddressInfoDto();
        }
        YInputUpperVariablesValue.Save(movePartNormalInfoDto.YInputUpperVariablesValue);
      }
      movePartNormalInfoDto.YInputLowerValueType = YInputLowerValueType.ToDto();
      movePartNormalInfoDto.YInputLowerConstantValue = YInputLowerConstantValue;
      if (YInputLowerVariablesValue != null)
      {
        if (movePartNormalInfoDto.YInputLowerVariablesValue == null)
        {
          movePartNormalInfoDto.YInputLowerVariablesValue = new AddressInfoDto();
        }
        // Last of the ten address fields. After it, every property declared in this class has been
        // written to the DTO, except addresses skipped because they were null.
        YInputLowerVariablesValue.Save(movePartNormalInfoDto.YInputLowerVariablesValue);
      }
    }
  }
}
