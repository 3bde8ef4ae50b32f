/*
 * Runs the address rules over the addresses that XYChartNormalAddressProvider reports for a normal
 * XY chart model, so addresses whose controlling flags are off are not checked. Each address is
 * checked at the location the provider paired with it, which places any rule finding under the
 * caller's parentLocation.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal
{
    /// <summary>
    /// 针对 <see cref="XYChartNormalModel"/> 的检查器。
    /// </summary>
    public class XYChartNormalChecker : IChecker
    {
        private readonly IXYChartNormalModel _model;

        /// <summary>
        /// 创建一个针对 <paramref name="model"/> 的检查器的新实例。此构造函数是线程安全的。
        /// </summary>
        /// <param name="model">要创建检查器的对象。</param>
        public XYChartNormalChecker([NotNull]IXYChartNormalModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// 检查对象。此方法是非线程安全的。
        /// </summary>
        /// <param name="ruleContext">规则检查上下文。</param>
        /// <param name="parentLocation">父规则的位置。</param>
        /// <exception cref="ArgumentNullException">参数 <paramref name="ruleContext"/> 为 null 或参数 <paramref name="parentLocation"/> 为 null。</exception>
        public void Check(Hmi.Rule.IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // The overload taking a location yields each address together with its location. A new
            // provider is built on every call, so it reads the model's flags as they are at check
            // time.
            foreach (var address in new XYChartNormalAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(address.Address, ruleContext, address.Location, false);
            }
        }
    }
}
