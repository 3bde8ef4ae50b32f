/*
 * Keeps an ordered list of LogicConditionItemData built from a sequence of DTOs, and saves it back
 * as a list of DTOs in the same order, one per item.
 */
namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using Csla;
  using Torvoto.Annotations;
  using Models.Common;
  using FenviDor.Components.Common.Condition;

  /// <summary>
  /// 逻辑条件项数据列表。
  /// </summary>
  [Serializable]
  public class LogicConditionItemDataList : ReversableBusinessListBase<LogicConditionItemDataList, LogicConditionItemData>
  {
    /// <summary>
    /// 使用指定的数据传输对象初始化 <see cref="LogicConditionItemDataList"/> 类的新实例。
    /// </summary>
    /// <param name="items">数据传输对象集合。</param>
    /// <exception cref="ArgumentNullException"><paramref name="items"/> 为 <c>null</c>。</exception>
    public LogicConditionItemDataList([NotNull] IEnumerable<LogicConditionItemDto> items)
    {
      // A null sequence throws, while an empty sequence gives an empty list.
      if (items == null)
        throw new ArgumentNullException(nameof(items));

      // Each DTO becomes a new item, and the items are added in enumeration order while
      // SuppressReverse is active.
      using (SuppressReverse)
        foreach (var item in items)
          Add(new LogicConditionItemData(item));
    }

    /// <summary>
    /// 将当前对象的数据保存到数据传输对象。
    /// </summary>
    /// <returns>数据传输对象。</returns>
    [NotNull]
    public List<LogicConditionItemDto> SaveTo()
    {
      // Returns a new list on each call, and an empty list when there are no items.
      return this.Select(item => item.SaveTo()).ToList();
    }
  }
}
