/*
 * Exposes the addresses held by a logic control condition for listing, search and replace. Listing
 * and search are passed on item by item to LogicConditionItemAddressProvider. Search results are
 * located by appending each item's zero-based index frame to the parent location. Replace hands
 * the location to LogicControlConditionLocationManager, which reads that same index frame back to
 * find the item. Because of this, search and replace stay consistent only while the order of
 * LogicConditionItems does not change between them.
 */
namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Address;
  using Torvoto.Annotations;
  using FenviDor.Hmi.Address;
  using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
  using FenviDor.Hmi.Locating;
  using FenviDor.Hmi.SearchAndReplace.Address;
  using FenviDor.Locating;

  /// <summary>
  /// 逻辑控制地址提供者。
  /// </summary>
  public class LogicControlConditionAddressProvider : AddressProvider
  {
    /// <summary>
    /// Only a reference to the model is kept, and the items are read again on each call, so changes
    /// to the model show up in later results.
    /// </summary>
    private readonly ILogicControlConditionData _model;

    /// <summary>
    /// 初始化 <see cref="LogicControlConditionAddressProvider"/> 类的新实例。
    /// </summary>
    /// <param name="model">数据模型。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public LogicControlConditionAddressProvider([NotNull] ILogicControlConditionData model)
    {
      _model = model ?? throw new ArgumentNullException(nameof(model));
    }

    /// <summary>
    /// 获取此对象包含的地址。
    /// </summary>
    /// <returns>此对象包含的地址。</returns>
    public override IEnumerable<IWritableAddress> GetAddresses()
    {
      // The loop is lazy, so items are read only when the caller enumerates, and a new item
      // provider is made for each item.
      foreach (var item in _model.LogicConditionItems)
        foreach (var address in new LogicConditionItemAddressProvider(item).GetAddresses())
          yield return address;
    }

    /// <summary>
    /// 在派生类中重写时，创建地址搜索器。
    /// </summary>
    /// <param name="parentLocation">当前对象的位置。</param>
    /// <param name="filter">用于筛选要查找的地址的筛选器。</param>
    /// <returns>此对象包含的地址和搜索器。</returns>
    protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
    {
      // The items are copied to an array so that position i serves as the index; for example, the
      // third item is searched under IndexLocationFrame(2).
      var items = _model.LogicConditionItems.ToArray();

      for (var i = 0; i < items.Length; i++)
        foreach (var result in new LogicConditionItemAddressProvider(items[i])
          .FindAddresses(parentLocation.AppendNew(new IndexLocationFrame(i)), filter))
          yield return result;
    }

    /// <summary>
    /// 在派生类中重写时，替换此对象包含的地址。
    /// </summary>
    /// <param name="locatingContext">指定当前要查找的位置的定位上下文。</param>
    /// <param name="options">地址替换操作选项。</param>
    /// <returns>被替换的地址。</returns>
    protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
    {
      // The location manager resolves the context to the address at that location, and
      // options.Replace performs the replacement and supplies the result that is returned.
      return options.Replace(
        new LogicControlConditionLocationManager(_model).GetData<IWritableAddress>(locatingContext));
    }
  }
}
