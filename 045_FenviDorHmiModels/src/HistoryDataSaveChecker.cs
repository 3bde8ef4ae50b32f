/*
 * Checks every enabled address of a history data save model against the rules. It asks
 * HistoryDataSaveAddressProvider for the addresses under the given parent location and runs each
 * address's own Check with its location.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models
{
    /// <summary>
    /// 损耗信息检查器。
    /// </summary>
    public class HistoryDataSaveChecker : IChecker
    {

        private readonly IHistoryDataSaveModel _model;

        /// <summary>
        /// 初始化 <see cref="HistoryDataSaveChecker" /> 类的新实例。
        /// </summary>
        /// <param name="model">损耗信息模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model" />为<see langword="null" />。</exception>
        public HistoryDataSaveChecker([NotNull] IHistoryDataSaveModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            // The model is kept by reference, and the checker holds no other state.
            this._model = model;
        }

        /// <summary>
        /// 检查数据。
        /// </summary>
        /// <param name="ruleContext">规则上下文。</param>
        /// <param name="parentLocation">父级位置。</param>
        /// <exception cref="ArgumentNullException"><paramref name="parentLocation" />为<see langword="null" />。</exception>
        public void Check(
            IRuleContext ruleContext, Location parentLocation)
        {
            #region 检查性
            // Both arguments are required and are checked before any address is visited.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            #endregion

            // A fresh provider is built on each call, so changes to the model between checks are
            // picked up; when Target is UnSave there is nothing to check.
            foreach (var info in new HistoryDataSaveAddressProvider(_model).GetAddresses(parentLocation))
            {
                info.Address.Check(ruleContext, info.Location, false);
            }
        }
    }
}
