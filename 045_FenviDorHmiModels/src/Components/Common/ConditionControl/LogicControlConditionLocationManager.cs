/*
 * Resolves a location context inside a logic control condition. It takes the next index frame,
 * selects the item at that position in LogicConditionItems, and hands the remaining frames to
 * LogicConditionItemLocationManager. This index matches the one that
 * LogicControlConditionAddressProvider writes when it searches.
 */
namespace FenviDor.Hmi.Models.Components.Common.ConditionControl
{
  using System;
  using System.Linq;
  using Torvoto.Annotations;
  using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
  using FenviDor.Hmi.Locating;
  using FenviDor.Hmi.Models.Locating;
  using FenviDor.Locating;

  /// <summary>
  /// 逻辑控制定位管理器。
  /// </summary>
  public class LogicControlConditionLocationManager : LocationManager
  {
    private readonly ILogicControlConditionData _model;

    /// <summary>
    /// 初始化 <see cref="LogicControlConditionLocationManager"/> 类的新实例。
    /// </summary>
    /// <param name="model">数据模型。</param>
    /// <exception cref="ArgumentNullException"><paramref name="model"/> 为 <c>null</c>。</exception>
    public LogicControlConditionLocationManager([NotNull] ILogicControlConditionData model)
    {
      _model = model ?? throw new ArgumentNullException(nameof(model));
    }

    /// <summary>
    /// 在派生类中重写时，获取指定位置数据的副本。
    /// </summary>
    /// <param name="locatingContext">指定当前要查找的位置的定位上下文。</param>
    /// <param name="getData">获取定位数据的操作。</param>
    /// <returns>一个值，指示在获取定位数据的过程中是否有错误发生。</returns>
    /// <exception cref="ArgumentNullException"><paramref name="locatingContext"/> 为 <c>null</c>。</exception>
    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      // A null context throws before any frame is read.
      if (locatingContext == null)
        throw new ArgumentNullException(nameof(locatingContext));

      // When no frame is left, the method returns true at once and getData is not called.
      if (!locatingContext.HasFrame)
        return true;

      // Dequeue removes the index frame, so only the frames after it reach the item manager, and
      // the next frame is expected to be an IndexLocationFrame.
      var index = locatingContext.Dequeue<IndexLocationFrame>().Index;

      // An index outside the current item count makes the array access throw, and the item
      // manager's TryGetData result is returned as it is.
      return new LogicConditionItemLocationManager(_model.LogicConditionItems.ToArray()[index])
        .TryGetData(locatingContext, getData);
    }
  }
}
