/*
 * Presents one per-language text entry of a switch state as an ITextModelItem. Text, font,
 * alignment and margin all read and write straight through to the wrapped
 * SwitchChangeLanguageTextInfo. The static constructor registers which nested properties re-raise
 * each wrapper property's notification. Instances are created by SwitchChangeTextModelAdapter's
 * live Items query, one for each entry with a positive LanguageSN.
 */
using System;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Font;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using System.Linq.Expressions;

namespace FenviDor.Components.Parts.SwitchChangePart
{
  public class SwitchChangeTextModelItemAdapter : ReactiveObject, ITextModelItem
  {
    private SwitchChangeLanguageTextInfo _switchChangeLanguageTextInfo;
    [NotNull]
    public SwitchChangeLanguageTextInfo SwitchChangeLanguageTextInfo
    {
      get => _switchChangeLanguageTextInfo;
      private set
      {
        // Reference comparison, so assigning the same entry again raises no notification.
        if (value == _switchChangeLanguageTextInfo) return;
        _switchChangeLanguageTextInfo = value;
        OnPropertyChanged(() => SwitchChangeLanguageTextInfo);
      }
    }

    /// <summary>
    /// Copied from the entry's LanguageSN once, in the constructor. Later changes to LanguageSN do
    /// not update it.
    /// </summary>
    public int LanguageId { get; private set; }

    public string Text
    {
      get => SwitchChangeLanguageTextInfo.LanguageText;
      set => SwitchChangeLanguageTextInfo.LanguageText = value;
    }

    /// <summary>
    /// Both interface views return the same object as Font, the entry's FontInfo.
    /// </summary>
    IWritableFont IWritableTextModelItem.Font => Font;

    IReadonlyFont IReadonlyTextModelItem.Font => Font;
    public IEditableFontInfo Font => SwitchChangeLanguageTextInfo.FontInfo;

    public HorizontalAlignment HorizontalAlignment
    {
      // Alignments are stored as the model's own enum type and converted to and from the WPF enum
      // on each access.
      get => SwitchChangeLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment();
      set => SwitchChangeLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType = value.GetTagHorizontalAlignmentType();
    }

    public VerticalAlignment VerticalAlignment
    {
      get => SwitchChangeLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment();
      set => SwitchChangeLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType = value.GetTagVerticalAlignmentType();
    }

    public Thickness Margin
    {
      // The margin is split across the horizontal and vertical position objects; GetMargin and
      // SetMargin combine the two.
      get => SwitchChangeLanguageTextInfo.TagHorizontalPosition.GetMargin(SwitchChangeLanguageTextInfo.TagVerticalPosition);
      set => SwitchChangeLanguageTextInfo.TagHorizontalPosition.SetMargin(SwitchChangeLanguageTextInfo.TagVerticalPosition, value);
    }

    static SwitchChangeTextModelItemAdapter()
    {
      var dependsOn = ReactiveObject.Register<SwitchChangeTextModelItemAdapter>();
      // Each registration ties a wrapper property's notification to the nested model property it
      // reads. For example, an edit to LanguageText raises a notification for Text.
      dependsOn.Call(t => t.OnPropertyChanged(nameof(Text)))
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.LanguageText);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(Font)))
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.FontInfo);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(HorizontalAlignment)))
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(VerticalAlignment)))
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType);
      // Margin depends on both axes' alignment types as well as their margins, matching what
      // GetMargin reads.
      dependsOn.Call(t => t.OnPropertyChanged(nameof(Margin)))
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.TagHorizontalPosition.TagHorizontalAlignmentType)
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.TagHorizontalPosition.Margin)
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.TagVerticalPosition.TagVerticalAlignmentType)
        .OnChanged(t => t.SwitchChangeLanguageTextInfo.TagVerticalPosition.Margin);
    }

    public SwitchChangeTextModelItemAdapter(SwitchChangeLanguageTextInfo switchChangeLanguageTextInfo)
    {
      if (switchChangeLanguageTextInfo == null) throw new ArgumentNullException(nameof(switchChangeLanguageTextInfo));
      // Validated before any assignment, so an invalid language number leaves no partly built
      // item.
      switchChangeLanguageTextInfo.LanguageSN.CheckLanguageIdArgument("switchChangeLanguageTextInfo.LanguageSN");
      LanguageId = switchChangeLanguageTextInfo.LanguageSN;
      SwitchChangeLanguageTextInfo = switchChangeLanguageTextInfo;
    }
  }
}
