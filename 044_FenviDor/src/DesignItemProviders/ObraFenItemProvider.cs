/*
 * Declares how to obtain the design item targeted by a double-click, where null means there is no
 * target.
 */
using ICSharpCode.WpfDesign;

namespace DesignItemProviders
{
    internal interface ObraFenItemProvider
    {
        /// <summary>
        /// ダブルクリック操作を受けた場合に対象となるデザインアイテムを取得する。
        /// </summary>
        /// <returns>ダブルクリック操作を受けた場合に対象となるデザインアイテム。対象がない場合は<code>null</code>を返す。</returns>
        DesignItem CurrentItem();
    }
}
