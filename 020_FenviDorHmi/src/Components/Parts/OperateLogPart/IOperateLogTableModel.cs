/*
 * One operation-log column entry: an enable flag plus the Guid of its title description.
 */
using System;

namespace FenviDor.Hmi.Components.Parts.OperateLogPart
{
    public interface IOperateLogTableModel
    {
        bool IsUse { get; }
        Guid TitleDescribeID { get; }
    }
}
