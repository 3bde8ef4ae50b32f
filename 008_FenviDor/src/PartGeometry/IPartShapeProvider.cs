using System;
using System.Collections.Generic;
using System.Windows;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using PartGeometry;
using lyI22noo9JAaBVeBdf;
using n4Y4n4p9QMRrD1aHDpC;

namespace PartGeometry
{
    /// <summary>
    /// ビットスイッチのインターフェイス
    /// </summary>
    internal interface IPartShapeProvider
    {
        /// <summary>
        /// ビット スイッチを生成します。
        /// </summary>
        /// <param name="buildContext">生成用のコンテキスト オブジェクト。</param>
        /// <param name="worldTranslateVector">World[平行移動]の変換値</param>
        /// <param name="extendedColor">拡張色情報</param>
        /// <returns>
        /// Tuple
        /// [図面ID, パーツ]
        /// </returns>
        [NotNull]
        IEnumerable<Tuple<uint, ComponentPart>> BuildParts(
            Vector worldTranslateVector,
            double worldRotate,
            double skewAngle,
            [CanBeNull] GraphStateModel extendedColor,
            [NotNull] BuildContext buildContext);
    }
}
