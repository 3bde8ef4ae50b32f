/*
 * Holds one bit condition, which is a bit address plus the bit status to compare against, and
 * converts it to and from BitLogicConditionDto. A new instance built from a device service starts
 * with a bit address from AddressData.CreateBit and the status On. The DTO constructor rebuilds
 * both values, and SaveTo writes them back in the same shape. InitializeReferenceRelations keeps
 * the base relations and then adds the address property as a NewAddress relation, so the address
 * takes part in reference tracking.
 */
namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
  using System;
  using System.Collections.Generic;
  using System.Linq.Expressions;
  using Address;
  using Csla;
  using Torvoto.Annotations;
  using FenviDor.Components.Common.Condition;
  using FenviDor.Hmi.Address;
  using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
  using FenviDor.Hmi.ConditionControl;
  using FenviDor.Hmi.Device;
  using FenviDor.Hmi.Models.Common;
  using FenviDor.Hmi.Reference;
  using FenviDor.Reference;

  /// <summary>
  /// 位条件数据。
  /// </summary>
  [Serializable]
  public class BitLogicConditionData : ReversableBusinessBase<BitLogicConditionData>, IBitLogicConditionData
  {
    /// <summary>
    /// 注册 <see cref="Address"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<AddressData> AddressProperty = RegisterProperty<AddressData>(c => c.Address, RelationshipTypes.Child);
    /// <summary>
    /// 获取或设置位地址。
    /// </summary>
    [NotNull]
    public AddressData Address
    {
      get { return GetProperty(AddressProperty); }
      set { SetProperty(AddressProperty, value); }
    }
    /// <summary>
    /// 注册 <see cref="BitStatus"/> 属性。
    /// </summary>
    public static readonly PropertyInfo<BitStatusType> BitStatusProperty = RegisterProperty<BitStatusType>(c => c.BitStatus);
    /// <summary>
    /// 获取或设置位状态。
    /// </summary>
    public BitStatusType BitStatus
    {
      get { return GetProperty(BitStatusProperty); }
      set { SetProperty(BitStatusProperty, value); }
    }
    /// <summary>
    /// The interface sees the concrete AddressData child through the INewAddress type, so callers
    /// using IBitLogicConditionData reach the same address object as the public property.
    /// </summary>
    INewAddress IBitLogicConditionData.Address => Address;

    /// <summary>
    /// 初始化 <see cref="BitLogicConditionData"/> 类的新实例。
    /// </summary>
    /// <param name="deviceService">设备服务提供者。</param>
    public BitLogicConditionData([NotNull] IDeviceService deviceService)
    {
      // Both defaults are assigned inside BypassPropertyChecks, so construction sets the values
      // without going through the normal property checks of the business base.
      using (BypassPropertyChecks)
      {
        Address = AddressData.CreateBit(deviceService);
        BitStatus = BitStatusType.On;
      }
    }

    /// <summary>
    /// 使用指定的数据传输对象初始化 <see cref="BitLogicConditionData"/> 类的新实例。
    /// </summary>
    /// <param name="dto">数据传输对象。</param>
    public BitLogicConditionData(BitLogicConditionDto dto)
    {
      using (BypassPropertyChecks)
      {
        // The stored address is wrapped in a new AddressData child, and the DTO status is mapped
        // back with FromDto; SaveTo reverses both steps with Address.SaveTo and ToDto.
        Address = new AddressData(dto.Address);
        BitStatus = dto.BitStatus.FromDto();
      }
    }

    /// <summary>
    /// 将当前对象的数据保存到数据传输对象。
    /// </summary>
    /// <returns>数据传输对象。</returns>
    public BitLogicConditionDto SaveTo()
    {
      return new BitLogicConditionDto
      {
        BitStatus = BitStatus.ToDto(),
        Address = Address.SaveTo()
      };
    }

    /// <summary>
    /// 初始化此对象与委托对象的所有引用关系。
    /// </summary>
    /// <param name="referenceRelations">引用关系列表。</param>
    protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
    {
      // The base relations are added first, so this override only appends the address entry and
      // does not replace inherited ones.
      base.InitializeReferenceRelations(referenceRelations);

      referenceRelations.Add(new ReferenceRelationInfo(AddressProperty, ReferenceTypes.NewAddress));
    }
  }
}
