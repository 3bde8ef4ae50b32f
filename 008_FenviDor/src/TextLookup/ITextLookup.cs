using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.TextLibrary;
using guRMpyx01XSY73LVq5H;
using lyI22noo9JAaBVeBdf;
using TextLookup;
using UhjMqoxMtslHYvcI7D6;

namespace TextLookup
{
    /// <summary>
    /// 文字列ライブラリのインターフェイス。
    /// </summary>
    internal interface ITextLookup : IReadonlyTextLibraryService
    {
        /// <summary>
        /// 文字列を取得します。
        /// </summary>
        /// <param name="txtLibId">文字列ライブラリId。</param>
        /// <returns>文字列。</returns>
        [NotNull]
        ItemDescriptor GetTStr(Guid txtLibId);

        /// <summary>
        /// 文字列を取得します。
        /// </summary>
        /// <param name="txtLibId">文字列ライブラリId。</param>
        /// <param name="languageId">言語Id。</param>
        /// <returns>文字列。</returns>
        [NotNull]
        ItemDescriptor GetTStr(Guid txtLibId, int languageId);

        /// <summary>
        /// 文字列を取得します。
        /// </summary>
        /// <param name="txtLibItm">文字列ライブラリインスタンス。</param>
        /// <returns>文字列。</returns>
        [NotNull]
        ItemDescriptor GetTStr([NotNull] TextLibraryItem txtLibItm);

        /// <summary>
        /// 文字列を取得します。
        /// </summary>
        /// <returns>文字列。</returns>
        [NotNull]
        IEnumerable<TextLibraryItem> GetTxtLibItms();

        /// <summary>
        /// IDを指定して文字列を取得します。
        /// </summary>
        /// <param name="txtLibId">文字列ライブラリID。</param>
        /// <param name="languageId">言語ID。</param>
        /// <param name="symbolTable">シンボルテーブル。</param>
        /// <returns>文字列。</returns>
        [NotNull]
        ItemDescriptor GetLanguageIndependentTStr(Guid txtLibId,
            int languageId,
            BuildContext symbolTable);

        /// <summary>
        /// 現状のデータを固定します。
        /// このメソッドを呼び出した時点以降、文字列ライブラリ情報が更新された場合でも、
        /// 固定した時点の情報を元に文字列ライブラリ情報を返却します。
        /// </summary>
        void Freeze();
    }
}
