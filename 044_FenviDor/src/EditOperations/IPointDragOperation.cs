using System.Windows;

namespace EditOperations
{
    /// <summary>
    /// 答え位置の接続を調整するインターフェース。
    /// </summary>
    internal interface IPointDragOperation
    {
        /// <summary>
        /// ドラッグ中の位置のインデックスを取得する。
        /// </summary>
        /// <returns>ドラッグ中の位置のインデックス。</returns>
        int DragIndex();
        /// <summary>
        /// 数値に対応する位置を取得する。
        /// </summary>
        /// <param name="points">0以上の数值。</param>
        /// <returns>接続の位置。</returns>
        Point GetPointAt(int points);
        /// <summary>
        /// 接続を開始する。
        /// </summary>
        /// <param name="points">0以上の数值。</param>
        void Start(int points);
        /// <summary>
        /// 答え位置を調整することをベクトル量変化する。
        /// </summary>
        /// <param name="vector">ベクトルで量変化する。</param>
        void Drag(Vector vector);
        /// <summary>
        /// 調整することが確定する。
        /// </summary>
        void Commit();
        /// <summary>
        /// 状態を調整するように、開始したタイミングにロールバックすると表す。
        /// </summary>
        void Abort();
    }
}
