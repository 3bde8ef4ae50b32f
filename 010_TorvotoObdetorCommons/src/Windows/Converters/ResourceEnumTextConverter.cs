using System;
using System.Resources;
using ICSharpCode.Core;

namespace Torvoto.Obdetor.Commons.Windows.Converters
{
	public class ResourceEnumTextConverter : EnumTextConverter
	{
		/// <summary>
		/// Hides the inherited Instance, which would create a plain EnumTextConverter.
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
		/// 根据key从ResourceService里取资源字符串，出错则返回key。
		/// </summary>
		protected override string GetString( string key, object parameter )
		{
			// Returning key on error ends GetValueText's fallback chain at the first key tried.
			try
			{
				return ResourceService.GetString( key );
			}
			catch
			{
				return key;
			}
		}
		#endregion

		public override object ProvideValue( IServiceProvider serviceProvider )
		{
			return instance.Value;
		}
	}
}
