/*
 * Turns node information from the AGL4 symbolic API into display strings. ParseIndex renders a
 * node's index list and reports its last index, and ParseArrayDimensions lists the bounds of each
 * dimension. A failed AGL4 call is logged through ErrorHelper.ShowError, and the string is still
 * built.
 */
using Accon.AGLink;
using System;

namespace FenviDor.Hmi.DeviceTag.SiemensTagImport
{
    static class ArrayHelper
    {
        /// <summary>
        /// Indices are joined with ':' and the last one goes to index. Indices 2 and 5 give
        /// "[2:5]", index 5 and isMultiDimArray true. With no indices the result is "[]" and index
        /// is left unchanged.
        /// </summary>
        public static string ParseIndex(IntPtr p_node, ref  int index, ref bool isMultiDimArray)
        {
            uint num = 0U;

            int errorCode = AGL4.Symbolic_GetIndexSize(p_node, ref num);
            if (errorCode != 0)
                ErrorHelper.ShowError(errorCode, "Symbolic_GetIndexSize");
            string SubIndex2 = "[";
            for (int i = 0; (long)i < (long)num; ++i)
            {
                int indexValue = 0;
                errorCode = AGL4.Symbolic_GetIndex(p_node, i, ref indexValue);
                if (errorCode != 0)
                    ErrorHelper.ShowError(errorCode, "Symbolic_GetIndex");
                SubIndex2 += indexValue;
                if ((long)i < (long)num - 1)
                    SubIndex2 += ":";
                else
                    index = indexValue;
            }
            isMultiDimArray = num > 1U;
            SubIndex2 += "]";
            return SubIndex2;
        }

        /// <summary>
        /// Each dimension becomes {low..high}, and the dimensions are joined with commas inside
        /// outer braces. Bounds 0..3 and 1..5 give "{{0..3},{1..5}}", and zero dimensions give
        /// "{}".
        /// </summary>
        public static string ParseArrayDimensions(IntPtr p_node)
        {
            string SubName = "";
            int index = 0;
            int errorCode = AGL4.Symbolic_GetArrayDimensionCount(p_node, ref index);
            if (errorCode != 0)
                ErrorHelper.ShowError(errorCode, "Symbolic_GetArrayDimensionCount");
            SubName += "{";
            for (int i = 0; i < index; ++i)
            {
                int x = 0;
                int y = 0;
                errorCode = AGL4.Symbolic_GetArrayDimension(p_node, i, ref x, ref y);
                if (errorCode != 0)
                    ErrorHelper.ShowError(errorCode, "Symbolic_GetArrayDimension");
                SubName += "{" + x + ".." + y + "}";
                if (i < index - 1)
                    SubName += ",";
            }
            SubName += "}";
            return SubName;
        }
    }
}
