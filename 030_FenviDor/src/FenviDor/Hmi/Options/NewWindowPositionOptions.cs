/*
 * Keeps the new-window position as an integer under the key NewWindowPosition in the
 * NewWindowPositionOptions property group from PropertyService, reading 0 when nothing is stored.
 */
using FenviDor.Basic;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Options
{
	public class NewWindowPositionOptions : INewWindowPositionOptions
	{
		private readonly ICSharpCode.Core.Properties settingsProperty = ICSharpCode.Core.PropertyService.Get<ICSharpCode.Core.Properties>("NewWindowPositionOptions", new ICSharpCode.Core.Properties());

		public int NewWindowPosition
		{
			get
			{
				return settingsProperty.Get<int>("NewWindowPosition", 0);
			}
			set
			{
				settingsProperty.Set<int>("NewWindowPosition", value);
			}
		}
	}
}
