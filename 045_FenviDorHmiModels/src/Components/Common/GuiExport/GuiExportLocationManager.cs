/*
 * Resolves a locating path against a GUI export model. GetDataCore takes the next identity frame
 * from the context and maps it to one of the model's addresses. If the path ends there, it hands
 * that address, wrapped in a writeable adapter, to the callback. Otherwise it passes the rest of
 * the path to an AddressLocationManager. Export must be enabled, and some addresses also need
 * their own Use flag; frame names come from GuiExportLocationTable.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.Recipe.Query;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Common.GuiExport
{
	public class GuiExportLocationManager : LocationManager
	{
		public GuiExportLocationManager(IGuiExport model)
		{
			// The model is read on every lookup, so it is kept here and required to be non-null.
			_model = model ?? throw new ArgumentNullException("model");
		}

		protected override bool GetDataCore(
			[NotNull]
			LocatingContext locatingContext, Action<object> getData = null)
		{
			if (locatingContext == null)
				throw new ArgumentNullException("locatingContext");
			// The frame is dequeued before the UseExport check, so the context has already
			// advanced even when false is returned.
			IdentityLocationFrame frame = locatingContext.Dequeue<IdentityLocationFrame>();
			if (!_model.UseExport)
			{
				return false;
			}
			// Each table property returns a new frame, so these matches depend on how
			// IdentityLocationFrame defines ==. A frame matching none of the branches throws
			// NotRecognizedLocationFrameException.
			if (frame == GuiExportLocationTable.TriggerAddress)
			{
				// No frames left means the path ends at this address: the callback, if given,
				// receives the adapter and the lookup succeeds. Otherwise the remaining frames are
				// resolved inside the address.
				if (!locatingContext.HasFrame)
				{
					if (getData != null)
						getData(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress));
					return true;
				}
				return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.TriggerAddress)).TryGetData<object>(locatingContext, getData);
			}
			else if (frame == GuiExportLocationTable.PositionAddress)
			{
				if (!locatingContext.HasFrame)
				{
					if (getData != null)
						getData(new NewAddressToWriteableAddressAdapter(_model.PositionAddress));
					return true;
				}
				return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.PositionAddress)).TryGetData<object>(locatingContext, getData);
			}
			else if (frame == GuiExportLocationTable.ProgressAddress)
			{
				// Progress, sub-directory and custom file name addresses resolve only when their
				// Use flag is on, and return false otherwise.
				if (_model.UseProgress)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
							getData(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress));
						return true;
					}
					return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.ProgressAddress)).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (frame == GuiExportLocationTable.SubDirAddress)
			{
				if (_model.UseRegSubDir)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
							getData(new NewAddressToWriteableAddressAdapter(_model.SubDirAddress));
						return true;
					}
					return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.SubDirAddress)).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (frame == GuiExportLocationTable.SubDir)
			{
				// SubDir and Password are recognized and return true, but pass nothing to getData
				// and ignore any remaining frames.
				return true;
			}
			else if (frame == GuiExportLocationTable.CustomFileNameAddress)
			{
				if (_model.UseCustomFileName)
				{
					if (!locatingContext.HasFrame)
					{
						if (getData != null)
							getData(new NewAddressToWriteableAddressAdapter(_model.CustomFileNameAddress));
						return true;
					}
					return new AddressLocationManager(new NewAddressToWriteableAddressAdapter(_model.CustomFileNameAddress)).TryGetData<object>(locatingContext, getData);
				}
				return false;
			}
			else if (frame == GuiExportLocationTable.Password)
			{
				return true;
			}
			else
				throw new NotRecognizedLocationFrameException(frame);
		}

		readonly IGuiExport _model;
	}
}
