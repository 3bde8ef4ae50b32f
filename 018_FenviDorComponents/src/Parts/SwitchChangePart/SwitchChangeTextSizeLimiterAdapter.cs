/*
 * Adapts a SwitchChangeInfo to the animation-based text size limiter. The base class is given the
 * graphics animation of the bit info when the switch type is Bit, and of the word info for any
 * other type. ToTruncate is the negation of GetIsAllowTruncate. Its change notification is
 * re-raised when the IsLableOverRun flag changes on either the bit info or the word info.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Reference;
using Point = System.Windows.Point;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using System.Linq.Expressions;

namespace FenviDor.Components.Parts.SwitchChangePart
{
  public class SwitchChangeTextSizeLimiterAdapter : AnimationTextSizeLimiterAdapter
  {
    public override bool ToTruncate => !SwitchChangeInfo.GetIsAllowTruncate();

    private SwitchChangeInfo _switchChangeInfo;
    [NotNull]
    public SwitchChangeInfo SwitchChangeInfo
    {
      get => _switchChangeInfo;
      private set
      {
        if (_switchChangeInfo == value) return;
        _switchChangeInfo = value;
        OnPropertyChanged(() => SwitchChangeInfo);
      }
    }

    static SwitchChangeTextSizeLimiterAdapter()
    {
      // The registration covers both flags, so ToTruncate re-notifies whichever info is active.
      ReactiveObject.Register<SwitchChangeTextSizeLimiterAdapter>()
        .Call(t => t.OnPropertyChanged(nameof(ToTruncate)))
        .OnChanged(t => t.SwitchChangeInfo.SwitchChangeBitInfo.IsLableOverRun)
        .OnChanged(t => t.SwitchChangeInfo.SwitchChangeWordInfo.IsLableOverRun);
    }

    /// <summary>
    /// The choice between bit and word is made only here. Changing SwitchChangeType afterwards does
    /// not change which animation the base class received.
    /// </summary>
    public SwitchChangeTextSizeLimiterAdapter(SwitchChangeInfo switchChangeInfo)
      : base(switchChangeInfo.SwitchChangeNormalInfo.SwitchChangeType == SwitchChangeType.Bit
        ? switchChangeInfo.SwitchChangeBitInfo.GraphicsAnimation
        : switchChangeInfo.SwitchChangeWordInfo.GraphicsAnimation)
    {
      if (switchChangeInfo == null) throw new ArgumentNullException(nameof(switchChangeInfo));
      SwitchChangeInfo = switchChangeInfo;
    }
  }
}
