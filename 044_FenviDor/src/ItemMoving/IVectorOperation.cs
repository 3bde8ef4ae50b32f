using System;
using System.Windows;

namespace ItemMoving
{
    /// <summary>
    /// マルチコピー移動接続を決定するインターフェース。
    /// </summary>
    internal interface IVectorOperation : IDisposable
    {
        /// <summary>
        /// マルチコピー移動接続が確定したときに開始します。
        /// </summary>
        void Start();
        /// <summary>
        /// マルチコピー移動接続が確定する前に変更する。
        /// </summary>
        /// <param name="vector">ベクトルで量変化する。</param>
        void Drag(Vector vector);
        /// <summary>
        /// マルチコピー移動接続が確定する。
        /// </summary>
        void Commit();
        /// <summary>
        /// マルチコピー移動接続は、開始時の状態に戻るようにする。
        /// </summary>
        void Abort();
    }
}
