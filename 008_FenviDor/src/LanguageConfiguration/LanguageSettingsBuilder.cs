/*
 * Builds a LanguageSettings value with two ushort fields taken from a FontSettings: YdSLiG939a
 * holds the number of configured languages and CO4LdqQtKS holds the default language id. Both ints
 * go through Convert.ToUInt16, which throws OverflowException for values outside 0 to 65535 rather
 * than wrapping them.
 */
using System;
using System.Runtime;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
namespace LanguageConfiguration
{
	internal partial class LanguageSettingsBuilder
	{
		
		[NotNull]
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LanguageSettings Build([NotNull] FontSettings languageConfigService)
		{
			// The check comes first because the property reads below would otherwise fail with a
			// NullReferenceException.
			if (languageConfigService == null) { throw new ArgumentNullException("languageConfigService"); }
			
			return
				new LanguageSettings
				{
					YdSLiG939a =
						ToUShort(
							CountLanguages(languageConfigService.Languages)),
					CO4LdqQtKS =
						ToUShort(
							GetDefaultLanguageId(languageConfigService))
				};
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public LanguageSettingsBuilder()
		{
			// InitializeRuntime runs before the new instance is handed to HU85OQ2ASuxRFV2yfNXR.
			InitializeRuntime();
			{
				HU85OQ2ASuxRFV2yfNXR(this);
			}
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		static LanguageSettingsBuilder() { InitializeModule(); }
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int CountLanguages(object a)
		{
			// This reads Count from the key-based language collection; an argument of any other
			// type throws InvalidCastException.
			return
				((Torvoto.Collection.IKeyBasedReadonlyCollection<int, FenviDor.Hmi.Configurations.Language.IReadonlyLanguageConfigItem>)a).Count;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static ushort ToUShort(int a)
		{
			// For example, 3 languages give 3, while a default id of -1 or 70000 throws
			// OverflowException.
			return
				System.Convert.ToUInt16(a);
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static int GetDefaultLanguageId(object a)
		{
			return
				((FontSettings)a).DefaultLanguageId;
		}
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeRuntime() { Diagnostics.StartupHook.EnsureLoaded(); }
		
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		internal static void InitializeModule() { Bootstrapper.StaticInitializer.kLjw4iIsCLsZtxc4lksN0j(); }
	}
}
