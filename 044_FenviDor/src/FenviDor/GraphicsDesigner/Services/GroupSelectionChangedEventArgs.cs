/*
 * Carries the previously selected and the newly selected designer items to handlers of a
 * selection-change event. Both values are set once by the constructor and are read-only to other
 * code.
 */
namespace FenviDor.GraphicsDesigner.Services
{
  using ICSharpCode.WpfDesign;
  using System;

  /// <summary>
  /// 选择变化事件
  /// </summary>
  public class GroupSelectionChangedEventArgs : EventArgs
  {
    #region Properties
    #region OldDesignItem
    /// <summary>
    /// 上一个选取项目
    /// </summary>
    /// <value>DesignItem.</value>
    public DesignItem OldDesignItem { get; private set; }
    #endregion

    #region NewDesignItem
    /// <summary>
    /// 当前选取项目
    /// </summary>
    /// <value>DesignItem.</value>
    public DesignItem NewDesignItem { get; private set; }
    #endregion
    #endregion

    /// <summary>
    /// The old item comes first and the new item second. Neither is checked, so either may be null.
    /// </summary>
    public GroupSelectionChangedEventArgs(DesignItem oldDesignItem, DesignItem newDesignItem)
    {
      this.NewDesignItem = newDesignItem;
      this.OldDesignItem = oldDesignItem;
    }
  }
}
