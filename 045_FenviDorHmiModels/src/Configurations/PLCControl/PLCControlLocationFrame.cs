/*
 * A location frame for the PLC control tab, identified as "PLCControl" and described by a
 * localized resource string; Clone returns a new instance with the same identity.
 */
using FenviDor.Locating;
using FenviDor.Services.Fs;
namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
	/// <summary>
	/// 表示PLCControl配置。
	/// </summary>
	public class PLCControlLocationFrame : TabItemLocationFrame
	{
	    /// <summary>
		/// 构造。
		/// </summary>
		public PLCControlLocationFrame() : base("PLCControl") { }

		public override string GetDescription()
		{
            return StringParser.Parse("${res:FenviDor.HMI.PLCControlConfig_Name}");
		}

		public override LocationFrame Clone()
		{
			return new PLCControlLocationFrame();
		}
	}
}
