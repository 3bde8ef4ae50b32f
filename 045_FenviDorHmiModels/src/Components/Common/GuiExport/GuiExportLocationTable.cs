/*
 * Supplies the frames that GuiExportLocationManager matches against. Each getter builds a new
 * IdentityLocationFrame from a fixed string, so no instance is shared between calls.
 */
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiExport
{
	public class GuiExportLocationTable
	{
		public static IdentityLocationFrame TriggerAddress
		{
			get
			{
				// The trigger and progress frames carry a GuiExport suffix in their names, unlike
				// the rest. The string is the only value each frame is built from.
				return new IdentityLocationFrame("TriggerAddressGuiExport");
			}
		}
		public static IdentityLocationFrame PositionAddress
		{
			get
			{
				return new IdentityLocationFrame("PositionAddress");
			}
		}

		public static IdentityLocationFrame SubDirAddress
		{
			get
			{
				return new IdentityLocationFrame("SubDirAddress");
			}
		}

		/// <summary>
		/// 进度地址
		/// </summary>
		public static IdentityLocationFrame ProgressAddress
		{
			get
			{
				return new IdentityLocationFrame("ProgressAddressGuiExport");
			}
		}

		/// <summary>
		/// 子目录
		/// </summary>
		public static IdentityLocationFrame SubDir
		{
			get
			{
				return new IdentityLocationFrame("SubDir");
			}
		}
		public static IdentityLocationFrame CustomFileNameAddress
		{
			get
			{
				return new IdentityLocationFrame("CustomFileNameAddress");
			}
		}
		public static IdentityLocationFrame Password
		{
			get
			{
				return new IdentityLocationFrame("Password");
			}
		}
	}
}
