/*
 * Builds a switch graphic's tag texts: the model is read as a switch model, its new tag is adapted
 * and passed with the build context and the model's unique id to the tag text helper. Any failure
 * becomes a located build exception.
 */
using System;
using System.Runtime.CompilerServices;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace SwitchPartBuild
{
    internal class SwitchTagBuilder : pFBDWqV1LE9ptoU2qVn.ChartPartBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        override public System.Collections.Generic.IEnumerable<TextRendering.FontText> GetTagBuildResults(IGraphicModel model, BuildContexts.BuildContext context)
        {
            SwitchModel self = xkOybG3OMjZMubZtaQ.GraphicModelAccessor.nSHhJfO9XG<SwitchModel>(model);
            try
            {
                return TagTextCache.TagTextHelper.GetTexts(new FenviDor.Build.Adapter.TagPropertyInfoBuildAdapter((self).NewTag),
                                context, ((GraphicBaseModel)self).UniqueId.ToString());
            }
            catch (Exception e)
            {
                // The caught exception is dropped; the replacement carries only the switch's
                // location frame and its tag-property location entry.
                BuildErrors.LocatedBuildException exception = new BuildErrors.LocatedBuildException();
#pragma warning disable 0618
                exception.GcO7JdahHD(self.GetLocationFrame());
                exception.F147ycQrkZ(SwitchLocationTable.TagProperty);
#pragma warning restore 0618
                // Throwing here means a switch whose tag fails yields no results.
                throw exception;
            }
        }
    }
}
