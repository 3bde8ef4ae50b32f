using System;

using Torvoto.Annotations;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WindowFun
{
    /// <summary>
    /// The window number of a switch's window action locates only while the action switches to or
    /// pops up a window, as <see cref="SwitchWindowFunChecker"/> reports it.
    /// </summary>
    public class SwitchWindowFunLocationChecker : ILocationChecker
    {
        private readonly ISwitchWindowFuncModel _model;

        public SwitchWindowFunLocationChecker([NotNull] ISwitchWindowFuncModel model)
        {
            if (model == null)
                throw new ArgumentNullException("model");

            _model = model;
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            if (locatingContext == null)
                throw new ArgumentNullException("locatingContext");

            var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
            if (locationFrame == SwitchWindowFunLocationTable.WindowNo)
            {
                return _model.FuncType == SwitchWindowFuncType.Switch || _model.FuncType == SwitchWindowFuncType.Popup;
            }
            throw new NotRecognizedLocationFrameException(locationFrame);
        }
    }
}
