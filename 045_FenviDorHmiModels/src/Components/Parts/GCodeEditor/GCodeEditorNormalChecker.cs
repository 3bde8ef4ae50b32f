/*
 * Validates a G-code editor part: its enabled register addresses and its target PLC. Before the
 * address loop, it builds an id-to-name map of the project's address-capable devices and gets the
 * collection from AddressHelper.NeedIgnoredDevice. Each address is tested against both, so an
 * address on an ignored or absent device produces one resource-text error instead of the full
 * address check. The target PLC id must be non-empty and must appear in the same device map.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Rule;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using Torvoto.Obdetor.Commons.Collections;
using ICSharpCode.Core;

namespace FenviDor.Hmi.Models.Components.Parts.GCodeEditor
{
    public class GCodeEditorNormalChecker : IChecker
    {
        #region Fields (1)

        private readonly IGCodeEditorNormalModel _model;

        #endregion Fields

        #region Constructors (1)

        public GCodeEditorNormalChecker([NotNull] IGCodeEditorNormalModel model)
        {
            if (model == null) { throw new ArgumentNullException("model"); }
            this._model = model;
        }

        #endregion Constructors
        #region Methods (1)

        // Public Methods (1)

        public void Check(IRuleContext ruleContext, Location parentLocation)
        {
            if (ruleContext == null)
            {
                throw new ArgumentNullException("ruleContext");
            }

            if (parentLocation == null)
            {
                throw new ArgumentNullException("parentLocation");
            }

            //校验设备是否已经被删除
            var need = AddressHelper.NeedIgnoredDevice();
            var sr = HmiServices.ProjectService.CurrentProject.Services;
            var ds = sr.DeviceService.Devices;
            // Keyed by device id and rebuilt on every Check call from the current project's
            // services, so it reflects only the devices present at check time.
            var deviceNames = new ObservableDictionary<Guid, string>();
            foreach (var item in sr.DeviceService.GetDeviceItemsForAddress())
            {
                deviceNames.Add(item.Id.Value, item.Name);
            }
            foreach (var searchResult in new GCodeEditorNormalAddressProvider(this._model).GetAddresses(parentLocation))
            {
                // Frame index 5 is compared with the FileDownloadAddress table frame. Hits under
                // that frame, or with five or fewer frames, skip the device test and go straight
                // to the full check. Example: a path register hit whose device id is in the map
                // and not ignored goes to AddressUtils.Check. If that id is ignored or missing, an
                // error is reported at the parent location plus frame 5.
                if (searchResult.Location.Frames.Count > 5 && searchResult.Location.Frames[5] != GCodeEditorLocationTable.FileDownloadAddress)
                {
                    if (!need.Contains(searchResult.Address.DeviceId) && deviceNames.ContainsKey(searchResult.Address.DeviceId))
                    {
                        AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, true);
                    }
                    else
                    {
                        if (searchResult.Location.Frames.Count > 5)
                        {
                            ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.Models.HMI.AddressInfoError}"),
                                  parentLocation.AppendNew(searchResult.Location.Frames[5]));
                        }
                    }
                }
                else
                {
                    AddressUtils.Check(searchResult.Address, ruleContext, searchResult.Location, true);
                }

            }

            // An empty id and an id not found among the current devices both report the same
            // message at the TargetPLCValue frame. GCodeEditorNormalLocationManager resolves that
            // frame in exactly these two cases.
            if (this._model.TargetPLCId == Guid.Empty)
            {
                ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.G.code.The.target.PLC.cannot.be.empty}"),
                  parentLocation.AppendNew(GCodeEditorLocationTable.TargetPLCValue));
            }
            else
            {
                if (!deviceNames.ContainsKey(_model.TargetPLCId))
                {
                    ruleContext.AddErrorResult(StringParser.Parse("${res:FenviDor.G.code.The.target.PLC.cannot.be.empty}"),
                                   parentLocation.AppendNew(GCodeEditorLocationTable.TargetPLCValue));
                }
            }

        }

        #endregion Methods
    }
}
