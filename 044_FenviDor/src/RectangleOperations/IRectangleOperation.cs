using System.Windows;

namespace RectangleOperations
{
    /// <summary>
    /// サイズ変更の接続を決定するインターフェース。
    /// </summary>
    internal interface IRectangleOperation
    {
        /// <summary>
        /// サイズ変更の接続が確定したときに開始します。
        /// </summary>
        /// <param name="rect">サイズ。</param>
        void Start(Rect rect);
        /// <summary>
        /// サイズ変更の接続が確定する前に変更する。
        /// </summary>
        /// <param name="rect">サイズ。</param>
        /// <returns>変更後のサイズ。</returns>
        Rect Transform(Rect rect);
        /// <summary>
        /// サイズ変更の接続が確定した時からにもはやサイズの変化を期待されていない。
        /// </summary>
        void Finish();
    }
}
