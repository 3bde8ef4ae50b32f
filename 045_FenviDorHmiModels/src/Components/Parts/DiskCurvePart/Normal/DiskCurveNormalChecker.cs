/*
 * Checks the normal-structure disk curve by running AddressUtils.Check on every address its
 * address provider reports under the given parent location. Both arguments are null-checked before
 * any work is done.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.DiskCurvePart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal
{
    /// <summary>
    /// 普通结构-磁盘曲线 检查规则实现类。
    /// </summary>
    public class DiskCurveNormalChecker
    {
        private readonly IDiskCurveNormalModel _model;

        /// <summary>
        /// 初始化 DiskCurveNormalChecker 类。
        /// </summary>
        /// <param name="model">
        /// 普通结构-磁盘曲线 配置数据模型。
        /// </param>
        public DiskCurveNormalChecker([NotNull] IDiskCurveNormalModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");
            this._model = model;
        }

        /// <summary>
        /// 执行检查。
        /// </summary>
        /// <param name="ruleContext">
        /// 规则上下文。
        /// </param>
        /// <param name="parentLocation">
        /// 父位置标记。
        /// </param>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
                throw new ArgumentNullException("ruleContext");
            if (parentLocation == null)
                throw new ArgumentNullException("parentLocation");
            // Each result pairs an address with its location, so a rule failure is reported at the
            // path of the address that caused it.
            foreach (var resultInfo in new DiskCurveNormalAddressProvider(this._model).GetAddresses(parentLocation))
                AddressUtils.Check(resultInfo.Address, ruleContext, resultInfo.Location);
        }
    }
}
