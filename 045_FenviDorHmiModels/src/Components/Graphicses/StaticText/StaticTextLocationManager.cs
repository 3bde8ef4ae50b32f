/*
 * Resolves a location path, such as those StaticTextChecker attaches to errors, back to the part
 * of a static text model it names, and can pass the found value to a callback. GetDataCore
 * dequeues frames from the LocatingContext one at a time. Tab frames choose normal settings,
 * display settings or lamp, and the normal tab then expects an identity frame naming a field.
 * Display settings, lamp and per-language font paths are handed to their own location managers
 * along with the rest of the queue. Unrecognised frames throw NotRecognizedLocationFrameException.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Components;
using FenviDor.Hmi.Components.Graphicses.StaticText;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Hmi.Models.Components.Graphicses.LampForClosedGraph;
using FenviDor.Hmi.Models.Font;
using FenviDor.Hmi.Models.Locating;
using FenviDor.Locating;

namespace FenviDor.Hmi.Models.Components.Graphicses.StaticText
{
    public class StaticTextLocationManager : LocationManager, ILocationChecker
    {
        private readonly IStaticTextModel _model;

        public StaticTextLocationManager([NotNull] IStaticTextModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }

            _model = model;
        }

        public bool CanLocate(LocatingContext locatingContext)
        {
            return IsLoactionValid(locatingContext);
        }

        protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
        {
            if (locatingContext == null)
            {
                throw new ArgumentNullException("locatingContext");
            }

            var frame = locatingContext.Dequeue();
            var tabItemFrame = frame as TabItemLocationFrame;
            if (tabItemFrame != null)
            {
                if (tabItemFrame == StaticTextLocationTable.NormalFrame)
                {
                    var identityLocationFrame = locatingContext.Dequeue<IdentityLocationFrame>();
                    if (identityLocationFrame == StaticTextLocationTable.Normal.TextLibItem ||
                        identityLocationFrame == StaticTextLocationTable.Normal.TextLibStatus)
                    {
                        // For text library and label fields the callback receives the component's
                        // Comment, and only when that field's source type is the active one. The
                        // path counts as located either way.
                        if (_model.NormalInfo.UsingType == StaticTextUsingType.TextLib &&
                            getData != null)
                        {
                            getData.Invoke(_model.Comment);
                        }

                        return true;
                    }

                    if (identityLocationFrame == StaticTextLocationTable.Normal.TbTextLibContent)
                    {
                        if (_model.NormalInfo.UsingType == StaticTextUsingType.Label &&
                            getData != null)
                        {
                            getData.Invoke(_model.Comment);
                        }

                        return true;
                    }

                    if (identityLocationFrame == StaticTextLocationTable.Normal.Font)
                    {
                        // A font path without a language frame stops at the Font field and counts
                        // as located. With a language frame, its index is the language serial
                        // number, and the entry whose LanguageSN matches has its font style
                        // located further. If no entry matches, or the entry has no font style,
                        // false is returned.
                        if (locatingContext.HasFrame)
                        {
                            int languageId = locatingContext.Dequeue<IndexLocationFrame>().Index;
                            var staticTextContentModel = _model.NormalInfo.StaticTextContentInfos.FirstOrDefault(t => t.LanguageSN == languageId);
                            var newFontWithFontStyleData = staticTextContentModel?.FontStyleInfo;
                            if (newFontWithFontStyleData == null)
                            {
                                return false;
                            }

                            return new NewFontWithFontStyleLocationManager(newFontWithFontStyleData).TryGetData(locatingContext, getData);
                        }
                        return true;
                    }

                    if (identityLocationFrame == StaticTextLocationTable.Normal.StringTableContent)
                    {
                        // This field is located only while the string table is the active source,
                        // and no data is passed to the callback.
                        return _model.NormalInfo.UsingType == StaticTextUsingType.StringTable;
                    }

                    throw new NotRecognizedLocationFrameException(identityLocationFrame);
                }

                if (tabItemFrame == StaticTextLocationTable.DisplayInfo)
                {
                    var displaySettingModel = _model.DisplaySetting;
                    return new DisplaySettingLocationManager(displaySettingModel).TryGetData(locatingContext,
                        getData);
                }

                if (tabItemFrame == StaticTextLocationTable.Lamp)
                {
                    var lampForClosedModel = _model.Lamp;
                    return new LampForClosedLocationManager(lampForClosedModel).TryGetData(locatingContext, getData);
                }
            }

            // A top-level Comment identity frame, outside any tab, hands the Comment to the
            // callback.
            if (frame as IdentityLocationFrame == ComponentBaseModel.LocationTable.Comment)
            {
                if (getData != null) getData.Invoke(_model.Comment);
                return true;
            }

            throw new NotRecognizedLocationFrameException(tabItemFrame);
        }
    }
}
