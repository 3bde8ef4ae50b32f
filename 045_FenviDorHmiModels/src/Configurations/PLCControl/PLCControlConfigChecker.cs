/*
 * Runs rule checks over a PLC control configuration by handing each entry, in list order, to a
 * PLCControlModelChecker. Each entry is checked under a location made of the parent, the
 * PLCControlInfos frame and the entry's index. The address provider and location manager use the
 * same shape, so rule results can be traced back to the entry they came from.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Configurations.PLCControl;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.PLCControl
{
    public class PLCControlConfigChecker: IChecker
    {
        readonly IPLCControlConfigModel _model;

        public PLCControlConfigChecker([NotNull] IPLCControlConfigModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        /// <summary>
        /// Both arguments are required, and a null argument throws before any entry is checked.
        /// </summary>
        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            var controlInfos = _model.PLCControlInfos.ToList();
            for (int i = 0; i < controlInfos.Count; i++)
            {
                new PLCControlModelChecker(controlInfos[i]).Check(ruleContext, parentLocation.AppendNew(PLCControlConfigLocationTable.PLCControlInfos).AppendNew(PLCControlConfigLocationTable.GetIndexLocationFrame(i)));
            }
        }
    }
}
