/*
 * Specialises the generic offset table for EvtLog: it supplies the type label "->EvtLog" and a
 * factory that returns a new EvtLog on each CreateObject call.
 */
using FenviDor.Build.Common;

namespace FenviDor.Build.Common.Structs
{
	class EvtLogOffsTab:ObjectOffsetTab<EvtLog>
	{
        protected override string GetTypeName()
        {
            return "->EvtLog";
        }

        protected override EvtLog CreateObject()
        {
            return new EvtLog();
        }
    }
}
