/*
 * Ties a text size limiter held in a field to the reference events of a SwitchChangeInfo. The
 * constructor subscribes to Referenced and UnReferenced. When UnReferenced fires, the field is
 * cleared.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Reference;
using FenviDor.Hmi.Font;
using FenviDor.Model;
using Point = System.Windows.Point;
using ContinuousLinq;

namespace FenviDor.Components.Parts.SwitchChangePart
{
  /// <summary>
  /// 开关量状态文本限宽处理器的行为
  /// </summary>
  public class SwitchChangeTextSizeLimitionBehavior
  {
    private readonly SwitchChangeInfo _switchChangeInfo;

    [UsedImplicitly]
    private TextSizeLimiter _textSizeLimiter;

    public SwitchChangeTextSizeLimitionBehavior([NotNull] SwitchChangeInfo switchChangeInfo)
    {
      if (switchChangeInfo == null) throw new ArgumentNullException(nameof(switchChangeInfo));
      _switchChangeInfo = switchChangeInfo;

      // These subscriptions let the info object reach this behavior for as long as the info object
      // lives.
      _switchChangeInfo.Referenced += OnReferenced;
      _switchChangeInfo.UnReferenced += OnUnReferenced;
    }

    private void OnReferenced(object sender, ReferenceEventArgs e)
    {
    }

    private void OnUnReferenced(object sender, EventArgs e)
    {
      // Clearing the field releases the limiter, so it can be collected once nothing else holds
      // it.
      _textSizeLimiter = null;
    }
  }
}
