namespace TextBuildRules {
    internal static class TextBuilder {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Text BuildText(
            [Torvoto.Annotations.NotNullAttribute] FenviDor.Hmi.Components.Text.IReadonlyText text,
            [Torvoto.Annotations.NotNullAttribute] BuildContexts.ServiceContainer buildContext) {
            if (text == null) {
                throw new System.ArgumentNullException("text");
            }
            if (buildContext == null) {
                throw new System.ArgumentNullException("buildContext");
            }

            FenviDor.Build.Common.Structs.Text result = new FenviDor.Build.Common.Structs.Text();
            int languageCount = GetLanguageCount(((FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigService)GetLanguageConfig(GetServices(buildContext))).Languages);
            LanguageTextCollection languageTexts = new LanguageTextCollection() {
                Texts = new FontItemList()
            };

            for (int i = 0; i < languageCount; i++) {
                result.Fonts.Add((FontEntry)CreateFontItem(GetFont(text), buildContext));
                result.Styles().Add(ToPositionItem(text));
                ((App.Serialization.SerializableList<FontItem>)languageTexts.Texts).GetItems().Add(
                    ToFontItem((string)GetText(text), (ReCoderService)GetFontSetting(GetServices(buildContext))));
            }

            result.RootReference = ((StringResolver)GetTranslationSource(GetServices(buildContext))).GetTStr(languageTexts);
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FontItem ToFontItem(
            [Torvoto.Annotations.CanBeNullAttribute] this string text,
            [Torvoto.Annotations.NotNullAttribute] ReCoderService reCoderService) {
            if (reCoderService == null) {
                throw new System.ArgumentNullException("reCoderService");
            }

            FontItem result = new FontItem {
                Text = text
            };
            if (IsCodeSupported(reCoderService, text)) {
                Torvoto.BitHelper.SetBitOn(ref result.Flags, 0);
                result.EncodedChar = GetEncodedChar(reCoderService, text);
            }
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PositionItem ToPositionItem(this object position) {
            PositionItem result = new PositionItem();

            switch (GetHorizontalAlignment(position)) {
                case System.Windows.HorizontalAlignment.Left:
                    result.Flags |= 0u;
                    result.HorizontalMargin = ToUInt16Value(GetMargin(position).Left);
                    break;
                case System.Windows.HorizontalAlignment.Center:
                    result.Flags |= 256u;
                    result.HorizontalMargin = 0;
                    break;
                case System.Windows.HorizontalAlignment.Right:
                    result.Flags |= 512u;
                    result.HorizontalMargin = ToUInt16Value(GetMargin(position).Right);
                    break;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(
                        "position.HorizontalAlignment",
                        (int)GetHorizontalAlignment(position),
                        typeof(System.Windows.HorizontalAlignment));
            }

            switch (GetVerticalAlignment(position)) {
                case System.Windows.VerticalAlignment.Top:
                    result.Flags |= 0u;
                    result.VerticalMargin = ToUInt16Value(GetMargin(position).Top);
                    break;
                case System.Windows.VerticalAlignment.Center:
                    result.Flags |= 4096u;
                    result.VerticalMargin = 0;
                    break;
                case System.Windows.VerticalAlignment.Bottom:
                    result.Flags |= 8192u;
                    result.VerticalMargin = ToUInt16Value(GetMargin(position).Bottom);
                    break;
                default:
                    throw new System.ComponentModel.InvalidEnumArgumentException(
                        "position.VerticalAlignment",
                        (int)GetVerticalAlignment(position),
                        typeof(System.Windows.VerticalAlignment));
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object buildContext) {
            return ((BuildContexts.ServiceContainer)buildContext).Services;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLanguageConfig(object services) {
            return ((ServiceHost.AppServices)services).ProfileService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetLanguageCount(object languages) {
            return ((Torvoto.Collection.IKeyBasedReadonlyCollection<int, FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem>)languages).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFont(object text) {
            return ((FenviDor.Hmi.Components.Text.IReadonlyText)text).Font;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateFontItem(object font, object buildContext) {
            return FontStyleMapping.FontStyleMapper.BuildTextStyle(font, buildContext);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetText(object text) {
            return ((FenviDor.Hmi.Components.Text.IReadonlyText)text).Text;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetFontSetting(object services) {
            return ((ServiceHost.AppServices)services).ExportService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTranslationSource(object services) {
            return ((ServiceHost.AppServices)services).ProjectService;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsCodeSupported(object reCoderService, object text) {
            return ((ReCoderService)reCoderService).CanEncode((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static char GetEncodedChar(object reCoderService, object text) {
            return ((ReCoderService)reCoderService).Encode((string)text);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.HorizontalAlignment GetHorizontalAlignment(object position) {
            return ((FenviDor.Hmi.Components.Text.IReadonlyTextPosition)position).HorizontalAlignment;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.Thickness GetMargin(object position) {
            return ((FenviDor.Hmi.Components.Text.IReadonlyTextPosition)position).Margin;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16Value(double value) {
            return System.Convert.ToUInt16(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static System.Windows.VerticalAlignment GetVerticalAlignment(object position) {
            return ((FenviDor.Hmi.Components.Text.IReadonlyTextPosition)position).VerticalAlignment;
        }
    }
}

namespace UserPermissionBuildRules {
    internal static class PermissionConfigBuilder {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static PermissionConfig BuildPermissionConfig(this object userPermissionConfig, object buildContext) {
            if (buildContext == null) {
                throw new System.ArgumentNullException("buildContext");
            }

            PermissionConfig result = new PermissionConfig();
            result.Entries = new PermissionEntry[
                GetPermissionCount(((FenviDor.Hmi.Models.UserPermissionConfigModel)userPermissionConfig).UserPermissionInfos)];

            for (int i = 0; i < GetPermissionCount(((FenviDor.Hmi.Models.UserPermissionConfigModel)userPermissionConfig).UserPermissionInfos); i++) {
                FenviDor.Hmi.Models.UserPermissionModel user =
                    ((FenviDor.Hmi.Models.UserPermissionConfigModel)userPermissionConfig).UserPermissionInfos[i];
                result.Items().Add((PermissionItem)CreatePermissionItem(user, buildContext));
                result.Entries[i] = new PermissionEntry {
                    PasswordHash = HashPassword(GetPassword(user))
                };
            }

            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPermissionCount(object permissions) {
            return ((System.Collections.Generic.List<FenviDor.Hmi.Models.UserPermissionModel>)permissions).Count;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreatePermissionItem(object user, object buildContext) {
            return PermissionItemBuilder.BuildPermissionItem(user, buildContext);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPassword(object user) {
            return ((FenviDor.Hmi.Models.UserPermissionModel)user).Password;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static string HashPassword(object password) {
            return FenviDor.Build.Common.UsefulExtension.Sha256Encrypt((string)password);
        }
    }
}
