/*
 * Picks the row parser by version text: exactly "V1" gets the V1 column layout, and any other
 * value, null included, gets the default strategy.
 */
using FenviDor.DBModel;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using NPOI.SS.UserModel;
using System;

namespace FenviDor.HMI.ImportExportNew
{
    public class AlarmAndEventImportBodyParser
    {
        public IAlarmAndEventBodyParserStrategy BodyParser { get; set; }

        public AlarmAndEventImportBodyParser(String version)
        {
            if (version == "V1")
            {
                BodyParser = new AlarmAndEventBodyParserStrategyV1();
            }
            else
            {
                BodyParser = new AlarmAndEventBodyParserStrategy();
            }
        }      
    }
}
