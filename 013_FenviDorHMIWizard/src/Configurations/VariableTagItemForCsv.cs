using System;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// This class defines one row of a tag-list spreadsheet. CsvHelper maps the public properties
    /// by name, so renaming or removing one changes the expected column header and breaks files
    /// that already exist.
    /// </summary>
    public class VariableTagItemForCsv
    {
        /// <summary>
        /// ID
        /// </summary>
        public int Id{ get; set; }

        /// <summary>
        /// 变量名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 数据类型
        /// </summary>
        public string DataType{ get; set; }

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

        /// <summary>
        /// 数组开始
        /// </summary>
        public string ArrayStart { get; set; }

        /// <summary>
        /// 数字结束
        /// </summary>
        public string ArrayEnd { get; set; }

        /// <summary>
        /// 点位配置UUID
        /// </summary>
        public string CfgUUID { get; set; }

        /// <summary>
        /// OPCUA地址A
        /// </summary>
        public string IPAddrA { get; set; }

        /// <summary>
        /// OPCUA地址B
        /// </summary>
        public string IPAaddrB { get; set; }

        /// <summary>
        /// 冗余点标记
        /// </summary>
        public string ReduFlag { get; set; }

        /// <summary>
        /// 列表号
        /// </summary>
        public string Index { get; set; }

        /// <summary>
        /// 位偏移
        /// </summary>
        public string BitOffset { get; set; }

        /// <summary>
        /// 偏移
        /// </summary>
        public string Offset { get; set; }

        /// <summary>
        /// 是否是安全点
        /// </summary>
        public bool IsSafety { get; set; }

        /// <summary>
        /// 访问限制
        /// </summary>
        public bool AccessRight { get; set; }

    }
}
