using System;

namespace FenviDor.HMIWizard
{
    /// <summary>
    /// 数组变量的一维：下标起止（含两端）。
    /// </summary>
    [Serializable]
    public class ArrayDimInfo
    {
        public int ArrStart { get; set; }

        public int ArrEnd { get; set; }
    }
}
