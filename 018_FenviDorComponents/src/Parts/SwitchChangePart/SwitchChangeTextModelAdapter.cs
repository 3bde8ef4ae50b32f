/*
 * Presents the texts of one switch state as an ITextModel. The constructor takes the text model
 * from a SwitchChangeInfo and builds Items as a live ContinuousLinq query. The query keeps state
 * infos whose Id equals the given status id, flattens them to their per-language text infos, keeps
 * those with LanguageSN above zero, and wraps each one in a SwitchChangeTextModelItemAdapter. The
 * other properties read and write straight through to the underlying model. The static constructor
 * registers which nested model properties should re-raise each adapter property's change
 * notification.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components.Text;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Text;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using System.Windows;
using FenviDor.Hmi.TextLibrary;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using System.Linq.Expressions;

namespace FenviDor.Components.Parts.SwitchChangePart
{
  public class SwitchChangeTextModelAdapter : ReactiveObject, ITextModel
  {
    /// <summary>
    /// Fixed at construction: it selects which state's texts this adapter covers, and it is also
    /// reported as TextLibraryStatusId.
    /// </summary>
    private readonly int _statusId;

    private IObservableSwitchChangeTextModel _switchChangeTextModel;
    [NotNull]
    public IObservableSwitchChangeTextModel SwitchChangeTextModel
    {
      get => _switchChangeTextModel;
      private set
      {
        // Reference comparison, so assigning the same model again raises no notification.
        if (value == _switchChangeTextModel) return;
        _switchChangeTextModel = value;
        OnPropertyChanged(() => SwitchChangeTextModel);
      }
    }

    /// <summary>
    /// Converts the model's source-using type on every read, so the result always matches the
    /// model's current value.
    /// </summary>
    public TextUsingType UsingType => SwitchChangeTextModel.SwitchChangeTextSourceUsingType.TextSourceUsingTypeConverter();

    public bool IsLanguageIndependent => false;

    public Guid TextLibraryId => SwitchChangeTextModel.TextLibId;
    public int TextLibraryStatusId => _statusId;

    public bool UsePositionSettingsOfItem
    {
      get => SwitchChangeTextModel.IsAllowSettingDifferentPosition;
      set => SwitchChangeTextModel.IsAllowSettingDifferentPosition = value;
    }

    public HorizontalAlignment HorizontalAlignment
    {
      get => SwitchChangeTextModel.TagHorizontalPosition.TagHorizontalAlignmentType.GetHorizontalAlignment();
      set => SwitchChangeTextModel.TagHorizontalPosition.TagHorizontalAlignmentType = value.GetTagHorizontalAlignmentType();
    }

    public VerticalAlignment VerticalAlignment
    {
      get => SwitchChangeTextModel.TagVerticalPosition.TagVerticalAlignmentType.GetVerticalAlignment();
      set => SwitchChangeTextModel.TagVerticalPosition.TagVerticalAlignmentType = value.GetTagVerticalAlignmentType();
    }

    /// <summary>
    /// Derived from both the horizontal and the vertical position objects, which is why the Margin
    /// registration below listens to four properties.
    /// </summary>
    public Thickness Margin
    {
      get => SwitchChangeTextModel.TagHorizontalPosition.GetMargin(SwitchChangeTextModel.TagVerticalPosition);
      set => SwitchChangeTextModel.TagHorizontalPosition.SetMargin(SwitchChangeTextModel.TagVerticalPosition, value);
    }

    IEnumerable<IReadonlyTextModelItem> IReadonlyTextModel.Items => Items;

    /// <summary>
    /// Callers cannot create a standalone item; AddItem is the path that inserts a language into
    /// the model.
    /// </summary>
    public IWritableTextModelItem CreateItem(ILanguageConfigItem languageConfigItem)
    {
      throw new NotSupportedException();
    }

    IReadonlyTextModelItem IReadonlyTextModel.TryGetTextModelItem(int languageId)
    {
      return TryGetTextModelItem(languageId);
    }

    public ITextModelItem TryGetTextModelItem(int languageId)
    {
      // The language id is checked before searching. The method returns null when no item carries
      // that id.
      languageId.CheckLanguageIdArgument("languageId");
      return Items.FirstOrDefault(t => t.LanguageId == languageId);
    }

    /// <summary>
    /// Assigned once, by the constructor. Because it is a live query, it grows and shrinks as the
    /// model's state infos and language entries change.
    /// </summary>
    private ReadOnlyContinuousCollection<ITextModelItem> _items;
    public ReadOnlyContinuousCollection<ITextModelItem> Items
    {
      get => _items;
      private set
      {
        if (value == _items) return;
        _items = value;
        OnPropertyChanged(() => Items);
      }
    }

    public ITextModelItem AddItem(ILanguageConfigItem languageConfig)
    {
      // Looks up the state info with this adapter's status id. If none exists, it throws
      // ArgumentNullException naming the local variable.
      var switchStateInfo = SwitchChangeTextModel.SwitchChangeStateInfos.FirstOrDefault(t => t.Id == _statusId);
      if (switchStateInfo == null)
        throw new ArgumentNullException(nameof(switchStateInfo));

      // The entry is added to the model, not to Items. The live query is what makes the new item
      // appear.
      switchStateInfo.LanguageTextInfos.Add(languageConfig);
      // Single throws unless exactly one item has that language id. So an entry filtered out by
      // the LanguageSN > 0 condition, or a duplicate language for this state, makes the call fail.
      return Items.Single(t => t.LanguageId == languageConfig.Id);
    }

    static SwitchChangeTextModelAdapter()
    {
      // Runs once for the type, and the registrations apply to every instance. Each Call is raised
      // whenever any of the listed nested properties changes.
      var dependsOn = ReactiveObject.Register<SwitchChangeTextModelAdapter>();
      dependsOn.Call(t => t.OnPropertyChanged(nameof(UsingType)))
        .OnChanged(t => t.SwitchChangeTextModel.SwitchChangeTextSourceUsingType);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(TextLibraryId)))
        .OnChanged(t => t.SwitchChangeTextModel.TextLibId);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(UsePositionSettingsOfItem)))
        .OnChanged(t => t.SwitchChangeTextModel.IsAllowSettingDifferentPosition);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(HorizontalAlignment)))
        .OnChanged(t => t.SwitchChangeTextModel.TagHorizontalPosition.TagHorizontalAlignmentType);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(VerticalAlignment)))
        .OnChanged(t => t.SwitchChangeTextModel.TagVerticalPosition.TagVerticalAlignmentType);
      dependsOn.Call(t => t.OnPropertyChanged(nameof(Margin)))
        .OnChanged(t => t.SwitchChangeTextModel.TagHorizontalPosition.TagHorizontalAlignmentType)
        .OnChanged(t => t.SwitchChangeTextModel.TagHorizontalPosition.Margin)
        .OnChanged(t => t.SwitchChangeTextModel.TagVerticalPosition.TagVerticalAlignmentType)
        .OnChanged(t => t.SwitchChangeTextModel.TagVerticalPosition.Margin)
        ;
    }
    public SwitchChangeTextModelAdapter([NotNull] SwitchChangeInfo switchChangeInfo, int statusId)
    {
      if (switchChangeInfo == null) throw new ArgumentNullException(nameof(switchChangeInfo));
      // The status id is validated before anything is assigned, so an invalid id leaves no partly
      // built adapter.
      statusId.CheckStatusIdArgument(nameof(statusId));
      // The model must be set before Items is built, because the query starts from its
      // SwitchChangeStateInfos.
      SwitchChangeTextModel = switchChangeInfo.GetTextModel();
      _statusId = statusId;

      Items = SwitchChangeTextModel.SwitchChangeStateInfos
        .Where(switchChangeStateInfo => switchChangeStateInfo.Id == statusId)
        .SelectMany(switchChangeStateInfo => switchChangeStateInfo.LanguageTextInfos)
        .Where(switchChangeLanguageTextInfo => switchChangeLanguageTextInfo.LanguageSN > 0)
        .Select(switchChangeLanguageTextInfo => new SwitchChangeTextModelItemAdapter(switchChangeLanguageTextInfo) as ITextModelItem);
    }
  }
}
