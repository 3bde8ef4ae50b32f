using System;
using System.Collections.Generic;
using System.Windows;
using App.GraphLibrary.UsedGraphs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace App.GraphLibrary.Contracts
{
    /// <summary>
    /// The graphs of the graph library that the windows use, as the build numbers them.
    /// </summary>
    internal interface IUsedGraphService
    {
        IEnumerable<UsedGraphKey> GetUsedGraphs();

        void SetUsedGraphs(List<UsedGraphKey> usedGraphInfos);

        uint GetBuildId(Guid graphLibId, Size dynSize , IEnumerable<GraphStateModel> extendedColors = null);

        GraphModel GetGraph(Guid id);
    }
}
