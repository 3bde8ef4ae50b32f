/*
 * Resolves a locating path to a place inside a switch's action list. The work stops early with
 * false when the switch is disabled. Otherwise it reads three frames from the context in a fixed
 * order: an identity frame it discards, an index frame that picks the action, and an identity
 * frame that names the action kind. It then checks that the picked action has the model type for
 * that kind. The rest of the context goes to a per-kind location manager, or for window and key
 * actions to a checker. The result is false for a disabled switch, an out-of-range index or a type
 * mismatch, and an exception for an unknown kind.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.BitFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.DataTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.FormulaTransfer;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty
{
	public class SwitchPropertyLocationManager : LocationManager
	{
		private readonly ISwitchPropertyModel _model;

		public SwitchPropertyLocationManager([NotNull] ISwitchPropertyModel model)
		{
			if (model == null)
				throw new ArgumentNullException("model");
			_model = model;
		}

		/// <summary>
		/// The getData callback is passed on unchanged to the nested managers. The window and key
		/// checkers never receive it.
		/// </summary>
		protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
				throw new ArgumentNullException("locatingContext");

			if (!_model.SwitchFunctionIsEnabled)
			{
				return false;
			}

			// The frames are removed in path order, so this first identity frame must be taken off
			// before the index frame can be read. Its value is not compared.
			locatingContext.Dequeue<IdentityLocationFrame>();
			var actionListItem = locatingContext.Dequeue<IndexLocationFrame>();
			// The action list is copied to a list once, so the bounds check and the lookup use the
			// same snapshot.
			var actionList = _model.ActionList.ToList();
			// An index equal to or past the count returns false. For example, index 3 with three
			// actions fails.
			if (actionListItem.Index >= actionList.Count)
			{
				return false;
			}
			var actionListIdentity = locatingContext.Dequeue<IdentityLocationFrame>();
			var tryModel = actionList[actionListItem.Index];
			// The table returns a new frame on each read, so these comparisons rely on how
			// IdentityLocationFrame defines ==.
			if (actionListIdentity == SwitchPropertyLocationTable.ActionListLocationTable.Bit)
			{
				var actionModel = tryModel as ISwitchBitFuncModel;
				if (actionModel == null)
					return false;
				var locationManager = new SwitchBitFunManager(actionModel);
				return locationManager.TryGetData(locatingContext, getData);
			}
			if (actionListIdentity == SwitchPropertyLocationTable.ActionListLocationTable.Word)
			{
				var actionModel = tryModel as ISwitchWordFuncModel;
				if (actionModel == null)
					return false;
				var locationManager = new SwitchWordFuncLocationManager(actionModel);
				return locationManager.TryGetData(locatingContext, getData);
			}
			if (actionListIdentity == SwitchPropertyLocationTable.ActionListLocationTable.Window)
			{
				var actionModel = tryModel as ISwitchWindowFuncModel;
				if (actionModel == null)
					return false;
				return new SwitchWindowFunLocationChecker(actionModel).CanLocate(locatingContext);
			}
			if (actionListIdentity == SwitchPropertyLocationTable.ActionListLocationTable.Key)
			{
				var actionModel = tryModel as ISwitchFKeyFuncModel;
				if (actionModel == null)
					return false;
				return new SwitchFKeyFuncLocationChecker(actionModel).CanLocate(locatingContext);
			}
			if (actionListIdentity == SwitchPropertyLocationTable.ActionListLocationTable.DataTransfer)
			{
				var actionModel = tryModel as ISwitchDataTransferModel;
				if (actionModel == null)
					return false;
				var switchDataTransferLocationManager = new SwitchDataTransferLocationManager(actionModel);
				return switchDataTransferLocationManager.TryGetData(locatingContext, getData);

			}
			if (actionListIdentity == SwitchPropertyLocationTable.ActionListLocationTable.FormulaTransfer)
			{
				var actionModel = tryModel as ISwitchFormulaTransferModel;
				if (actionModel == null)
					return false;

				var switchDataTransferLocationManager = new SwitchFormulaTransferLocationManager(actionModel);
				return switchDataTransferLocationManager.TryGetData(locatingContext, getData);
			}
			// A kind that matches none of the six table frames throws, unlike a type mismatch,
			// which returns false.
			throw new NotRecognizedLocationFrameException(actionListIdentity);
		}
	}
}
