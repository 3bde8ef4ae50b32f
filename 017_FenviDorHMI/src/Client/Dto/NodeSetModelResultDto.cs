/*
 * Pairs the list of data-type trees in DateType with the list of model trees in Data.
 */
using Client.Enumerations;
using Csla;
using Newtonsoft.Json;
using System.Collections.Generic;
using Xceed.Wpf.Toolkit;

namespace Client.Dto
{
    public class NodeSetModelResultDto
    {
        public List<NodeSetDataTypeDto> DateType { get; set; }

        public List<NodeSetModelDto> Data { get; set; }

    }

}
