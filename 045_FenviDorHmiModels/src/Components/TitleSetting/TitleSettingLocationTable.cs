/*
 * Supplies the TextLib location frame that the title-setting checker and locator share.
 */
using FenviDor.Locating;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Models.Components.TitleSetting
{
	public class TitleSettingLocationTable
	{
		[NotNull]
		public static IdentityLocationFrame TextLib { get { return new IdentityLocationFrame("TextLib"); } }
	}
}
