/*
 * Resolves location paths inside a table component and checks its parts. GetDataCore reads one tab
 * frame from TableLocationTable and hands the rest of the path to the manager of that part, which
 * is how TableAddressProvider.ReplaceAddress finds an address. Check runs the same three part
 * checks in the same order as TableChecker. CanLocate reports whether a path resolves.
 */
#region

using System;
using FenviDor.Hmi.Components.Graphicses.Table;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Hmi.Models.Components.Parts.ControlSetting;
using FenviDor.Hmi.Models.Components.Graphicses.Table.Normal;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;

#endregion

namespace FenviDor.Hmi.Models.Components.Graphicses.Table
{
    public class TableLocationManager : LocationManager, ILocationChecker
    {
        private readonly ITableModel _model;

        public TableLocationManager([NotNull] ITableModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
        }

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

			new TableNormalChecker(_model.NormalInfo).Check(ruleContext, parentLocation.AppendNew(TableLocationTable.NormalInfo));
            // Control settings are checked only while NormalInfo.CanSelected is set, the same gate
            // GetDataCore uses.
            if (_model.NormalInfo.CanSelected)
            {
				new ControlSettingsPropertyChecker(_model.ControlSettingInfo).Check(ruleContext, parentLocation.AppendNew(TableLocationTable.ControlSettingInfo));
			}
			
			new DisplaySettingChecker(_model.DisplaySettingInfo).Check(ruleContext, parentLocation.AppendNew(TableLocationTable.DisplaySettingInfo));						
         
        }

        protected override Boolean GetDataCore(LocatingContext locatingContext, Action<Object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }
            // Takes the first frame off the context. The as cast turns a frame of any other type
            // into null, which matches none of the tabs below and ends in
            // NotRecognizedLocationFrameException.
            var tabItemLocationFrame = locatingContext.Dequeue() as TabItemLocationFrame;
            if (tabItemLocationFrame == TableLocationTable.NormalInfo)
            {
                return new TableNormalLocationManager(_model.NormalInfo).TryGetData(locatingContext, getData);
            }
            if (tabItemLocationFrame == TableLocationTable.ControlSettingInfo)
            {
				// With CanSelected false the && short-circuits, so the control-settings manager is
				// never asked and the path reports no data.
				return _model.NormalInfo.CanSelected && new ControlSettingsPropertyLocationManager(_model.ControlSettingInfo).TryGetData(locatingContext, getData);
            }
            if (tabItemLocationFrame == TableLocationTable.DisplaySettingInfo)
            {
				return new DisplaySettingLocationManager(_model.DisplaySettingInfo).TryGetData(locatingContext, getData);
			}

            throw new NotRecognizedLocationFrameException(tabItemLocationFrame);
        }

        /// <summary>
        /// Delegates to the IsLoactionValid extension with this manager and the given context.
        /// </summary>
        public Boolean CanLocate(LocatingContext locatingContext)
        {
            return this.IsLoactionValid(locatingContext);
        }
    }
}

/**
 * GetDataCore:核心实现了查找的过程。
 * CanLocate：是否能定位到某个元素
 * */
