using System.Windows;

namespace PointOperations
{
    /// <summary>
    /// 移動の接続を決定するインターフェース。
    /// </summary>
    internal interface IPointOperation
    {
        /// <summary>
        /// 移動の接続が実行中かどうかを取得する。
        /// </summary>
        /// <returns>実行中の場合は<c>true</c>。</returns>
        bool IsActive();
        /// <summary>
        /// 移動の接続が確定したときに開始します。
        /// </summary>
        /// <param name="point">始点位置。</param>
        void Start(Point point);
        /// <summary>
        /// 移動の接続が確定する前に変更する。
        /// </summary>
        /// <param name="point">始点位置。</param>
        void Move2(Point point);
        /// <summary>
        /// 移動の接続が確定する。
        /// </summary>
        void Commit();
        /// <summary>
        /// 移動の接続は開始時の状態に戻るようにする。
        /// </summary>
        void Abort();
    }
}
