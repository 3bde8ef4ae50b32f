/*
 * Access levels as bit values: CurrentReadOrWrite (0x3) equals CurrentRead (0x1) OR CurrentWrite
 * (0x2).
 */
namespace Client.Enumerations
{
	public enum AccessLevelEnum
	{
        CurrentRead = 0x0001,
        CurrentWrite = 0x0002,
        CurrentReadOrWrite = 0x0003
	}
}
