/*
 * Serialization shape of the text library view settings: the expanded Ids and the (Id, status)
 * height map, under fixed contract names so saved files keep matching; EmitDefaultValue=false
 * omits a null collection from the output.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace FenviDor.HMI
{
    // 文本数据表格视图设置数据传输对象
    [DataContract(Name = "TextLibraryViewSettings", Namespace = "http://schemas.torvoto.com/fs/Settings/TextLibraryViewSettings")]
    public class TextLibraryViewSettingsDto
    {
        // 展开项
        [DataMember(Name = "Expansions", EmitDefaultValue = false)]
        public List<Guid> Expansions
        {
            get;
            set;
        }

        // 行高结果
        [DataMember(Name = "RowHeights", EmitDefaultValue = false)]
        public Dictionary<Tuple<Guid, int>, double> RowHeights
        {
            get;
            set;
        }
    }
}
