/*
 * Holds language settings read at run time. The constructor takes the default font name once from
 * the font file service. Initialize fills in the language list and default language id from a
 * LanguageConfigModel. Until Initialize runs, Languages is null and DefaultLanguageId is 0, and
 * calling it again replaces both.
 */
namespace HmiLanguageConfiguration
{
  using System;
  using System.Collections.Generic;
  using System.Globalization;
  using System.Runtime.CompilerServices;
  using System.Windows.Media;
  using Torvoto.Annotations;
  using Torvoto.Collection;
  using FenviDor.Hmi;
  using FenviDor.Hmi.Configurations.Language;
  using FenviDor.Hmi.Models;
  using FenviDor.Services;
  using LanguageConfiguration;

  internal class LanguageConfigService :
    ILanguageDefaults,
    IReadonlyLanguageConfigService
  {
    private IKeyBasedReadonlyCollection<int, IReadonlyLanguageConfigItem> languages;
    private int defaultLanguageId;
    private readonly string defaultFontName;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public LanguageConfigService([NotNull] IFontFileService fontFileService)
    {
      if (fontFileService == null)
        throw new ArgumentNullException("fontFileService");
      // The name string is cached here, so a later change to the service's DefaultFontFamily is
      // not reflected by DefaultFontName.
      this.defaultFontName = ((FontFamily) fontFileService.DefaultFontFamily).Source;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Initialize([NotNull] LanguageConfigModel languageConfig)
    {
      if (languageConfig == null)
        throw new ArgumentNullException("languageConfig");
      this.DefaultLanguageId = languageConfig.DefaultLanguageInfoSN;
      // Items are keyed by their Id. The last lambda builds the message for a missing id with the
      // invariant culture, so id 7 gives "Can not find language of id:7" whatever the current
      // culture is.
      this.Languages = (IKeyBasedReadonlyCollection<int, IReadonlyLanguageConfigItem>) new KeyBasedCollection<int, IReadonlyLanguageConfigItem>((IEnumerable<IReadonlyLanguageConfigItem>) languageConfig.LanguageInfos, (Func<IReadonlyLanguageConfigItem, int>) (item => item.Id), new Action<int, string>(IdentifierConstraint.Language.CheckIdArgument), (Func<int, string>) (i => "Can not find language of id:" + i.ToString((IFormatProvider) CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// The setter is private, so only Initialize swaps in a new collection, and a caller keeps
    /// whichever instance it read.
    /// </summary>
    public IKeyBasedReadonlyCollection<int, IReadonlyLanguageConfigItem> Languages
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.languages;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set
      {
        this.languages = value;
      }
    }

    public int DefaultLanguageId
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.defaultLanguageId;
      }
      [MethodImpl(MethodImplOptions.NoInlining)]
      private set
      {
        this.defaultLanguageId = value;
      }
    }

    public string DefaultFontName
    {
      [MethodImpl(MethodImplOptions.NoInlining)]
      get
      {
        return this.defaultFontName;
      }
    }
  }
}
