/*
 * Decides whether a location path inside one window still points at something that exists, passing
 * an optional data callback to the sub-managers that take one. GetDataCore reads frames off the
 * LocatingContext in the order the checker and address provider build them: identity, then a tab
 * or component frame, then field or index frames. Graphics go to a location checker from the
 * factory, and title, timer and data transmission paths to their own location managers. CanLocate
 * lets the window serve as an ILocationChecker.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Parts.DataTransmissionPart;
using FenviDor.Hmi.Models.Components.Parts.TimerPart;
using FenviDor.Hmi.Models.Components.TitleSetting;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Hmi.Models.Window.Action;
using FenviDor.Hmi.Models.Window.Background;
using FenviDor.Hmi.Window;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Window
{
    public class WindowLocationManager : LocationManager, ILocationChecker
    {
        private readonly IHmiWindowModel _model;

        private readonly ILocationCheckerFactory _factory;

        public WindowLocationManager([NotNull] IHmiWindowModel model, [NotNull] ILocationCheckerFactory factory)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _model = model;
            _factory = factory;
        }

        /// <summary>
        /// The identity frame is read first. Graphics and Properties are the only identities
        /// accepted, and any other throws NotRecognizedLocationFrameException. A Properties path
        /// whose tab or field frame matches no branch below also falls through to that exception.
        /// </summary>
        protected override bool GetDataCore(Hmi.Locating.LocatingContext locatingContext, System.Action<object> getData = null)
        {
            var id = locatingContext.Dequeue<IdentityLocationFrame>();
            if (id == WindowLocationTable.Graphics)
            {
                var componentId = locatingContext.Dequeue<ComponentLocationFrame>();
                var component = _model.Find(componentId.ComponentId);
                // A component deleted since the path was built returns false instead of throwing;
                // otherwise its own checker validates the rest of the path.
                return component != null && _factory.Create(component).CanLocate(locatingContext);
            }
    
            if (id == WindowLocationTable.Properites)
            {
                TabItemLocationFrame idLocationFrame = locatingContext.Dequeue<TabItemLocationFrame>();

                if (idLocationFrame == WindowLocationTable.ProperitesTable.Normal)
                {
                    var idNormalLocationFrame =locatingContext.Dequeue<IdentityLocationFrame>();

                    // Plain normal settings always exist on a window, so their field frame is
                    // valid with no further check and getData is not called.
                    if (idNormalLocationFrame == WindowLocationTable.ProperitesTable.NormalTable.BottomCascadedWindow)
                    {
                        return true;
                    }

                    if (idNormalLocationFrame == WindowLocationTable.ProperitesTable.NormalTable.TopCascadedWindow)
                    {
                        return true;
                    }

                    if (idNormalLocationFrame == WindowLocationTable.ProperitesTable.NormalTable.MiddleCascadedWindow)
                    {
                        return true;
                    }

                    if (idNormalLocationFrame==WindowLocationTable.ProperitesTable.NormalTable.TitleSettingInfo)
                    {
                        // The title settings exist only for a popup with a title bar, the same
                        // condition WindowChecker uses. The rest of the path and getData go to the
                        // title manager.
                        return _model.ShowTitleBar && _model.IsPopup && new TitleSettingLocationManager(_model.TitleSettingInfo).TryGetData(locatingContext, getData);
                    }
                    if (idNormalLocationFrame == WindowLocationTable.ProperitesTable.NormalTable.SecurityLevel)
                    {
                        return true;
                    }
                    if (idNormalLocationFrame == WindowLocationTable.ProperitesTable.NormalTable.NewSecurityLevel)
                    {
                        return true;
                    }
                }

                if (idLocationFrame == WindowLocationTable.ProperitesTable.TabBackground)
                {
                    var idbgLocationFrame =locatingContext.Dequeue<IdentityLocationFrame>();

                    // Only the image id field is recognised under the background tab.
                    if (idbgLocationFrame == WindowLocationTable.ProperitesTable.BackgroundLocation.ImageId)
                    {
                        return true;
                    }
                }
                if (idLocationFrame == WindowLocationTable.ProperitesTable.ActionAndFunction)
                {
                    if (locatingContext.Dequeue<IdentityLocationFrame>()==WindowLocationTable.ProperitesTable.ActionTable.Action)
                    {
                        // An empty action list returns false. Otherwise the index must be below
                        // the count, for example index 1 needs at least two actions, and the
                        // action's manager validates the remaining frames.
                        if (_model.Actions.Any())
                        {
                            var actions = _model.Actions.ToList();
                            var indexLocationFrame = locatingContext.Dequeue<IndexLocationFrame>();

                            return actions.Count > indexLocationFrame.Index && new HMIWindowActionLocationManager(actions[indexLocationFrame.Index]).IsLoactionValid(locatingContext);
                        }

                        return false;
                    }
                }
                if (idLocationFrame == WindowLocationTable.ProperitesTable.TimerPart)
                {
                    // The timer and data transmission managers get both the context and the
                    // getData callback.
                    return new TimerListLocationManager(_model.TimerList).TryGetData(
                        locatingContext, getData);
                }

                if (idLocationFrame == WindowLocationTable.ProperitesTable.DataTransmission)
                {
                    return new DataTransmissionListLocationManager(_model.DataTransmissionListInfo).TryGetData(
                        locatingContext, getData);
                }
            }

            throw new NotRecognizedLocationFrameException(id);
        }

        /// <summary>
        /// Forwards to the inherited IsLoactionValid; the window's factory uses this same entry
        /// point for component checkers.
        /// </summary>
        public bool CanLocate(Hmi.Locating.LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }
    }
}
