/*
 * List of PlanLog references whose items are named by index as _plans[0], _plans[1] and so on.
 */
namespace FenviDor.Build.Common.Structs
{
    partial class PlanSeg : ReferenceList<PlanLog>
    {
        protected override string GetFieldName(int index)
        {
            return string.Format("_plans[{0}]", index);
        }

        protected override string GetTypeName()
        {
            return "->PlanLog";
        }

        protected override PlanLog CreateObject()
        {
            return new PlanLog();
        }
    }
}
