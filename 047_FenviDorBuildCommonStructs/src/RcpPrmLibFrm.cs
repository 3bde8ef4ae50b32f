/*
 * Supplies LibFrm with the recipe type label, a new RcpPrm per id, and the description "配方_" plus
 * the id, e.g. "配方_2".
 */
namespace FenviDor.Build.Common.Structs
{
	class RcpPrmLibFrm : LibFrm<RcpPrm>
    {
		protected override string GetTypeName()
		{
			return "->RcpPrm";
		}

		protected override RcpPrm CreateObject(uint id)
		{
			return new RcpPrm();
		}

		protected override string GetDescription(uint id)
		{
			return "配方_" + id;
		}
	}
}
