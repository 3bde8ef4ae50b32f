/*
 * Two members, Root and Child, numbered 0 and 1 by declaration order.
 */
namespace FenviDor.Hmi.DeviceTag
{
	public enum NodeType
	{
		Root,
		Child
	}
}
