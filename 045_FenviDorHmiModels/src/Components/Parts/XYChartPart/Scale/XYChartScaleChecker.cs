/*
 * Runs the address rules over the addresses that XYChartScaleAddressProvider reports for a chart
 * scale model. Each result carries the location, under parentLocation, at which its rule findings
 * are recorded.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.XYChartPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Scale
{
    /// <summary>
    /// 针对 <see cref="XYChartScaleModel"/> 的检查器。
    /// </summary>
    public class XYChartScaleChecker : IChecker
    {
        private readonly IXYChartScaleModel _model;

        /// <summary>
        /// 创建一个针对 <paramref name="model"/> 的检查器的新实例。此构造函数是线程安全的。
        /// </summary>
        /// <param name="model">要创建检查器的对象。</param>
        public XYChartScaleChecker([NotNull]IXYChartScaleModel model)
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
            // Both arguments are tested before the provider is built, so a null argument throws
            // before any address is checked.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
            // A fresh provider is built for each call, so which axis addresses get checked follows
            // the model's state at that moment, and each address is checked at its own location.
            foreach (var address in new XYChartScaleAddressProvider(_model).GetAddresses(parentLocation))
            {
                AddressUtils.Check(address.Address, ruleContext, address.Location, false);
            }
        }
    }
}
