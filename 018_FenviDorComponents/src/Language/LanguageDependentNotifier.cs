/*
 * Keeps an effective language id for a language-dependent setting. ContinuousLinq reactions watch
 * two inputs: the setting's IsLanguageIndependent flag and the source's LanguageId. A change to
 * either recomputes LanguageId, which raises PropertyChanged only when the value actually differs.
 * Because the class itself implements INotifyLanguageChanged, one instance can serve as another
 * instance's source.
 */
using System;
using ContinuousLinq;
using ContinuousLinq.Reactive;
using Torvoto.Annotations;
using FenviDor.Components.Text;

namespace FenviDor.Components.Language
{
  public class LanguageDependentNotifier : ReactiveObject, INotifyLanguageChanged
  {

    [NotNull]
    public ILanguageDependentSetting Setting
    {
      get
      {
        return _setting;
      }
      private set
      {
        if (value == _setting) return;
        _setting = value;
        OnPropertyChanged(() => Setting);
      }
    }

    [NotNull]
    public INotifyLanguageChanged NotifyLanguageChanged
    {
      get
      {
        return _notifyLanguageChanged;
      }
      private set
      {
        if (value == _notifyLanguageChanged) return;
        _notifyLanguageChanged = value;
        OnPropertyChanged(() => NotifyLanguageChanged);
      }
    }


    public int LanguageId
    {
      get
      {
        return _languageId;
      }
      private set
      {
        if (value == _languageId) return;
        _languageId = value;
        OnPropertyChanged(() => LanguageId);
      }
    }

    /// <summary>
    /// _initing is true only inside the constructor, so reactions fired by the first assignments
    /// are skipped and the constructor's own RefreshLanguageId runs once.
    /// </summary>
    private readonly bool _initing;
    private ILanguageDependentSetting _setting;
    private INotifyLanguageChanged _notifyLanguageChanged;
    private int _languageId;

    #region Custom Action

    /// <summary>
    /// Registers the reactions once for the type. A change to Setting.IsLanguageIndependent calls
    /// OnSettingChanged, and a change to NotifyLanguageChanged.LanguageId calls
    /// OnNotifyLanguageChanged.
    /// </summary>
    static LanguageDependentNotifier()
    {
      DependsOn<LanguageDependentNotifier> dependencyReaction = Register<LanguageDependentNotifier>();

      dependencyReaction.Call(delegate(LanguageDependentNotifier t)
      {
        t.OnSettingChanged();
      }).OnChanged(t => t.Setting.IsLanguageIndependent);

      dependencyReaction.Call(delegate(LanguageDependentNotifier t)
      {
        t.OnNotifyLanguageChanged();
      }).OnChanged(t => t.NotifyLanguageChanged.LanguageId);
    }
    #endregion

    #region Construct Function

    /// <summary>
    /// Both arguments are checked before any state is set, so a null argument throws and leaves the
    /// object unassigned.
    /// </summary>
    public LanguageDependentNotifier([NotNull] ILanguageDependentSetting languageDependentSetting, [NotNull] INotifyLanguageChanged notifyLanguageChanged)
    {
      if (languageDependentSetting == null) throw new ArgumentNullException("languageDependentSetting");
      if (notifyLanguageChanged == null) throw new ArgumentNullException("notifyLanguageChanged");

      _initing = true;

      Setting = languageDependentSetting;
      NotifyLanguageChanged = notifyLanguageChanged;

      RefreshLanguageId();

      _initing = false;
    }

    private void OnSettingChanged()
    {
      if (_initing) return;
      RefreshLanguageId();
    }

    private void OnNotifyLanguageChanged()
    {
      if (_initing) return;
      RefreshLanguageId();
    }

    private void RefreshLanguageId()
    {
      // An independent setting yields the fixed id 1; otherwise the id follows the source, so a
      // source id of 3 gives 3.
      LanguageId = Setting.IsLanguageIndependent ? 1 : NotifyLanguageChanged.LanguageId;
    }
    #endregion
  }
}
