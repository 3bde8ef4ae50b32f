using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// サンプリング設定テーブルの構造
    /// </summary>
    [Serializable]
    public partial class SmpSeg : ReferenceList<SmpLog>
    {
    }
}
