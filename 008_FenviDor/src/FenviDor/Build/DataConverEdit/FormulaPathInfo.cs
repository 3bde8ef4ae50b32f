/*
 * Holds a signal-unit index paired with a file path for one formula parameter, with no behavior
 * beyond storing the two values.
 */
using System;

namespace FenviDor.Build.DataConverEdit
{
    /// <summary>
    /// 编辑公式参数
    /// </summary>
    public class FormulaPathInfo
    {
        private int index;
        private string filePath;

        /// <summary>
        /// 信号单元索引
        /// </summary>
        public int Index
        {
            get { return index; }
            // Any int is stored unchecked, including negative values; the path setter likewise
            // keeps null as given.
            set { index = value; }
        }

        /// <summary>
        /// 文件路径
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }


    }
}
