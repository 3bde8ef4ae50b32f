/*
 * Converts a dynamic graph model into a DynaGraphCtrl. Its _flag bitmask records which of
 * position, size and rotation are driven, and its _ctl holds the control address built by
 * RegisterAddressBuilder. A null model or a disabled dynamic graph yields null.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Components.Graphicses.DynamicGraph;
using VariableFactories;

namespace DynamicGraphBuild
{
    /// <summary>
    /// <see cref="DynamicGraphModel"/>の拡張メソッドです。
    /// </summary>
    internal static class DynamicGraphBuilder
    {
        /// <summary>
        /// <see cref="DynamicGraphModel"/>の拡張メソッドです。ビルド前用の動的グラフ制御に変換します。
        /// </summary>
        /// <param name="obj">変換する<see cref="DynamicGraphModel"/></param>
        /// <param name="tempStore"></param>
        /// <param name="projectBuilder"></param>
        /// <param name="addressLabelService"></param>
        /// <param name="signalIdContainerCreator"></param>
        /// <param name="tagLibraryUpdater"></param>
        /// <returns>ビルド前の動的グラフ制御</returns>
        public static DynaGraphCtrl BuildDynamicGraph(this object obj, object tempStore, object projectBuilder, object addressLabelService, object signalIdContainerCreator, object tagLibraryUpdater)
        {
            // The null result covers both a null input and UseDynamicGraph being false.
            DynaGraphCtrl result = null;
            if (obj != null)
            {
                var model = (DynamicGraphModel)obj;
                if (model.UseDynamicGraph)
                {
                    result = new DynaGraphCtrl();
                    // Each flag is ORed in on its own: position is 1, size is 2 and rotation is 4.
                    // For example, position plus rotation gives 1 | 4 = 5, and size alone gives 2.
                    if (model.IsControlPostion)
                    {
                        result._flag |= 1u;
                    }
                    if (model.IsControlSize)
                    {
                        result._flag |= 2u;
                    }
                    if (model.IsControlRotate)
                    {
                        result._flag |= 4u;
                    }
                    // The control address is built even when no flag is set, in which case _flag
                    // stays 0.
                    result._ctl = RegisterAddressBuilder.BuildVar(model.ControlAddress, tempStore, projectBuilder, addressLabelService, signalIdContainerCreator, tagLibraryUpdater);
                }
            }
            return result;
        }
    }
}
