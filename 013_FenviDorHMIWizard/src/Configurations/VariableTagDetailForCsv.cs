using System;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// This class defines one detail row for a tag spreadsheet. CsvHelper finds its columns by
    /// property name, so renaming a property changes the header it reads and writes.
    /// </summary>
    public class VariableTagDetailForCsv
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 变量名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// 是否是数组
        /// </summary>
        public bool IsArray { get; set; }

        /// <summary>
        /// 数组开始
        /// </summary>
        public int Start { get; set; }
        /// <summary>
        /// 数字结束
        /// </summary>
        public int End { get; set; }

        /// <summary>
        /// 执行顺序
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 最大值
        /// </summary>
        public int Maxvalue { get; set; }

        /// <summary>
        /// 最小值
        /// </summary>
        public int Minvalue { get; set; }

        /// <summary>
        /// 站号
        /// </summary>
        public int StationNo { get; set; }

        /// <summary>
        /// 注释
        /// </summary>
        public string Comments { get; set; }
    }
}
