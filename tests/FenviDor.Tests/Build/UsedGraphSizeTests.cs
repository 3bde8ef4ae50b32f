using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.Hmi.Models;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The build ids of library graphics (008 GraphLibraryService): each size a graphic is used at gets its own id.
    /// </summary>
    public class UsedGraphSizeTests
    {
        [Fact]
        public void AGraphicUsedAtTwoSizesGetsTwoBuildIds()
        {
            var id = Guid.NewGuid();
            var graphs = new App.GraphLibrary.GraphLibraryService();
            graphs.SetGraphs(new[] { new GraphModel { Id = id, GraphStatuses = new List<GraphStatusModel>() } });

            Assert.NotEqual(graphs.GetBuildId(id, new Size(1, 23)), graphs.GetBuildId(id, new Size(12, 3)));
        }
    }
}
