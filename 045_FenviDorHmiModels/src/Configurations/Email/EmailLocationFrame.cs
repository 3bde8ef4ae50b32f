/*
 * A tab location frame with the identity "Email" whose description is read from a localized
 * resource. Clone calls the same constructor again instead of copying fields.
 */
using FenviDor.Locating;
using ContinuousLinq;
using FenviDor.Services.Fs;
namespace FenviDor.Hmi.Models.Configurations.Email
{
	public class EmailLocationFrame : TabItemLocationFrame
	{
		public EmailLocationFrame() : base("Email") { }

		#region Implements of LocationFrame
		public override string GetDescription()
		{
			return StringParser.Parse("${res:HmiConfiguration_EmailSettings}");
		}

		public override LocationFrame Clone()
		{
			return new EmailLocationFrame();
		}
		#endregion
	}
}
