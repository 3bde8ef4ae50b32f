using System.Configuration;

namespace Torvoto.Box.Client.Desktop.Properties
{
    /// <summary>
    /// 用户设置：界面语言（IETF 标记，空为系统语言）、禁用 GPU、禁用代理
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("")]
        public string Locale
        {
            get => (string)this[nameof(Locale)];
            set => this[nameof(Locale)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DisableGpu
        {
            get => (bool)this[nameof(DisableGpu)];
            set => this[nameof(DisableGpu)] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool DisableProxy
        {
            get => (bool)this[nameof(DisableProxy)];
            set => this[nameof(DisableProxy)] = value;
        }
    }
}
