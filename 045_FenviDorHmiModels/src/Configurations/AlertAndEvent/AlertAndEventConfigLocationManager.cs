/*
 * Resolves a location path inside the alert-and-event configuration back to the part that owns it.
 * It dequeues frames from the locating context and hands the rest of the path to a location
 * manager for that part. The frame order matches the paths AlertAndEventConfigChecker builds.
 */
using System;
using FenviDor.Hmi.Configurations.AlertAndEvent;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.DbOperation;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Configurations.AlertAndEvent
{
    public class AlertAndEventConfigLocationManager : LocationManager, ILocationChecker
    {
	    private readonly IAlertAndEventConfigModel _model;

	    public AlertAndEventConfigLocationManager([Torvoto.Annotations.NotNull] IAlertAndEventConfigModel model)
	    {
		    if (model == null)
		    {
			    throw new ArgumentNullException("model");
		    }
		    _model = model;
	    }

	    /// <summary>
	    /// The first frame chooses the branch. AlertAndEventItems must be followed by a GUID frame
	    /// naming the item, and AlertAndEventGlobalSet by a tab frame naming one of three parts.
	    /// Any other first frame, or any other tab frame after the global set, ends in
	    /// NotRecognizedLocationFrameException.
	    /// </summary>
	    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
	        var next = locatingContext.Dequeue<IdentityLocationFrame>();
			if (AlertAndEventConfigLocationTable.AlertAndEventItems == next)
	        {
		        // The item is found by ID through AlertAndEventItemModelHelper rather than in
		        // _model.AlertAndEventItems, and the rest of the context is passed on to that
		        // item's manager.
		        return new AlertAndEventItemLocationManager(AlertAndEventItemModelHelper.GetAlertAndEventItemById(locatingContext.Dequeue<GuidIdentityLocationFrame>().Id)).TryGetData(locatingContext,getData);

	        }
		    if (AlertAndEventConfigLocationTable.AlertAndEventGlobalSet == next)
		    {
			    var tabFrame = locatingContext.Dequeue<TabItemLocationFrame>();
			    if (AlertAndEventConfigLocationTable.HisDataSaveSet == tabFrame)
			    {
				    return new HistoryDataSaveLocationManager(_model.AlertAndEventGlobalSet.HisDataSaveSet).TryGetData(locatingContext, getData);
			    }
			    if (AlertAndEventConfigLocationTable.EventCounterSet == tabFrame)
			    {
				    return new AlertAndEventCounterSetLocationManager(_model.AlertAndEventGlobalSet.EventCounterSet).TryGetData(locatingContext, getData);
			    }
			    if (AlertAndEventConfigLocationTable.EventPrintSet == tabFrame)
			    {
				    return new AlertAndEventPrintSetLocationManager(_model.AlertAndEventGlobalSet.EventPrintSet).TryGetData(locatingContext, getData);
			    }
		    }
            throw new NotRecognizedLocationFrameException(next);
        }

		/// <summary>
		/// Reports whether the path is valid using the base class check, rather than resolving any
		/// data.
		/// </summary>
		public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
