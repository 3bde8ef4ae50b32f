/*
 * Resolves a location path to one of the four PDF normal-info addresses. GetDataCore takes the
 * next identity frame and compares it with the table frames. When the matching feature flag is off
 * it returns false. When more frames follow, it passes the rest of the path into the address
 * through AddressLocationManager. Otherwise it hands the address itself to getData and returns
 * true. A frame matching none of the four throws NotRecognizedLocationFrameException.
 */
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.PDF
{
	public class PDFNormalInfoLocationManager : LocationManager
	{
		private readonly Hmi.Components.Parts.PDF.IPDFNormalModel _model;

		public PDFNormalInfoLocationManager([Torvoto.Annotations.NotNull]Hmi.Components.Parts.PDF.IPDFNormalModel model)
		{
			if (model == null)
			{
				throw new System.ArgumentNullException(nameof(model));
			}
			_model = model;
		}

		#region Overrides of LocationManager

		protected override bool GetDataCore(LocatingContext locatingContext,System.Action<object> getData = null)
		{

			IdentityLocationFrame identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

			//当前页地址
			if (identityLocationFrame == PDFLocationTable.CurrentPageAddress)
			{
				if (_model.UsePageControl)
				{
					// Example: a path holding only the CurrentPageAddress frame, with
					// UsePageControl set, leaves no frames here, so getData receives
					// CurrentPageAddress and the result is true.
					if (locatingContext.HasFrame)
					{
						return new AddressLocationManager(_model.CurrentPageAddress).TryGetData(locatingContext, getData);
					}


					getData?.Invoke(_model.CurrentPageAddress);
					return true;
				}


				// False marks a known frame whose address is disabled, unlike an unknown frame,
				// which throws.
				return false;
			}

			//累计张数地址
			if (identityLocationFrame == PDFLocationTable.TotalPageAddress)
			{
				if (_model.UsePageControl)
				{
					if (locatingContext.HasFrame)
					{
						return new AddressLocationManager(_model.TotalPageAddress).TryGetData(locatingContext,getData);
					}

					getData?.Invoke(_model.TotalPageAddress);
					return true;
				}

				return false;
			}

			//适配控件地址
			if (identityLocationFrame == PDFLocationTable.AdapterControlAddress)
			{
				if (_model.UseAdapterControl)
				{
					if (locatingContext.HasFrame)
					{
						return new AddressLocationManager(_model.AdapterControlAddress).TryGetData(locatingContext,getData);
					}
					getData?.Invoke(_model.AdapterControlAddress);
					return true;
				}

				return false;
			}

			//缩放控件地址
			if (identityLocationFrame == PDFLocationTable.ZoomControlAddress)
			{
				if (_model.UseZoom)
				{
					if (locatingContext.HasFrame)
					{
						return new AddressLocationManager(_model.ZoomControlAddress).TryGetData(locatingContext,getData);
					}
					getData?.Invoke(_model.ZoomControlAddress);
					return true;
				}

				return false;
			}

			throw new NotRecognizedLocationFrameException(identityLocationFrame);
		}

		#endregion
	}
}
