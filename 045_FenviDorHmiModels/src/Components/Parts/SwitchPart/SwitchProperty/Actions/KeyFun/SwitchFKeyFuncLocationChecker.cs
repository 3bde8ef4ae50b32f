/*
 * Tells the locating framework whether a path under an F-key action still resolves. MacroSetting
 * is the only frame it knows, and it is locatable only while the function is Macro, the same case
 * in which SwitchFKeyFuncChecker reports errors there.
 */
using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.KeyFun
{
    /// <summary>
    /// F功能键定位检查器。
    /// </summary>
    public class SwitchFKeyFuncLocationChecker : ILocationChecker
    {
        private readonly ISwitchFKeyFuncModel _model;

        public SwitchFKeyFuncLocationChecker([NotNull] ISwitchFKeyFuncModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            // Only the first frame is consumed; any deeper frames are not examined.
            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == SwitchFKeyFuncLocationTable.MacroSetting)
            {
                if (_model.Function == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFunctionType.Macro)
                {
                    return true;
                }
                return false;
            }
            // Any other frame name throws rather than returning false.
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
