/*
 * Pairs a read/write address and its description with a chain of getters that can pull the
 * matching address out of a component. GetAddress passes the object through each getter in list
 * order, feeding every result to the next, and treats the final value as the address.
 */
using System.Collections.Generic;
using System.Linq;
using AddressExtractorProviders;
using FenviDor.Models.HMI;

namespace FenviDor.GraphicsDesigner.Operations.AddressExtractors
{
    /// <summary>
    /// コンポーネントから直接の読み書きアドレスを記録するオブジェクトのアドレス情報を取得するクラスです。
    /// </summary>
    public class ComponentAddressDescriptor
    {
        /// <summary>
        /// 取得するアドレス
        /// </summary>
        public AddressInfo Address { get; set; }

        private IList<SpecialService.IAddressGetter> Getters { get; set; }

        /// <summary>
        /// 取得するアドレスに関する説明
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// メンバーを初期化します。
        /// </summary>
        /// <param name="address">コンポーネントから取得する読み書きアドレス情報</param>
        /// <param name="description">取得する読み書きアドレスに関する説明</param>
        /// <param name="getters">アドレスを取得するデリゲート</param>
        internal ComponentAddressDescriptor(AddressInfo address, string description, IList<SpecialService.IAddressGetter> getters)
        {
            Address = address;
            Description = description;
            Getters = getters;
        }

        public AddressInfo GetAddress(object o)
        {
            // Starting from o, each getter's Accessor receives the previous result and its own
            // Argument, so getters [g1, g2] give g2(g1(o, a1), a2); an empty list yields o itself,
            // and a final value that is not an AddressInfo becomes null through the as cast.
            return Getters.Aggregate(o, (current, getterObject) => getterObject.Accessor.Invoke(current, getterObject.Argument)) as AddressInfo;
        }
    }
}
