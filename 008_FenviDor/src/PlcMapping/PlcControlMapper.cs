/*
 * Builds a PLC control segment by converting each PLC control entry of the configuration, in list
 * order, into a PlcCtrLog through PlcControlBuildMapper and appending it to the segment's
 * reference list.
 */
using System.Runtime.CompilerServices;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Common;

namespace PlcMapping
{
    static class PlcControlMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static PlcCtrSeg BuildPlcCtrSeg(this object config, object buildContext)
        {
            PlcCtrSeg segment = new PlcCtrSeg();
            // An empty control list yields a segment with no references.
            foreach (var control in ((FenviDor.Hmi.Models.Configurations.PLCControl.PLCControlConfigModel)config).PLCControlInfos)
            {
                ((ReferenceList<PlcCtrLog>)segment).References.Add((FenviDor.Build.Common.Structs.PlcCtrLog)ConvertPlcCtrLog(control, buildContext));
            }
            return segment;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConvertPlcCtrLog(object control, object buildContext)
        {
            return PlcControlBuildMapper.ToPlcCtrLog(control, buildContext);
        }
    }
}
