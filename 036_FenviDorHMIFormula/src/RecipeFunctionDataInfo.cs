/*
 * Declares a public class in the formula namespace that has no members.
 */
namespace FenviDor.HMI.Formula
{
	public class RecipeFunctionDataInfo
	{
	}
}
