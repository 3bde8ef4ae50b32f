using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Text
{
    /// <summary>
    /// 文字を変更する操作のファクトリーインターフェイス。
    /// </summary>
    public interface IHandleTextOperationFactory
    {
        /// <summary>
        /// で対象にユーザーが設定している<see cref="IHandleTextOperation"/>を取得する。
        /// </summary>
        /// <param name="designItem">作成するインスンタスの<see cref="DesignItem"/>。</param>
        /// <param name="languageId">指定言語の情報。</param>
        /// <param name="statusId">指定状態の情報。</param>
        /// <returns>作成した<see cref="IHandleTextOperation"/>のインスンタス。</returns>
        [CanBeNull]
        IHandleTextOperation GetOperation([NotNull] DesignItem designItem, int languageId, int statusId);
    }
}
