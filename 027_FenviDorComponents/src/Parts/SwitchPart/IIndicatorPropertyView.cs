/*
 * Exposes the indicator view's content column and word condition box, both marked never null.
 */
using System.Windows.Controls;

using Torvoto.Annotations;
using FenviDor.HMI.Controls;

namespace FenviDor.Components.Parts.SwitchPart {
  public interface IIndicatorPropertyView {
    [NotNull]
    DataGridTextColumn ContentColumn { get; }

    [NotNull]
    WordConditionBox WordConditionBox { get; }
  }
}
