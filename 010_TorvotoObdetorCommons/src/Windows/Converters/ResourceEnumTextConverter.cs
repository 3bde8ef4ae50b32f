/*
 * Shows enum text from the application's ResourceService rather than a ResourceManager passed as
 * the parameter, reusing all of EnumTextConverter's key and flag handling.
 */
using System;
using System.Resources;
using ICSharpCode.Core;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class ResourceEnumTextConverter : EnumTextConverter
	{
		/// <summary>
		/// This hides the inherited Instance, which would return the plain EnumTextConverter
		/// singleton.
		/// </summary>
		public static ResourceEnumTextConverter Instance
		{
			get
			{
				return instance.Value;
			}
		}
		
		#region Static Instance
		static readonly Lazy<ResourceEnumTextConverter> instance = new Lazy<ResourceEnumTextConverter>();
		
		/// <summary>
		/// 根据key从ResourceService里取资源字符串，出错则返回null。
		/// </summary>
		protected override string GetString( string key, object parameter )
		{
			// Returning null on error lets GetValueText's fallback chain try the next key.
			try
			{
				// The parameter is ignored here; only the key, with any suffix, decides the text.
				return ResourceService.GetString( key );
			}
			catch
			{
				return null;
			}
		}
		#endregion

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			// Markup use gets this class's own singleton, not the base converter's.
			return instance.Value;
		}
	}
}
