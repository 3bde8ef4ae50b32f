/*
 * Converts one alert-and-event item model into an OperateLogRow for display. The item's
 * AlertAndEventType enum value is mapped to a fixed integer code on the row, and, when
 * internationalisation is on, the row's Description is filled from the I18N service held in the
 * build context.
 */
using System;

using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.EditDatas;
using FenviDor.Hmi.Models.Components.GraphicModels.AlertAndEvent;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;

namespace AlertAndEventDisplay
{
    internal static class AlertAndEventExtensions
    {
        #region Methods

        /// <summary>
        /// The method is declared on object, so callers must pass an AlertAndEventItemModel and a
        /// ServiceContext whose Services is a ConfigModels.ServiceContainer. Any other argument
        /// type fails with InvalidCastException at the first cast that touches it.
        /// </summary>
        public static OperateLogRow ToDisplayItem(this object alertAndEventItem, object buildContext, bool isSupportI18n
            , bool forceLanguage)
        {
            var part = new OperateLogRow();
            // Each handled enum value ORs its own code into the new row's field; for example,
            // YellowOn ORs 12. RedBlink ORs 0 and so leaves the field as the row was constructed.
            switch (((AlertAndEventItemModel)alertAndEventItem).AlertAndEventType)
            {
                case AlertAndEventTypes.RedBlink:
                    part.AlertAndEventType |= 0;
                    break;
                case AlertAndEventTypes.RedFlash:
                    part.AlertAndEventType |= 7;
                    break;
                case AlertAndEventTypes.RedOff:
                    part.AlertAndEventType |= 8;
                    break;
                case AlertAndEventTypes.RedOn:
                    part.AlertAndEventType |= 9;
                    break;
                case AlertAndEventTypes.YellowBlink:
                    part.AlertAndEventType |= 1;
                    break;
                case AlertAndEventTypes.YellowFlash:
                    part.AlertAndEventType |= 2;
                    break;
                case AlertAndEventTypes.YellowOn:
                    part.AlertAndEventType |= 12;
                    break;
                case AlertAndEventTypes.GreenBlink:
                    part.AlertAndEventType |= 13;
                    break;
                case AlertAndEventTypes.GreenFlash:
                    part.AlertAndEventType |= 10;
                    break;
                case AlertAndEventTypes.GreenOff:
                    part.AlertAndEventType |= 11;
                    break;
                case AlertAndEventTypes.GreenOn:
                    part.AlertAndEventType |= 5;
                    break;
                case AlertAndEventTypes.WhiteBlink:
                    part.AlertAndEventType |= 6;
                    break;
                case AlertAndEventTypes.WhiteFlash:
                    part.AlertAndEventType |= 3;
                    break;
                case AlertAndEventTypes.WhiteOff:
                    part.AlertAndEventType |= 4;
                    break;
                // Any type not listed above, including unknown numeric enum values, throws, with
                // the offending value in the message.
                default:
                    throw new InvalidOperationException("报警与事件显示项目异常:" + ((AlertAndEventItemModel)alertAndEventItem).AlertAndEventType);
            }
            // When this is false, Description is not assigned and keeps whatever value
            // OperateLogRow starts with.
            if (isSupportI18n)
            {
                // With forceLanguage, the text key is built from TitleDescription and the
                // container's MultilangLang through MultilangTextHelper; otherwise, the stored
                // TitleDescriptionId is looked up directly.
                part.Description = forceLanguage ? ((ConfigModels.ServiceContainer)((ServiceContext)buildContext).Services)
                        .I18NService.GetTStr(MultilangTextHelper.GetTextKey(((AlertAndEventItemModel)alertAndEventItem).TitleDescription
                            , ((ConfigModels.ServiceContainer)((ServiceContext)buildContext).Services).MultilangLang)) : 
                    ((ConfigModels.ServiceContainer)((ServiceContext)buildContext).Services)
                        .I18NService.GetTStr(((AlertAndEventItemModel)alertAndEventItem).TitleDescriptionId);
            }
            return part;
        }

        #endregion
    }
}
