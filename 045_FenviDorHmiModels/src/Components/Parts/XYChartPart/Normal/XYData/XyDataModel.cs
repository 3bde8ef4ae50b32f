/*
 * Data point model for the normal XY chart. It adds only a Load factory, which creates an instance
 * and fills it from a DataInfoDto through the inherited LoadCore.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Models.Components.Parts.XYChartPart.Normal.XYData
{
    [Serializable]
    public class XyDataModel : DataInfoBaseModel
    {
        #region Load/Save

        [NotNull]
        public static XyDataModel Load([NotNull]DataInfoDto dataInfoDto)
        {
            if (dataInfoDto == null) throw new ArgumentNullException("dataInfoDto");

            var model = new XyDataModel();
            model.LoadCore(dataInfoDto);
            return model;
        }

        #endregion
    }
}
