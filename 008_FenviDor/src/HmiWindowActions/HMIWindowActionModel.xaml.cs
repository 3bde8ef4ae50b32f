/*
 * Turns a window action model into an ActionResult by switching on its execute type and passing
 * its fields to the matching BlockFactory builder; bit and word writes also pass four addresses
 * taken from the host's services.
 */
using System;
using BlockFactories;
using FenviDor.Hmi.Window;
using FenviDor.Hmi.Models.Window.Action;

namespace HmiWindowActions
{
	internal static class WindowActionDispatch
	{
	
		/// <summary>
        /// 对象执行方法
		/// </summary>
		public static ActionResult ExecuteWindowAction(this object model, object host, uint pageNumber)
		{
			// The cast throws InvalidCastException if model is not an HMIWindowActionModel.
			HMIWindowActionModel action = (HMIWindowActionModel)model;
			switch (action.ExecuteType)
			{
				case HMIWindowExecuteType.WriteBit:
					return BlockFactory.BuildBoolBlock(action.BitAddress, action.BitStage, GetServices(host).PrimaryAddress, GetServices(host).SecondaryAddress, GetServices(host).TertiaryAddress, GetServices(host).QuaternaryAddress);
				case HMIWindowExecuteType.ExecuteMacro:
					return BlockFactory.CreateGuidBlock(action.MacroId);
				case HMIWindowExecuteType.SwitchWindow:
					return BlockFactory.BuildUIntBlock(action.SwitchPage, pageNumber);
				case HMIWindowExecuteType.WriteWord:
					return BlockFactory.BuildDataTypeBlock(action.WordAddress, (object)action.WordAddressConstant, GetServices(host).PrimaryAddress, GetServices(host).SecondaryAddress, GetServices(host).TertiaryAddress, GetServices(host).QuaternaryAddress);
				default:
					// Any execute type without a case ends here, with the type's name in the
					// message.
					throw new InvalidOperationException("执行类型异常" + action.ExecuteType.ToString());
			}
		}

		private static BuildServices GetServices(object host)
		{
			// Both casts throw if host is not a ServiceHost or its Services is not a
			// BuildServices.
			return (BuildServices)((ServiceHost)host).Services;
		}
	}
}
