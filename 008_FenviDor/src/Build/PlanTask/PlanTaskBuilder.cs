/*
 * Produces the PlanSeg data segment by reading the plan task settings from the project settings
 * and passing their PlanTaskInfos, together with the build context, to a segment builder, so any
 * failure surfaces as a located build exception.
 */
using System;
using BuildContexts;
using BuildErrors;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Configurations;
using FenviDor.Hmi.Models.Configurations.PlanTask;

namespace Build.PlanTask
{
    class PlanTaskBuilder
    {
        /// <summary>
        ///     生成数据段 PlanSeg。
        /// </summary>
        /// <param name="buildContext">构建上下文。</param>
        /// <returns>数据段 PlanSeg。</returns>
        [NotNull]
        public PlanSeg Build([NotNull] BuildContext buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }
            try
            {
                // A settings member that is not a PlanTaskConfigModel fails the cast, and that
                // failure is handled by the catch below like any other.
                var entity = (PlanTaskConfigModel)buildContext.Services.GetProjectSettings().J55hdYFm01;
                return iBBiqAygSe2kdZwRiAY.PlanSegBuilder.MAI9y1Ogh3(entity.PlanTaskInfos, buildContext);
            }
            catch (Exception)
            {
                // The caught exception is replaced by one that records only where the build
                // failed: the plan task entry, then the configurations root.
                var ex = new LocatedBuildException();
                ex.F147ycQrkZ(HmiConfigurationLocationTable.PlanTask);
                ex.Hid7ELL9gi(RootLocationTable.Configurations);
                throw ex;
            }
        }
    }
}
