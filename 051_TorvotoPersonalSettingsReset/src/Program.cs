/*
 * Asks the user to confirm, then deletes a per-user settings folder under the roaming
 * application-data directory and reports the outcome in message boxes. The folder name comes from
 * CompanyName and ProductName in FStudio.exe.config plus the product major version of FStudio.exe.
 * Both files are named without a directory. All dialog text comes from a built-in table, in the
 * language given by the first argument or by the system.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Windows.Forms;

namespace Torvoto.PersonalSettingsReset
{
	class Program
	{
		/// <summary>
		/// Used for every culture value other than exactly "zh".
		/// </summary>
		const string DEFAULT_CULTURE = "en";

		const string CONFIRM_DIALOG_TITLE = "ConfirmDialogTitle";
		const string CONFIRM_DIALOG_CONTENT = "ConfirmDialogContent";
		const string OPERATION_SUCCESS = "OperationSuccess";
		const string OPERATION_FAILED = "OperationFailed";
		const string SETTING_PATH_NOT_EXIST = "SettingPathNotExist";
		const string CANNOT_LOAD_CONFIG = "CannotLoadConfig";

		/// <summary>
		/// Set at the start of Main and read by GetString, so it must be assigned before any dialog
		/// text is looked up.
		/// </summary>
		static string currentCulture;

		/// <summary>
		/// Both languages hold the same six keys, and the path-missing text has a {0} slot for the
		/// path.
		/// </summary>
		static Dictionary<string, Dictionary<string, string>> stringResourceDic =
			new Dictionary<string, Dictionary<string, string>>()
			{
				{"zh", new Dictionary<string, string> { 
					{CONFIRM_DIALOG_TITLE, "重置用户设置"}, 
					{CONFIRM_DIALOG_CONTENT, "是否重置用户设置？"},
					{OPERATION_SUCCESS, "用户设置重置成功！"},
					{OPERATION_FAILED, "用户设置重置失败"},
					{SETTING_PATH_NOT_EXIST, "用户设置文件路径不存在：{0}"},
					{CANNOT_LOAD_CONFIG, "无法加载配置文件 FStudio.exe.config"}
				}},
				{"en", new Dictionary<string, string> { 
					{CONFIRM_DIALOG_TITLE, "Reset Personal Settings" }, 
					{CONFIRM_DIALOG_CONTENT, "Are you sure to reset personal settings?"},
					{OPERATION_SUCCESS, "Reset successfully!"},
					{OPERATION_FAILED, "Reset failed"},
					{SETTING_PATH_NOT_EXIST, "The path of personal settings does not exist: {0}"},
					{CANNOT_LOAD_CONFIG, "Cannot load file configuration file: FStudio.exe.config"}
				}},
			};

		static void Main(string[] args)
		{
			if(args != null && args.Length > 0)
			{
				// Must be exactly "zh" to select Chinese, so an argument like "zh-CN" falls back
				// to English.
				currentCulture = args[0];
			}
			else
			{
				// A Chinese system in any region, such as zh-TW, reports "zh" here.
				currentCulture = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
			}

			// Get MessageBox Result and confirm to reset personal settings.
			if (MessageBox.Show(
				GetString(CONFIRM_DIALOG_CONTENT),
				GetString(CONFIRM_DIALOG_TITLE),
				MessageBoxButtons.OKCancel) == DialogResult.OK)
			{
				// GetApplicationName runs inside this try, so config and version-file errors while
				// building the path reach the catches below.
				try
				{
					// Get LocalSettingPath.
					string localSettingPath = System.IO.Path.Combine(
						Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
						GetApplicationName());

					// Check if localSettingPath is exist.
					if(!string.IsNullOrEmpty(localSettingPath) && Directory.Exists(localSettingPath))
					{
						// Delete LocalSettingPath with all its contents.
						Directory.Delete(localSettingPath, true);

						// Show message: succeed.
						MessageBox.Show(GetString(OPERATION_SUCCESS));
					}
					else
					{
						// Shows the path that was checked, so the user can see which folder was
						// expected.
						MessageBox.Show(
							string.Format(GetString(SETTING_PATH_NOT_EXIST), localSettingPath),
							GetString(OPERATION_FAILED));
					}
				}
				catch (ConfigurationErrorsException)
				{
					// Config load errors get the fixed localized text instead of the exception
					// message.
					MessageBox.Show(
							GetString(CANNOT_LOAD_CONFIG),
							GetString(OPERATION_FAILED));
				}
				catch (FileNotFoundException ex)
				{
					// Raised by GetVersionInfo when FStudio.exe is missing, and its message is
					// shown untranslated.
					MessageBox.Show(
						ex.Message,
						GetString(OPERATION_FAILED));
				}
				catch (Exception ex)
				{
					// A recursive delete that fails partway, for example on a locked file, can
					// leave some contents already removed.
					MessageBox.Show(
						ex.Message, 
						GetString(OPERATION_FAILED));
				}
			}
		}

		private static string GetApplicationName()
		{
			string applicationName = null;

			// Get AppSettings.
			ExeConfigurationFileMap configFileMap = new ExeConfigurationFileMap();
			// The config file is named without a directory.
			configFileMap.ExeConfigFilename = "FStudio.exe.config";
			System.Configuration.Configuration configuration = 
				ConfigurationManager.OpenMappedExeConfiguration(configFileMap, ConfigurationUserLevel.None);

			if (configuration != null)
			{
				// A missing key gives null here, which interpolates as empty text, e.g. "\Studio3"
				// when CompanyName is absent. The separator is the platform's (Mono on Linux takes '/').
				string companyName = configuration.AppSettings.Settings["CompanyName"]?.Value.ToString();
				string productName = configuration.AppSettings.Settings["ProductName"]?.Value.ToString();
				
				// Get ProductMajorVersion.
				string majorVersion = GetApplicationMajorVersion().ToString();

				// Concat to get the full FStudio LocalSettings Path.
				applicationName = $@"{companyName}{Path.DirectorySeparatorChar}{productName}{majorVersion}";
			}

			// For CompanyName "A", ProductName "P" and major version 3, this is "A\P3" on Windows.
			return applicationName;
		}

		private static int GetApplicationMajorVersion()
		{
			int majorVersion = 0;
			FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo("FStudio.exe");
			if(versionInfo != null)
			{
				majorVersion = versionInfo.ProductMajorPart;
			}

			return majorVersion;
		}

		private static string GetString(string key)
		{
			Dictionary<string, string> currentResourceDic =
				"zh".Equals(currentCulture) ? stringResourceDic["zh"] : stringResourceDic[DEFAULT_CULTURE];

			// An unknown key yields empty text, so the dialog would appear blank rather than fail.
			return currentResourceDic.ContainsKey(key) ? currentResourceDic[key] : string.Empty;
		}
	}

}
