/*
 * Builds the word-LED table for a closed-graph lamp, adding one item per AddressValueColors entry
 * in model order. Each item takes its pen, background and pattern colors from the entry's color.
 * Its condition pairs the control word variable with the entry's value converted to dataType,
 * which is QWord unless given.
 */
using Torvoto;
using Torvoto.Presentation;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;

using MPI = System.Runtime.CompilerServices;

namespace LampDrawing
{
	internal static partial class LampDrawingHelper
	{
		[MPI.MethodImpl(MPI.MethodImplOptions.NoInlining)]
		public static TCmpWordLedItemOffsTab BuildWordLedItems
		(
		 this object model,
		 object buildContext,
		 DataType dataType = DataType.QWord
		)
		{
			// The local device is read once, outside the loop, because its color depth is the same
			// for every entry.
			var localDevice = (ILocalDevice) GetLocalDevice16
								(GetDeviceHost
								 (GetServices(buildContext)));
			var table
				= new
					TCmpWordLedItemOffsTab();
			// An empty AddressValueColors list yields an empty table, not null.
			foreach (var item in ((LampForClosedGraphModel) model).AddressValueColors)
			{
				var ledItem = new WordLedItm
						 {
						  _pen = new
								 TPen
								 {
								  _c =
										  ToColor
										 (GetValueColor(item),
										  GetColorBits(localDevice),
										  IsBuildServiceReady(GetBuildService()))
								 },
						  _brh = new TBrush
								 {
								  _bk =
										  ToColor
										 (GetValueColor(item),
										  GetColorBits(localDevice),
										  IsBuildServiceReady(GetBuildService())),
								  _pat =
										  ToColor
										 (GetValueColor(item),
										  GetColorBits(localDevice),
										  IsBuildServiceReady(GetBuildService()))
								 },
						  _logic =
								  new
										  CondLogic
										  {
										   // The control word variable is compiled again for every
										   // entry.
										   _x =
												   (Var) CreateVariable
												   (GetControlWordAddress(model),
												    GetSourceAddress(GetServices(buildContext)),
												    GetDeviceHost(GetServices(buildContext)),
												    GetDataAddress(GetServices(buildContext)),
												    GetSecondaryAddress(GetServices(buildContext)),
												    GetTertiaryAddress(GetServices(buildContext))),
										   _a =
												   (Var) ConvertDataType
												   (dataType,
												    GetAddressValue(item))
										  }
						 };
				// The flag fields are set after the initializer because BitHelper takes them by
				// ref.
				BitHelper.SetBits(ref ledItem._logic._flag, 8, 4, 5);
				BitHelper.SetBits(ref ledItem._brh._flag, 0, 4, 1);
				BitHelper.SetBitOn(ref ledItem._flag, 2);
				table.References.Add(ledItem);
			}
			return table;
		}
	}
}
