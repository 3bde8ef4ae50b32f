/*
 * Pairs a box serial number with the state reported by a server password check.
 */
namespace FenviDor.Build.Views.CloudDownLoad
{
	public class ServerPasswordCheckResultDto
	{
		public string SerialNumber { get; set; }

		public ServerPasswordCheckState State { get; set; }
	}
}
