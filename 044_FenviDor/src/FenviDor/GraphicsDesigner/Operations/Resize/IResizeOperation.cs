using System;
using System.Windows;
using FenviDor.GraphicsDesigner.Services;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
    /// <summary>
    /// サイズを変更するための操作インターフェイス。
    /// </summary>
    public interface IResizeOperation : IDisposable
    {
        /// <summary>
        /// サイズ変更の動作を開始します。
        /// </summary>
        /// <param name="alignment">配置の向き。</param>
        /// <remarks>実際に動作を保持しているのは<see cref="ObraFenPanel"/>である。コンポーネントの一時的な視点（ShadowPlacement）も、初期化する必要があるため、このメソッドは、<see cref="ObraFenPanel"/>と同期しています。</remarks>
        void Start(PlacementAlignment alignment);

        /// <summary>
        /// デルタ値を利用してサイズを変更する。
        /// </summary>
        /// <param name="delta">量の変化。</param>
        void Resize(Vector delta);

        /// <summary>
        /// サイズ変更の操作を完了する。
        /// </summary>
        void Commit();

        /// <summary>
        /// サイズ変更の操作を開始する前に、状態にロールバックすると表す。
        /// </summary>
        void Abort();
    }
}
