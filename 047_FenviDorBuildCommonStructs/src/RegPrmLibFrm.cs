/*
 * Supplies LibFrm with the register type label, a new RegPrm per id, and the description "寄存器_"
 * plus the id, e.g. "寄存器_5".
 */
namespace FenviDor.Build.Common.Structs
{
	internal class RegPrmLibFrm : LibFrm<RegPrm>
	{
		protected override string GetTypeName()
		{
			return "->RegPrm";
		}

		protected override RegPrm CreateObject(uint id)
		{
			return new RegPrm();
		}

		protected override string GetDescription(uint id)
		{
			return "寄存器_" + id;
		}
	}
}
