/*
 * Runs rule checks over each plan task in a plan task configuration. Check validates its arguments
 * and then gives every task its own PlanTaskDetailsChecker. Each checker gets a location made of
 * the parent and the task's index frame, so a reported problem carries the path that
 * PlanTaskConfigLocationManager resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    /// <summary>
    /// 表示关于<see cref="IPlanTaskConfigModel"/>的规则检查器。
    /// </summary>
    public class PlanTaskConfigChecker : IChecker
    {
        /// <summary>
        /// Configuration to check; set once and never null.
        /// </summary>
        private readonly IPlanTaskConfigModel _model;

        /// <summary>
        /// 使用指定的<see cref="IPlanTaskConfigModel"/>初始化<see cref="PlanTaskConfigChecker"/>类的新实例。
        /// </summary>
        /// <param name="model"><see cref="IPlanTaskConfigModel"/>。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/>为<c>null</c>。</exception>
        public PlanTaskConfigChecker([NotNull] IPlanTaskConfigModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            _model = model;
        }


        /// <summary>
        /// <inheritdoc />
        /// </summary>
        /// <exception cref="ArgumentNullException"><paramref name="ruleContext" />为<c>null</c>。</exception>
        /// <exception cref="ArgumentNullException"><paramref name="parentLocation" />为<c>null</c>。</exception>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are required, and these checks run before any task is visited.
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");

            // Tasks are copied to a list so they can be addressed by position; for example, the
            // second task is checked under index frame 1.
            List<IPlanTaskModel> planTaskModelList = _model.PlanTaskInfos.ToList();
            for (int index = 0; index < planTaskModelList.Count; ++index)
            {
                IPlanTaskModel planTaskModel = planTaskModelList[index];
                new PlanTaskDetailsChecker(planTaskModel).Check(ruleContext, parentLocation.AppendNew(PlanTaskConfigLocationTable.GetIndexLocationFrame(index)));
            }
        }
    }
}
