/*
 * Produces the PlcCtrSeg data segment by handing one member of the project settings, with the
 * build context, to PlcControlMapper.BuildPlcCtrSeg and casting its result, so any failure
 * surfaces as a located build exception.
 */
using System;
using BuildContexts;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations;
using PlcMapping;

namespace Build.PlcControl
{
    class PlcControlBuilder
    {
        /// <summary>
        ///     生成数据段 PlcCtrSeg。
        /// </summary>
        /// <param name="buildContext">构建上下文。</param>
        /// <returns>数据段 PlcCtrSeg。</returns>
        [NotNull]
        public PlcCtrSeg Build([NotNull] BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }
            try
            {
                var entity = buildContext.Services.GetProjectSettings().WQShjYsCqI;
                return (PlcCtrSeg)PlcControlMapper.BuildPlcCtrSeg(entity, buildContext);
            }
            catch (Exception)
            {
                // Whatever went wrong while reading settings, mapping or casting, the caller
                // receives this exception, which carries the PLC control entry and then the
                // configurations root as its location.
                var ex = new LocatedBuildException();
                ex.F147ycQrkZ(HmiConfigurationLocationTable.PLCControl);
                ex.Hid7ELL9gi(RootLocationTable.Configurations);
                throw ex;
            }
        }
    }
}
