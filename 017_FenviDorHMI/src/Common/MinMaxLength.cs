/*
 * Four members with no explicit values, so they number 0 to 3 in declaration order.
 */
namespace FenviDor.Hmi.Common
{
	public enum MinMaxLength
	{
		MinInt,
		MaxInt,
		MinDec,
		MaxDec
	}
}
