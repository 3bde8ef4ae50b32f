/*
 * Builds visibility data for a graphics element from its GraphicsVisibilityModel. It sets a flag
 * bit and a value for each control the model enables: user level, user permission and logic
 * conditions.
 */
using System;
using System.Windows;

namespace VisibilityInfoFactories
{
    internal static class VisibilityInfoBuilder
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Protocol.Heartbeat.VisibilityViewData BuildVisibilityInfo
                        (
                            this object a,
                            object displayTransScDic,
                            object deviceService,
                            object infoPlugInSc,
                            object eventPlugInSc
                        )
        {
			// 设置显示效果
            var model = (FenviDor.Hmi.Models.Components.GraphicsVisibilityModel)a;
			var ret = new Protocol.Heartbeat.VisibilityViewData();
            
            if (model.IsControlUserLevel)
            {
                // Bit 256 marks user-level control. MinEnableLevel must fit in 16 bits or
                // Convert.ToUInt16 throws.
                ret.MajorVersion |= 256;
			    ret.MinorVersion = System.Convert.ToUInt16( model.MinEnableLevel );
            }
            if (model.IsControlUserPermission)
            {
                ret.MajorVersion |= 512;
                // Permission n sets bit n-1, so permission 3 gives 1u << 2 = 4. A value of 0 gives
                // a shift count of -1, which C# masks to 31.
                ret.Timestamp |= 1u << 
                (
                    model.SelectedPermission - 1
                );
			}
			if (model.IsControlLogic)
            {
                ret.Detail = VisibilityConditionFactory.CreateConditionViewData(model.ConditionCollection, displayTransScDic, deviceService, infoPlugInSc, eventPlugInSc);
            }
            
			return ret;
        }
    } // VisibilityInfoBuilder
    
} // VisibilityInfoFactories
