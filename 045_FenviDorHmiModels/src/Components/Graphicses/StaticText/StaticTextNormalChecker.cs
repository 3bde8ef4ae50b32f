/*
 * Checks every variable address that a static text normal model refers to. A
 * StaticTextNormalAddressProvider built over the model yields the addresses found under the parent
 * location, and each one is passed with its own location to AddressUtils.Check. Errors go into the
 * caller's rule context.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    /// <summary>
    /// <see cref="IStaticTextNormalModel"/>的规则检查器。
    /// </summary>
    public class StaticTextNormalChecker : IChecker
    {
        private readonly IStaticTextNormalModel _model;

        /// <summary>
        /// 初始化<see cref="StaticTextNormalChecker"/>类的新实例。
        /// </summary>
        /// <param name="model">要检查的静态文本模型。</param>
        /// <exception cref="ArgumentNullException"><paramref name="model"/> 是 null。</exception>
        public StaticTextNormalChecker([NotNull] IStaticTextNormalModel model)
        {
            // Check hands this field straight to the address provider, so it depends on this
            // constructor to keep it non-null.
            _model = model ?? throw new ArgumentNullException("model");
        }

        /// <summary>
        /// 检查模型。
        /// </summary>
        /// <param name="ruleContext">规则上下文。</param>
        /// <param name="parentLocation">模型的父位置。</param>
        /// <exception cref="ArgumentNullException"><paramref name="ruleContext"/> 是 null。</exception>
        /// <exception cref="ArgumentNullException"><paramref name="parentLocation"/> 是 null。</exception>
        public void Check([NotNull] IRuleContext ruleContext, [NotNull] Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            // A new provider is built on every call, so the addresses reflect the model as it is
            // when the check runs. If it yields no addresses, no results are added.
            var addressSearcher = new StaticTextNormalAddressProvider(_model);
            // Each address is checked with the location from its own search result rather than
            // with parentLocation. This makes an error point at the specific address entry, and
            // every address gets the same fixed false flag.
            foreach (var addressSearchResult in addressSearcher.GetAddresses(parentLocation))
            {
                // 检查变量地址。
                AddressUtils.Check(addressSearchResult.Address, ruleContext, addressSearchResult.Location, false);
            }
        }
    }
}
