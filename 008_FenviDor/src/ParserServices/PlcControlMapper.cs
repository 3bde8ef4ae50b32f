/*
 * Converts a PLC control configuration model into a PlcCtrSeg, building one control log per
 * control entry in list order and adding each to the segment's References.
 */
namespace ParserServices
{
    using PlcControlBuilder;

    using FenviDor.Build.Common.Structs;
    using FenviDor.Hmi.Models.Configurations.PLCControl;

    internal static class PlcControlMapper
    {
        public static PlcCtrSeg ToPlcCtrSeg(this object configModel, object buildContext)
        {
            var segment = new PlcCtrSeg();

            foreach (PLCControlModel control in ((PLCControlConfigModel)configModel).PLCControlInfos)
            {
                segment.References.Add(PlcControlHelpers.BuildControlLog(control, (BuildContexts.IBuildContext)buildContext));
            }

            return segment;
        }
    }
}
