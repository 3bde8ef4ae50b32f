/*
 * Converts an alert-and-event item model into an AlertEntry for the build. The item's
 * AlertAndEventType picks a numeric code that is OR-ed into wg38Ye5WVi. When a title is requested,
 * the text is resolved through the build context's text library. Which lookup is used depends on
 * two flags: whether the title is language independent, and isBuildDesityy. The private helper
 * serves one of those lookup paths, turning the title stored under key 1 into a text list.
 */
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Models.Components.Parts.AlertAndEventPart;
using System;

namespace App.AlertEvents
{
    internal static class AlertEventHelper
    {
        /// <summary>
        /// nodeModel must be an AlertAndEventItemModel, or the casts below throw
        /// InvalidCastException. item is only cast to BuildContext when includeTitle is true.
        /// </summary>
        public static AlertEntry BuildAlertEntry(this object nodeModel, object item, bool includeTitle, bool isBuildDesityy, bool isLanguageIndependent)
        {
            AlertEntry alertEntry = new AlertEntry();
            // Each listed type ORs its own code into wg38Ye5WVi. HandlingRequiredAlert ORs 0, so
            // it leaves the field as constructed.
            switch (GetAlertAndEventType(nodeModel))
            {
                case AlertAndEventTypes.NoHandlingRequiredAlert:
                    alertEntry.wg38Ye5WVi |= 15u;
                    break;
                case AlertAndEventTypes.HandlingRequiredAlert:
                    alertEntry.wg38Ye5WVi |= 0u;
                    break;
                case AlertAndEventTypes.ReturnablePopupAlert:
                    alertEntry.wg38Ye5WVi |= 7u;
                    break;
                case AlertAndEventTypes.NonReturnablePopupAlert:
                    alertEntry.wg38Ye5WVi |= 8u;
                    break;
                case AlertAndEventTypes.ReturnablePopUpWindowWithConfirmationFunction:
                    alertEntry.wg38Ye5WVi |= 9u;
                    break;
                case AlertAndEventTypes.NonReturnablePopUpWindowWithConfirmationFunction:
                    alertEntry.wg38Ye5WVi |= 1u;
                    break;
                case AlertAndEventTypes.ReturnablePopUpWindowWithoutConfirmationFunction:
                    alertEntry.wg38Ye5WVi |= 2u;
                    break;
                case AlertAndEventTypes.NoHandlingRequiredEvent:
                    alertEntry.wg38Ye5WVi |= 12u;
                    break;
                case AlertAndEventTypes.HandlingRequiredEvent:
                    alertEntry.wg38Ye5WVi |= 13u;
                    break;
                case AlertAndEventTypes.ReturnablePopupEvent:
                    alertEntry.wg38Ye5WVi |= 10u;
                    break;
                case AlertAndEventTypes.NonReturnablePopupEvent:
                    alertEntry.wg38Ye5WVi |= 11u;
                    break;
                case AlertAndEventTypes.ReturnablePopupEventWithConfirmationFunction:
                    alertEntry.wg38Ye5WVi |= 5u;
                    break;
                case AlertAndEventTypes.NonReturnablePopupEventWithConfirmationFunction:
                    alertEntry.wg38Ye5WVi |= 6u;
                    break;
                case AlertAndEventTypes.ReturnablePopupEventWithoutConfirmationFunction:
                    alertEntry.wg38Ye5WVi |= 3u;
                    break;
                case AlertAndEventTypes.NonReturnablePopupEventWithoutConfirmationFunction:
                    alertEntry.wg38Ye5WVi |= 4u;
                    break;
                case AlertAndEventTypes.RecordOnlyEvent:
                    alertEntry.wg38Ye5WVi |= 14u;
                    break;
                default:
                    // Any type value not listed above ends the build here. The type is read a
                    // second time so the message can include it.
                    throw new InvalidOperationException("报警与事件显示项目异常:" + GetAlertAndEventType(nodeModel).ToString());
            }
            if (includeTitle)
            {
                // The services container supplies the text library and the extra arguments used by
                // both title branches.
                BindingSourceModels.ServiceContainer services = (BindingSourceModels.ServiceContainer)((BuildContextModels.BuildContext)item).Services;
                ITextLibraryCore textLibrary = (ITextLibraryCore)services.yTI17eRTFT;
                if (!isLanguageIndependent)
                {
                    // When isBuildDesityy is set, the text is built from the TitleDescription
                    // dictionary plus two services values. Otherwise it is looked up by
                    // TitleDescriptionId.
                    alertEntry.oMm8Xhang8 = isBuildDesityy ? textLibrary.GetTStr(OjNlACuwWviDP1BfAQc.i9wFwZuFgb5xLrrMKTK.OfJX3wOpgN(((AlertAndEventItemModel)nodeModel).TitleDescription, services.Ixx1Nu0ZN0, services.viK1ktMs6J)) : textLibrary.GetTStr(((AlertAndEventItemModel)nodeModel).TitleDescriptionId);
                }
                else
                {
                    // The isBuildDesityy path passes services.Ixx1Nu0ZN0 to the helper, which
                    // casts it to ITextRecoderService. The other path asks for the
                    // language-independent string of TitleDescriptionId with a 0 argument and the
                    // context.
                    alertEntry.oMm8Xhang8 = isBuildDesityy ? textLibrary.GetTStr(TitleDescriptionOfIfExpression(nodeModel, services.Ixx1Nu0ZN0)) : textLibrary.GetLanguageIndependentTStr(((AlertAndEventItemModel)nodeModel).TitleDescriptionId, 0, (BuildContextModels.BuildContext)item);
                }
            }
            return alertEntry;
        }

        internal static AlertAndEventTypes GetAlertAndEventType(object nodeModel)
        {
            return ((AlertAndEventItemModel)nodeModel).AlertAndEventType;
        }

        #region Private Method

        /// <summary>
        /// The returned entry always has a LanguageTextList, even when no text is added.
        /// </summary>
        private static LocalizedTextEntry TitleDescriptionOfIfExpression(this object nodeModel, object item)
        {
            LocalizedTextEntry tDOfIfWithTitleList = new LocalizedTextEntry()
            {
                rLskgwa8un = new LanguageTextList()
            };
            // Only the title under key 1 is used. A missing key and a null value both give the
            // empty result below.
            string title = ((AlertAndEventItemModel)nodeModel).TitleDescription.ContainsKey(1) ? ((AlertAndEventItemModel)nodeModel).TitleDescription[1] : null;
            if (title == null)
            {
                return tDOfIfWithTitleList;
            }
            // The same title is added once per dictionary entry, so three entries yield three
            // identical items.
            for (int i = 0; i < ((AlertAndEventItemModel)nodeModel).TitleDescription.Count; i++)
            {
                ((ILanguageTextList<LocalizedEntry>)tDOfIfWithTitleList.rLskgwa8un).G55MD1llEB().Add(TextFactory.SCAnCwZcxA(title, (ITextRecoderService)item));
            }
            return tDOfIfWithTitleList;
        }
        #endregion
    }
}
