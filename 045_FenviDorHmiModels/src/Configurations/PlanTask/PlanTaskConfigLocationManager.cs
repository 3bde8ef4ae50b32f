using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.PlanTask;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PlanTask
{
    /// <summary>
    /// 表示关于<see cref="IPlanTaskConfigModel"/>的<see cref="LocationManager"/>。
    /// </summary>
    public class PlanTaskConfigLocationManager : LocationManager
    {
        private readonly IPlanTaskConfigModel _model;

        /// <summary>
        /// 使用指定的<see cref="IPlanTaskConfigModel"/>初始化<see cref="PlanTaskConfigLocationManager"/>类的新实例。
        /// </summary>
        /// <param name="model"><see cref="IPlanTaskConfigModel"/>。</param>
        public PlanTaskConfigLocationManager([NotNull] IPlanTaskConfigModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            // The first frame must be an index. The task is then taken by position from
            // PlanTaskInfos.
            int index = locatingContext.Dequeue<IndexLocationFrame>().Index;
            // An index outside PlanTaskInfos, or a missing PlanTaskInfos, is turned into false.
            var planTask = _model.PlanTaskInfos.ElementAtOrDefault(index);
            if (planTask == null)
                return false;
            return new PlanTaskDetailsLocationManager(planTask).TryGetData(locatingContext, getData);
        }

        /// <summary>
        /// Reports whether the context resolves, using the base validity check.
        /// </summary>
        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
