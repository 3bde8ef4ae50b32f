/*
 * Declares one operation that applies some processing to a whole collection of design items in a
 * single call.
 */
using System.Collections.Generic;
using ICSharpCode.WpfDesign;

namespace DesignItemCollectionHandlers
{
    internal interface ObraFenItemCollectionHandler
    {
        /// <summary>
        /// デザインアイテムのコレクションに処理を適用する。
        /// </summary>
        /// <param name="designItems">変更対象のデザインアイテム。</param>
        void ApplyToItems(ICollection<DesignItem> designItems);
    }
}
