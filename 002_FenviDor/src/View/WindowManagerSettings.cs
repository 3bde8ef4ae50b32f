/*
 * Builds dictionaries of window settings, mostly WPF Window property names mapped to values, by
 * filling an ExpandoObject and returning it as IDictionary<string, object>. The two parameterless
 * sets are built once in the static constructor and shared. The other builders make a new
 * dictionary on each call, so their sizes, taskbar flag or owner come from the arguments or from
 * the application at that moment.
 */
namespace FenviDor.View {
    using System.Collections.Generic;
    using System.Dynamic;
    using System.Windows;
    using Torvoto.Annotations;

    public static class WindowManagerSettings {
        /// <summary>
        /// Each property returns this same instance to every caller, so a caller that adds or
        /// changes a key changes it for all later callers.
        /// </summary>
        private static readonly IDictionary<string, object> DefaultShowDialogSettingsInternal;
        private static readonly IDictionary<string, object> BuildShowDialogSettingsInternal;

        [NotNull]
        public static IDictionary<string, object> DefaultShowDialogSettings {
            get {
                return DefaultShowDialogSettingsInternal;
            }
        }

        [NotNull]
        public static IDictionary<string, object> BuildModelShowDialogSettings {
            get {
                return BuildShowDialogSettingsInternal;
            }
        }

        /// <summary>
        /// Runs once, before the first use of the class, so both shared dictionaries exist before
        /// either property is read.
        /// </summary>
        static WindowManagerSettings() {
            DefaultShowDialogSettingsInternal = GetDefaultShowDialogSettings();
            BuildShowDialogSettingsInternal = GetBuildShowDialogSettings();
        }

        private static IDictionary<string, object> GetDefaultShowDialogSettings() {
            // ExpandoObject implements IDictionary<string, object>, so each member assigned below
            // becomes one key, and the return converts without a copy.
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            settings.ShowInTaskbar = false;
            settings.ResizeMode = ResizeMode.NoResize;
            settings.SizeToContent = SizeToContent.WidthAndHeight;

            return settings;
        }

        private static IDictionary<string, object> GetBuildShowDialogSettings() {
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            settings.ShowInTaskbar = false;
            settings.ResizeMode = ResizeMode.NoResize;
            settings.SizeToContent = SizeToContent.WidthAndHeight;
            // The only difference from the default set: WPF WindowStyle.None removes the title bar
            // and border.
            settings.WindowStyle = WindowStyle.None;
            return settings;
        }

        /// <summary>
        /// Built on each call because Owner is read from Application.Current.MainWindow at that
        /// moment, not when the class is first used.
        /// </summary>
        public static IDictionary<string, object> GetMainShowDialogSettings() {
            dynamic settings = new ExpandoObject();
            settings.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            settings.ShowInTaskbar = false;
            settings.ResizeMode = ResizeMode.NoResize;
            settings.SizeToContent = SizeToContent.WidthAndHeight;
            settings.Owner = Application.Current.MainWindow;
            return settings;
        }

        [NotNull]
        public static IDictionary<string, object> GetNoResizeDialogSettings(double width, double height, bool showInTaskbar = false, bool disableCloseButton = false) {
            dynamic settings = new ExpandoObject();
            // The key is added only when requested, so it is absent rather than false otherwise.
            if (disableCloseButton) {
                settings.DisableCloseButton = true;
            }
            settings.ShowInTaskbar = showInTaskbar;
            settings.ResizeMode = ResizeMode.NoResize;
            // With Manual sizing the given size is kept; for (400, 300) the dictionary holds Width
            // 400 and Height 300 and no WindowStartupLocation key.
            settings.SizeToContent = SizeToContent.Manual;
            settings.Width = width;
            settings.Height = height;
            return settings;
        }

        [NotNull]
        public static IDictionary<string, object> GetNoResizeFixedWidthDialogSettings(double width) {
            dynamic settings = new ExpandoObject();
            settings.ShowInTaskbar = false;
            settings.ResizeMode = ResizeMode.NoResize;
            // Width stays at the given value and only the height follows the content.
            settings.SizeToContent = SizeToContent.Height;
            settings.Width = width;
            return settings;
        }

        [NotNull]
        public static IDictionary<string, object> GetNoResizeFixedHeightDialogSettings(double height) {
            dynamic settings = new ExpandoObject();
            settings.ShowInTaskbar = false;
            settings.ResizeMode = ResizeMode.NoResize;
            // The reverse of the fixed-width set: height stays fixed and the width follows the
            // content.
            settings.SizeToContent = SizeToContent.Width;
            settings.Height = height;
            return settings;
        }

        [NotNull]
        public static IDictionary<string, object> GetFixedWidthWindowSettings(double width) {
            dynamic settings = new ExpandoObject();
            // Sets no ResizeMode key, so the window keeps whatever resize mode it already has.
            settings.ShowInTaskbar = true;
            settings.SizeToContent = SizeToContent.Height;
            settings.Width = width;
            return settings;
        }

        [NotNull]
        public static IDictionary<string, object> GetResizableWindowSettings(double width, double height) {
            dynamic settings = new ExpandoObject();
            settings.ShowInTaskbar = false;
            settings.SizeToContent = SizeToContent.Manual;
            settings.Width = width;
            settings.Height = height;
            // Unlike the other sets, the user can resize this window and it shows a resize grip.
            settings.ResizeMode = ResizeMode.CanResizeWithGrip;
            return settings;
        }
    }
}
