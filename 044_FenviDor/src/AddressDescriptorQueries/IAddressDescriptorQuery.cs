/*
 * Declares a query that turns an untyped context object into two lists of descriptors, one for
 * current component addresses and one for new ones.
 */
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Operations.AddressExtractors;

namespace AddressDescriptorQueries
{
    /// <summary>
    /// The context is typed as object, so each implementation decides what it accepts.
    /// </summary>
    internal interface IAddressDescriptorQuery
    {
        /// <summary>
        /// コンポーネントアドレスのディスクリプターを取得する。
        /// </summary>
        /// <param name="context">検査のためのコンテキスト。</param>
        /// <returns>コンポーネントアドレスのディスクリプターのリスト。</returns>
        IList<ComponentAddressDescriptor> GetComponentAddresses(object context);
        /// <summary>
        /// コンポーネント新アドレスのディスクリプターを取得する。
        /// </summary>
        /// <param name="context">検査のためのコンテキスト。</param>
        /// <returns>コンポーネント新アドレスのディスクリプターのリスト。</returns>
        IList<ComponentNewAddressDescriptor> GetNewComponentAddresses(object context);
    }
}
