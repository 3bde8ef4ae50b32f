/*
 * Gathers the texts that user action records show for one language, pairs each with the given
 * font, and passes the non-empty ones to a service in a single LoadTags call. The constructor
 * stores the build context. AddUserActionTexts reads the extended property configuration from the
 * context's service container and returns early when user info recording is off. Otherwise it
 * visits five event kinds: level success, level failure, login success, login failure and logout.
 * For each enabled kind, the IsUseTextLib switch decides whether the text comes from the text
 * library by the kind's id or from the model's per-language dictionary. Each static helper
 * performs one cast and one member read, so an object of the wrong type throws
 * InvalidCastException.
 */
namespace UserActionTexts
{
internal class UserActionTextBuilder
{
/// <summary>
/// Held as object and read only through GetServices, which casts it back to IBuildContext; the
/// constructor stores whatever is passed without checking it.
/// </summary>
private object buildContext;
/// <summary>
/// 构造函数
/// </summary>
/// <param name="buildContext">构造上下文</param>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public UserActionTextBuilder([Torvoto.Annotations.NotNullAttribute]BuildContexts.IBuildContext buildContext)
{
this.buildContext = buildContext;
}

/// <summary>
/// 添加用户操作记录使用的文本
/// </summary>
/// <param name="languageId">语言编号</param>
/// <param name="font">文本使用的字体</param>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
public void AddUserActionTexts(int languageId, FenviDor.Hmi.Font.IReadonlyFont font)
{
// Three chained reads, each through a helper that casts its object argument: the context's
// Services, that container's configuration store, and the store's ExtendedPropertyConfig.
FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel extendedProperty = (FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)GetExtendedModel(GetConfigHolder(GetServices(buildContext)));
// Master switch: when it is off, no per-event flag is read and nothing is loaded, even if single
// events are marked for recording.
if (!IsRecordUserInfo(extendedProperty))
{
return;
}
// Each event kind adds at most one entry, so the list ends with zero to five entries.
System.Collections.Generic.List<FontItems.FontText> fontTexts = new System.Collections.Generic.List<FontItems.FontText>();
object value;
string text;

// The five blocks below share one pattern and reuse value and text; the block order only decides
// the order of entries in the list.
if (IsRecordUserLevelSuccess(extendedProperty))
{
if (IsUseTextLib(extendedProperty))
{
// The state index is fixed at 0 and the language comes from the caller; when the library is in
// use, the per-language dictionary is not consulted at all.
value = ResolveText(GetTextLibraryService(GetServices(buildContext)), GetUserLevelSuccessTextId(extendedProperty), 0, languageId);
}
else if (extendedProperty.UserLevelSuccessText.ContainsKey(languageId))
{
value = extendedProperty.UserLevelSuccessText[languageId];
}
else
{
value = null;
}
// The cast throws if the library or the dictionary returns a non-string object; null passes
// through unchanged.
text = (string)value;
// Null and empty strings are skipped, so an event with no text for this language adds no entry.
if (!IsNullOrEmptyText(text))
{
fontTexts.Add(new FontItems.FontText(font, text));
}
}

if (IsRecordUserLevelFailed(extendedProperty))
{
if (IsUseTextLib(extendedProperty))
{
value = ResolveText(GetTextLibraryService(GetServices(buildContext)), GetUserLevelFailedTextId(extendedProperty), 0, languageId);
}
else if (extendedProperty.UserLevelFailedText.ContainsKey(languageId))
{
value = extendedProperty.UserLevelFailedText[languageId];
}
else
{
value = null;
}
text = (string)value;
if (!IsNullOrEmptyText(text))
{
fontTexts.Add(new FontItems.FontText(font, text));
}
}

if (IsRecordUserLoginSuccess(extendedProperty))
{
if (IsUseTextLib(extendedProperty))
{
value = ResolveText(GetTextLibraryService(GetServices(buildContext)), GetUserLoginSuccessTextId(extendedProperty), 0, languageId);
}
else if (extendedProperty.UserLoginSuccessText.ContainsKey(languageId))
{
value = extendedProperty.UserLoginSuccessText[languageId];
}
else
{
value = null;
}
text = (string)value;
if (!IsNullOrEmptyText(text))
{
fontTexts.Add(new FontItems.FontText(font, text));
}
}

if (IsRecordUserLoginFailed(extendedProperty))
{
if (IsUseTextLib(extendedProperty))
{
value = ResolveText(GetTextLibraryService(GetServices(buildContext)), GetUserLoginFailedTextId(extendedProperty), 0, languageId);
}
else if (extendedProperty.UserLoginFailedText.ContainsKey(languageId))
{
value = extendedProperty.UserLoginFailedText[languageId];
}
else
{
value = null;
}
text = (string)value;
if (!IsNullOrEmptyText(text))
{
fontTexts.Add(new FontItems.FontText(font, text));
}
}

if (IsRecordLogout(extendedProperty))
{
if (IsUseTextLib(extendedProperty))
{
value = ResolveText(GetTextLibraryService(GetServices(buildContext)), GetUserLogoutTextId(extendedProperty), 0, languageId);
}
else if (extendedProperty.UserLogoutText.ContainsKey(languageId))
{
value = extendedProperty.UserLogoutText[languageId];
}
else
{
value = null;
}
text = (string)value;
if (!IsNullOrEmptyText(text))
{
fontTexts.Add(new FontItems.FontText(font, text));
}
}

// An empty list skips the service call entirely. Otherwise the next statement fetches the
// container's DataLibraryService, casts it to IHmiResourceService and passes the list to LoadTags.
if (GetEntryCount(fontTexts) <= 0)
{
return;
}
((HmiResources.IHmiResourceService)GetServiceCollection(GetServices(buildContext))).LoadTags(fontTexts);
}

/// <summary>
/// Casts the context back to IBuildContext; AddUserActionTexts calls this again for each service
/// lookup instead of keeping the result.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetServices(object context)
{
return ((BuildContexts.IBuildContext)context).Services;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetConfigHolder(object services)
{
return ((BuildServices.HmiServiceContainer)services).ConfigurationStore();
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetExtendedModel(object configRules)
{
return ((ConfigRules.IConfigRules)configRules).ExtendedPropertyConfig;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsRecordUserInfo(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).IsRecordUserInfo;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsRecordUserLevelSuccess(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).IsRecordUserLevelSuccess;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsUseTextLib(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).IsUseTextLib;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetTextLibraryService(object services)
{
return ((BuildServices.HmiServiceContainer)services).TextLibraryService();
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Guid GetUserLevelSuccessTextId(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).UserLevelSuccessTextId;
}

/// <summary>
/// Delegates to TryGetText on the read-only text library service; the caller checks whatever comes
/// back, including null, with IsNullOrEmptyText.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object ResolveText(object textLibraryService, System.Guid textId, int stateIndex, int languageId)
{
return FenviDor.Hmi.TextLibrary.TextLibraryExtensions.TryGetText((FenviDor.Hmi.TextLibrary.IReadonlyTextLibraryService)textLibraryService, textId, stateIndex, languageId);
}

/// <summary>
/// Because the argument is cast first, a non-string value throws instead of counting as empty.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsNullOrEmptyText(object text)
{
return string.IsNullOrEmpty((string)text);
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsRecordUserLevelFailed(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).IsRecordUserLevelFailed;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Guid GetUserLevelFailedTextId(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).UserLevelFailedTextId;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsRecordUserLoginSuccess(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).IsRecordUserLoginSuccess;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Guid GetUserLoginSuccessTextId(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).UserLoginSuccessTextId;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsRecordUserLoginFailed(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).IsRecordUserLoginFailed;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Guid GetUserLoginFailedTextId(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).UserLoginFailedTextId;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static bool IsRecordLogout(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).IsRecordLogout;
}

[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static System.Guid GetUserLogoutTextId(object model)
{
return ((FenviDor.Hmi.Models.Configurations.ExtendedProperty.ExtendedPropertyModel)model).UserLogoutTextId;
}

/// <summary>
/// Accepts only a List&lt;FontText&gt;; any other collection type throws on the cast.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static int GetEntryCount(object list)
{
return ((System.Collections.Generic.List<FontItems.FontText>)list).Count;
}

/// <summary>
/// Returns the container's DataLibraryService; the caller relies on that object also implementing
/// IHmiResourceService.
/// </summary>
[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
internal static object GetServiceCollection(object services)
{
return ((BuildServices.HmiServiceContainer)services).DataLibraryService();
}
}
}
