/*
 * Reads per-view window settings from XML files in a "viewSettings" data directory and hands them
 * out by view key. The constructor loads a required common ViewSettings.xml and an optional
 * language file, and reloads the language file whenever the language changes. GetWindowSettings
 * merges the two, with language values overriding common ones. In debug mode both files are reread
 * on every lookup. Each value is converted from its attribute string to a type named in the XML or
 * taken from the matching public Window property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Xml.Linq;
using DirectoryName = ICSharpCode.Core.DirectoryName;

using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Hmi.Options;
using FenviDor.Options;
using FenviDor.UI;

namespace FenviDor.GraphicsDesigner.Services
{
    public class DefaultViewSettingsProvider : IViewSettingsProvider
	{
        private readonly IDebugOptions debugOptions;
        private readonly ICultureOptions cultureOptions;
        private readonly IFileSystem fileSystem;
        /// <summary>
        /// Upper bound for any Height setting: the work area height minus 5, taken once at
        /// construction.
        /// </summary>
        private readonly Double maxHeight;
		private Dictionary<String, ViewConfiguration> commonConfigs;
		/// <summary>
		/// Null when the current language has no file of its own; lookups then use the common
		/// entries alone.
		/// </summary>
		private Dictionary<String, ViewConfiguration> cultureConfigs;
		private readonly DirectoryName ViewSettingsDirectory;

        public DefaultViewSettingsProvider([NotNull] IDebugOptions debugOptions,
                                           [NotNull] ICultureOptions cultureOptions,
                                           [NotNull] IFileSystem fileSystem)
        {
            this.debugOptions = debugOptions ?? throw new ArgumentNullException(nameof(debugOptions));
            this.cultureOptions = cultureOptions ?? throw new ArgumentNullException(nameof(cultureOptions));
            this.fileSystem = fileSystem ?? throw new ArgumentNullException(nameof(fileSystem));
            ViewSettingsDirectory = ICSharpCode.Core.PathManager.DataDirectory.CombineDirectory("viewSettings");
            maxHeight = SystemParameters.WorkArea.Height - 5;
            // Runs before the LanguageChanged subscription, so a missing common file makes the
            // constructor throw.
            LoadViewSettingsSetting();
            cultureOptions.LanguageChanged += (a, b) => LoadCultureViewSettings();
		}

        private void LoadViewSettingsSetting()
        {
            // Reset before the existence check, so a failed reload in debug mode leaves an empty
            // map rather than the old one.
            commonConfigs = new Dictionary<String, ViewConfiguration>();
            var commonConfig = ViewSettingsDirectory.CombineFile("ViewSettings.xml");
            if (!fileSystem.FileExists(commonConfig))
            {
                throw new InvalidOperationException("The view settings file missing.");
            }
            commonConfigs = LoadViewSettings((String)commonConfig);
            // Reloading the common settings also reloads the language file, so the two stay in
            // step.
            LoadCultureViewSettings();
        }

        private void LoadCultureViewSettings()
        {
            // For example, a language code "de" gives ViewSettings.de.xml.
            var cultureViewSettingsFile =
                ViewSettingsDirectory.CombineFile("ViewSettings." + cultureOptions.CurrentLanguage.Code + ".xml");
            cultureConfigs = fileSystem.FileExists(cultureViewSettingsFile) ? LoadViewSettings((String)cultureViewSettingsFile) : null;
        }

        public IDictionary<String, Object> GetWindowSettings(String key)
		{
            // Dictionary lookups throw on a null key, so null is answered with null here.
            if (key == null)
            {
                return null;
            }
            // Rereads both files on each call, so edited settings show up without a restart.
            if (debugOptions.ViewSettingsDebugMode)
            {
                LoadViewSettingsSetting();
            }
            ViewConfiguration cultureConfig = null;
            if (cultureConfigs != null)
            {
                cultureConfigs.TryGetValue(key, out cultureConfig);
            }
            commonConfigs.TryGetValue(key, out var commonConfig);
            if (cultureConfig == null)
            {
                // Returns the cached dictionary itself, not a copy.
                return commonConfig?.Settings;
            }
            if (commonConfig == null)
            {
                return cultureConfig.Settings;
            }
            // Copies the common settings so the cached dictionary stays unchanged.
            var result = new Dictionary<String, Object>(commonConfig.Settings);
            // Only names already in the common entry are overridden, and names found only in the
            // language file are dropped. For example, common {Width=800, Height=600} with language
            // {Width=900, Title=x} gives {Width=900, Height=600}.
            foreach (var setting in cultureConfig.Settings.Where(pair => result.ContainsKey(pair.Key)))
            {
                result.Remove(setting.Key);
                result.Add(setting.Key, setting.Value);
            }

            return result;
		}

		private Dictionary<String, ViewConfiguration> LoadViewSettings(String viewSettingsFilePath)
		{
			var configurations = new Dictionary<String, ViewConfiguration>();
			var document = XElement.Load(viewSettingsFilePath);
			foreach (var view in document.Elements("View"))
			{
				var viewConfiguration = new ViewConfiguration(view.Attribute("Key").Value);
				var settingsDictionary = new Dictionary<String, Object>();
				foreach (var windowSetting in view.Elements("WindowSetting"))
				{
					var name = windowSetting.Attribute("Name").Value;
					var value = windowSetting.Attribute("Value").Value;
					var typeAttribute = windowSetting.Attribute("Type");
					Type type = null;
					if (typeAttribute != null)
					{
                        // If the name does not resolve, type stays null and the value is kept as
                        // the raw string.
                        type = Type.GetType(typeAttribute.Value);
					}
					else
					{
						// Without a Type attribute, the type comes from a public instance Window
						// property of the same name, so "Width" becomes Double. Unknown names stay
						// strings.
						var propertyInfo = typeof(Window).GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.SetProperty);
						if (propertyInfo != null)
						{
							type = propertyInfo.PropertyType;
						}
					}

					var windowConfigValue = type == null ? value : Convert(type, value);

					// Clamps tall windows: a work area of 1040 gives maxHeight 1035, so a Height
					// of 1200 becomes 1035.
					if (name.Equals("Height") &&(double)windowConfigValue > maxHeight)
					{
						windowConfigValue = maxHeight;
					}         
					settingsDictionary.Add(name, windowConfigValue);
				}
				viewConfiguration.Settings = settingsDictionary;
				configurations.Add(viewConfiguration.Key, viewConfiguration);
			}
			return configurations;
		}

		private static Object Convert(Type type, Object value)
		{
			if (type.IsEnum)
			{
				// Enum values are parsed by member name.
				return Enum.Parse(type, (String)value);
			}
			// Invariant culture makes "1.5" parse the same under every UI culture.
			return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Holds one View element: its Key and its map from setting name to converted value.
		/// </summary>
		private class ViewConfiguration
		{
			public String Key { get; private set; }
			public Dictionary<String, Object> Settings { get; set; }

			public ViewConfiguration(String key)
			{
				Key = key;
			}
		}
	}
}
