/*
 * A strategy that turns one NPOI spreadsheet row into an alarm-and-event detail record.
 */
using FenviDor.DBModel;
using NPOI.SS.UserModel;

namespace FenviDor.HMI.ImportExportNew
{
    public interface IAlarmAndEventBodyParserStrategy
    {
       AlarmAndEventDetailInfo ParseBodyData(IRow row);
    }
}
