/*
 * Pairs a serial number with the password submitted for server-side verification.
 */
namespace FenviDor.Build.Views.CloudDownLoad
{
	public class ServerPasswordVerifyDto
	{
		public string SerialNumber { get; set; }

		public string Password { get; set; }
	}
}
