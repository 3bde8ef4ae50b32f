using Torvoto.Annotations;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations
{
    /// <summary>
    /// 特性を設定する操作インターフェース。
    /// </summary>
    public interface IHandleSetProperties
    {
        /// <summary>
        /// プロパティを設定する。
        /// </summary>
        /// <param name="designItem">対象のデザインアイテム。</param>
        void SetProperties([NotNull] DesignItem designItem);
    }
}
