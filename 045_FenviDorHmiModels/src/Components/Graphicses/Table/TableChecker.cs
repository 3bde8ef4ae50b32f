/*
 * Runs the rule checks for a table component part by part. Each part gets a location made from
 * parentLocation plus its TableLocationTable frame. Normal settings and display settings are
 * always checked, and control settings only while NormalInfo.CanSelected is set, matching what
 * TableAddressProvider lists.
 */
#region

using System;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table
{
    public class TableChecker : IChecker
    {
        private readonly ITableModel _model;

        public TableChecker([NotNull] ITableModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            // Both arguments are required; a null throws before any part is checked.
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }
            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }
			new TableNormalChecker(_model.NormalInfo).Check(ruleContext, parentLocation.AppendNew(TableLocationTable.NormalInfo));
            // NormalInfo is read here after the normal check, so a null NormalInfo has already
            // thrown ArgumentNullException in the TableNormalChecker constructor.
            if (_model.NormalInfo.CanSelected)
            {
				new ControlSettingsPropertyChecker(_model.ControlSettingInfo).Check(ruleContext, parentLocation.AppendNew(TableLocationTable.ControlSettingInfo));
			}			
			new DisplaySettingChecker(_model.DisplaySettingInfo).Check(ruleContext, parentLocation.AppendNew(TableLocationTable.DisplaySettingInfo));
		}
    }
}
