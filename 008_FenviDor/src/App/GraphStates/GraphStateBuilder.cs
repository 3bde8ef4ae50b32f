/*
 * Converts a GraphModel into a GLibItm whose state table holds one entry per graph status, in
 * status order. For each status index it looks up the matching GraphStateModel by Index and hands
 * it, with the shared parts model, canvas size and image data, to
 * GraphStateFactory.BuildGraphState.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using System.Linq;
using System.Windows;
using Size = System.Windows.Size;

namespace App.GraphStates
{
    internal static class GraphStateBuilder
    {
        #region メソッド

        /// <summary>
        /// GraphModelからの変換
        /// </summary>
        /// <param name="graphModel">変換前データ</param>
        /// <param name="partsModel">ボタンモデル</param>
        /// <param name="canvasSize">キャンバスのサイズ</param>
        /// <param name="stateModels">ステートモデルリスト</param>
        /// <param name="imageData">イメージデータ</param>
        /// <returns>変換結果</returns>
        public static GLibItm BuildGraphStates(this GraphModel graphModel, object partsModel, Size canvasSize, System.Collections.Generic.IEnumerable<GraphStateModel> stateModels, object imageData)
        {
            GLibItm glibItm = new GLibItm()
            {
                _states = new GStateItmOffsTab()
            };

            int stateCount = graphModel.GraphStatuses.Count;

            for (int stateIndex = 0; stateIndex < stateCount; ++stateIndex)
            {
                // A null stateModels, or no entry with this Index, passes a null targetState on.
                // If several entries share the Index, the first one wins.
                GraphStateModel targetState = stateModels?.FirstOrDefault(w => w.Index == stateIndex);

                // Entries are appended in loop order, so reference i belongs to GraphStatuses[i].
                // Zero statuses yields an empty table.
                glibItm._states.References.Add(
                    GraphStateFactory.BuildGraphState(graphModel.GraphStatuses[stateIndex], graphModel, partsModel, canvasSize, targetState, imageData));
            }

            return glibItm;
        }

        #endregion メソッド
    }
}
