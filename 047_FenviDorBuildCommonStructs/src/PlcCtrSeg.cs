/*
 * Lists PlcCtrLog references, labelling item i as "_plcs[i]" with type "->PlcCtrLog" and creating
 * a new PlcCtrLog for each.
 */
namespace FenviDor.Build.Common.Structs
{
	partial class PlcCtrSeg : ReferenceList<PlcCtrLog>
    {
		protected override string GetFieldName(int index)
		{
			return string.Format("_plcs[{0}]", index);
		}

		protected override string GetTypeName()
		{
			return "->PlcCtrLog";
		}

		protected override PlcCtrLog CreateObject()
		{
			return new PlcCtrLog();
		}
	}
}
