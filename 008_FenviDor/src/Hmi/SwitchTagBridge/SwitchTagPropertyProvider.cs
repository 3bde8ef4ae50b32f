/*
 * Turns a switch component's tag property into font texts for the build, and turns any failure
 * during that into a LocationFrames exception that points at the switch and its tag-property tab.
 */
using System;
using System.Collections.Generic;
using FenviDor.Build.Adapter;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components;
using System.Runtime.CompilerServices;
using BuildContexts;
using ComponentRendering;
using FontItems;
using GraphicExtensions;
using LocationState;
using TagTextCache;
namespace Hmi.SwitchTagBridge
{
    internal class SwitchTagPropertyProvider:GraphicBuildStrategy
    {
        [MethodImpl(MethodImplOptions.NoInlining)]public override IEnumerable<FontText> BuildGraphics(IGraphicModel component,IBuildContext countingContext)
        {
            // The cast runs before the try block, so a failed cast is not wrapped in
            // LocationFrames.
            SwitchModel switchModel=GraphicModelExtensions.CastTo<SwitchModel>(component);
            try
            {
                var buildVariable = new TagPropertyInfoBuildAdapter(switchModel.NewTag);
                return TagTextResolver.GetTagTexts(buildVariable, countingContext, switchModel.UniqueId.ToString());
            }
            catch (Exception)
            {
                // The caught exception is not attached; the thrown LocationFrames carries only the
                // switch's frame and the tag-property tab entry.
                LocationFrames exception=new LocationFrames();
                exception.ComponentLocationFrame=switchModel.GetLocationFrame();
                exception.TabItemLocationFrame=SwitchLocationTable.TagProperty;
                throw exception;
            }
        }
    }
}
