/*
 * Declares the two orders, Asc and Desc, in the multi-copy namespace.
 */
namespace FenviDor.GraphicsDesigner.MultiCopy
{
	public enum OrderType
	{
		Asc,
		Desc,
	}
}
