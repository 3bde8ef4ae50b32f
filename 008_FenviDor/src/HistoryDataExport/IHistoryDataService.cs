using System;
using System.Collections.Generic;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Build.Common.Structs;
using BuildContexts;

namespace HistoryDataExport
{
    /// <summary>
    /// The history data of the windows' history-data parts that the build writes.
    /// </summary>
    internal interface IHistoryDataService
    {
        void SetHistoryData(Dictionary<Guid, List<HistoryDataXmlModel>> historyDataDic);

        void RemoveHistory(Guid windowId);

        void ApplyHistoryData(IBuildContext currentWindow, HistoryDataModel historyDataModel, TCmpDatLst xmlStruct);

        void ClearAll();

        void Export(string xmlFilePath);
    }
}
