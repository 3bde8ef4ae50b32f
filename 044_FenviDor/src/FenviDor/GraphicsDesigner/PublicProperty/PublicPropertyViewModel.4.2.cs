/*
 * Applies the values entered in a shared property dialog to every graphic selected in the
 * designer, then closes the dialog with a positive result. FunOk first re-checks IsOkEnabled and
 * does nothing when it is false. Otherwise it walks GetSelectedGraphics and sends each graphic
 * down a long chain of type tests; the first matching type decides which steps run: font style
 * changes for a few kinds, position and size, display conditions, and a width rewrite. Each step
 * is gated by a visibility string compared with "Visible" and, for fonts and conditions, by a flag
 * read from Model. After the loop the current language serial number is stored and TryClose(true)
 * ends the dialog.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.AlertAndEventPart;
using FenviDor.Components.Parts.BarPart;
using FenviDor.Components.Parts.CanvasComponentPart;
using FenviDor.Components.Parts.DataBlockPart;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.Components.Parts.FileBrowserPart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Components.Parts.MediaPlayerPart;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.Components.Parts.MovePart;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.OperateLogPart;
using FenviDor.Components.Parts.PDFPart;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.Components.Parts.PopupWindowPart;
using FenviDor.Components.Parts.QRCodePart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Components.Parts.TouchSourcePart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.Components.Parts.UserRightsBrowserPart;
using FenviDor.Components.Parts.VNCClientPart;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.Hmi.Components.Parts.Tag;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.Hmi.Models.Font;
using FenviDor.View;
using VisibilityType = FenviDor.Hmi.Components.Graphicses.VisibilityType;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// OK handler for the dialog. When IsOkEnabled is false it returns without changing
        /// anything. Otherwise it changes the selected graphics directly and then closes the
        /// dialog. A graphic whose type matches none of the tests passes through the loop
        /// unchanged, and no error is raised for it. Every branch reads the same Model, so a
        /// multi-selection receives identical values: selecting three graphics and entering X "100"
        /// puts all three at X = 100, and each field left empty keeps each graphic's own value.
        /// </summary>
        public void FunOk()
        {
            // A change notification for IsOkEnabled is raised before the property is read.
            // Anything bound to it therefore refreshes at the moment OK is pressed, and the test
            // below reads the property in the same call.
            NotifyOfPropertyChange(() => IsOkEnabled);
            if (!IsOkEnabled)
            {
                // Returning here changes no graphic and skips TryClose, so this method leaves the
                // dialog open and no language serial number is stored.
                return;
            }
            // The selection is read once per call. Each element is tried against the type tests
            // below in order. The as operator also succeeds for subclasses, so a graphic is
            // handled by the first listed type it can be cast to. Moving a test earlier or later
            // can therefore change which branch a derived type takes.
            foreach (var graphic in GetSelectedGraphics())
            {
                // Switches are one of two kinds whose font step walks tag statuses; Move is the
                // other. The text styles sit per language inside each status, so one selected
                // switch can have many style objects updated.
                var switchInfo = graphic as SwitchInfo;
                if (switchInfo != null)
                {
                    // The font step comes first for a switch, before position and display
                    // settings, and runs only when Model's modify-font flag is set. Each style
                    // object then follows this table: font style in use and library field visible
                    // opens the style and sets the library name; in use with the library field
                    // hidden leaves it alone; not in use with the font field visible closes the
                    // style; not in use with the font field hidden leaves it alone.
                    if (GetUseModifyFont(Model))
                    {
                        // Every status of the tag returned for this switch is visited. Only
                        // TagStatusData statuses carry language items, so the check below passes
                        // over other status types without change.
                        foreach (var itemStatus in GetSwitchNewTag(switchInfo)?.Statuses)
                        {
                            var tagStatusData = itemStatus as TagStatusData;
                            if (tagStatusData != null)
                            {
                                // The loop bound comes from GetTagStatusLanguageCount and is
                                // evaluated again on every pass. The indexer below reads the same
                                // items cast to Collection<TagStatusLanguageData>, so i runs from
                                // 0 to count minus one over that collection. With two languages,
                                // the style objects at index 0 and index 1 are updated.
                                for (int i = 0; i < GetTagStatusLanguageCount(GetTagStatusItems(tagStatusData)); i++)
                                {
                                    // Both casts are direct. An items object that is not a
                                    // Collection<TagStatusLanguageData>, or a style object that is
                                    // not NewFontWithFontStyleData, throws InvalidCastException.
                                    // That ends FunOk before TryClose, and graphics already
                                    // handled keep their changes.
                                    var textContent = (NewFontWithFontStyleData)GetTagFontStyleInfo(((Collection<TagStatusLanguageData>)GetTagStatusItems(tagStatusData))[i]);
                                    if (GetUseFontStyle(Model))
                                    {
                                        // FontLibraryVisibility is a string compared with the name
                                        // of Visibility.Visible, which is "Visible". Any other
                                        // text, such as "Collapsed" or "Hidden", skips both
                                        // assignments even when font style use is on.
                                        if (FontLibraryVisibility == Visibility.Visible.ToString())
                                        {
                                            textContent.IsOpenFontStyle = true;
                                            // GetFontStyleName is called again for each language
                                            // item, so every item of every status on this switch
                                            // receives the same library name taken from Model.
                                            textContent.LibraryName = GetFontStyleName(Model);
                                        }
                                    }
                                    else if (FontVisibility == Visibility.Visible.ToString())
                                    {
                                        // Only IsOpenFontStyle is cleared here. LibraryName keeps
                                        // whatever value it already held, so turning the style
                                        // back on later without a new name would find the old one.
                                        textContent.IsOpenFontStyle = false;
                                    }
                                }
                            }
                        }
                    }
                    // Position and size are applied only when PositionVisibility is "Visible". The
                    // four fields are then applied independently: X "" with Width "80" keeps the
                    // switch's X and sets its width to 80.
                    if (this.PositionVisibility == Visibility.Visible.ToString())
                    {
                        // The emptiness test reads the value through GetPositionX(Model), while
                        // the parse below reads Model.X directly.
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            // Parsing uses the current culture, so the decimal separator follows
                            // the machine settings. Under en-US "12.5" gives 12.5. Under de-DE
                            // "12,5" gives 12.5, while "12.5" gives 125 because the dot is a group
                            // separator there. Text that is not a number throws FormatException,
                            // and nothing in this method catches it.
                            switchInfo.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            // Y is applied after X. If the Y text fails to parse, X has already
                            // changed on this graphic. Graphics handled earlier in the loop also
                            // keep all their changes, because nothing rolls them back.
                            switchInfo.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            // The width set here is the value the rewrite at the end of the branch
                            // starts from. A width field of "150" ends as 150 after passing
                            // through 151.
                            switchInfo.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            // The default number styles accept white space around the number, a
                            // leading sign and an exponent. So " 40 " gives 40, "-5" gives -5 and
                            // "1e2" gives 100. No range check is made on any of the four values,
                            // so negative or zero sizes are stored as parsed.
                            switchInfo.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // Display conditions need two things: DisplaySetVisibility equal to "Visible"
                    // and Model's display-condition flag set. If either is missing, the switch
                    // keeps its existing DisplaySetting object untouched.
                    if (this.DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // Clearing the display-condition flag does not remove a condition the
                        // switch already has. It only skips writing a new one.
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            // SaveConditionControl is called again for each graphic from the same
                            // settings, not once before the loop. Its result is cast directly to
                            // ConditionControlDto, so any other return type throws
                            // InvalidCastException.
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            // The three Show flags are forced to false only when the condition is
                            // effective forever. For any other Effective value they keep what
                            // SaveConditionControl produced.
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                // A condition with no tag skips the clearing, so a forever
                                // condition without TagInfo is stored as returned.
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // The assignment replaces the switch's DisplaySetting with a new
                            // ConditionControlData built from the DTO. Nothing from the previous
                            // setting is merged in.
                            switchInfo.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // The width is written one higher and then back to the value read here, so the
                    // final width equals the width after the position step: 120 becomes 121, then
                    // 120 again. Both writes are real changes to Width, so any setter logic or
                    // change notification tied to Width runs even when the dialog left the width
                    // as it was.
                    var width = switchInfo.Width;
                    switchInfo.Width = width + 1;
                    switchInfo.Width = width;
                    // continue goes straight to the next graphic, so none of the later type tests
                    // are evaluated for a switch.
                    continue;
                }

                // Numeric chars keep one text style in their Style property rather than one per
                // language and status. Their font step is therefore a single object update instead
                // of a nested loop.
                var numericChar = graphic as NumericCharInfo;
                if (numericChar != null)
                {
                    // The same four-way table as for switches applies, here to numericChar.Style.
                    // Style is dereferenced without a null test, so a numeric char with no Style
                    // throws NullReferenceException whenever font modification is on.
                    if (GetUseModifyFont(Model))
                    {
                        if (GetUseFontStyle(Model))
                        {
                            // With font style use on and the library field showing anything but
                            // "Visible", the numeric char's style stays exactly as it was.
                            if (this.FontLibraryVisibility == Visibility.Visible.ToString())
                            {
                                numericChar.Style.IsOpenFontStyle = true;
                                numericChar.Style.LibraryName = GetFontStyleName(Model);
                            }
                        }
                        else if (this.FontVisibility == Visibility.Visible.ToString())
                        {
                            // Closing the style leaves Style.LibraryName unchanged, the same as
                            // for switches.
                            numericChar.Style.IsOpenFontStyle = false;
                        }
                    }
                    // The position values come from the same Model used for every other graphic in
                    // the selection. A switch and a numeric char selected together therefore end
                    // with the same X, Y, Width and Height for each field that was filled in.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            // Under en-US a comma is a group separator and group sizes are not
                            // checked, so "1,5" parses as 15, not 1.5. The text must suit the
                            // current culture for the intended value to arrive.
                            numericChar.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            numericChar.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            numericChar.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            numericChar.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // Numeric chars use the condition-control route: save, cast to the DTO, clear
                    // the tag flags for a forever condition, and wrap the result in
                    // ConditionControlData.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            // The settings passed to SaveConditionControl are read from Model
                            // through GetSettings and GetConditionControl each time, so every
                            // graphic in the selection gets a condition built from the same input.
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // Like the switch, the numeric char's previous DisplaySetting is
                            // dropped in favour of the newly built one.
                            numericChar.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // The rewrite still runs for a numeric char whose width field was left empty,
                    // so Width changes twice even when the dialog changed nothing else: with width
                    // 64 the writes are 65 and then 64.
                    var width = numericChar.Width;
                    numericChar.Width = width + 1;
                    numericChar.Width = width;
                    // Past this point, only graphics that are neither switches nor numeric chars
                    // reach the next test.
                    continue;
                }
                // Switch changes have no font step here, even with the modify-font flag set. Only
                // position, size and display conditions are applied to them.
                var switchChange = graphic as SwitchChangeInfo;
                if (switchChange != null)
                {
                    // When PositionVisibility is anything other than "Visible", none of the four
                    // fields is read for a switch change, even if they hold valid numbers.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            switchChange.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            switchChange.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            // Hexadecimal text is not accepted by the default float styles, so
                            // "0x10" throws FormatException rather than giving 16.
                            switchChange.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            switchChange.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // The display-condition step is skipped entirely when the flag is off, so a
                    // switch change keeps whatever condition it had.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            // The cast succeeds only when SaveConditionControl returns a
                            // ConditionControlDto. This route assumes the same return type for
                            // every kind that uses it.
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // The DTO is wrapped after the flag clearing, so for a forever
                            // condition the cleared flags are part of what the switch change
                            // stores.
                            switchChange.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // Width is read after the optional width change above, so the rewrite never
                    // restores an older width. Width 90 with the field "200" gives 200, 201, then
                    // 200.
                    var width = switchChange.Width;
                    switchChange.Width = width + 1;
                    switchChange.Width = width;
                    // A switch change leaves the loop body here without reaching any later test.
                    continue;
                }
                // Single selectors have the same branch shape as switch changes: no font step,
                // then position, display condition and width rewrite.
                var singleSelector = graphic as SingleSelectorInfo;
                if (singleSelector != null)
                {
                    // Decimal input is kept as a double. Under en-US, X "10.5" with Y empty sets X
                    // to 10.5 and leaves Y as it was.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            // A leading plus sign is allowed, so "+7" gives 7. A trailing sign
                            // such as "7-" is not part of the default styles and throws
                            // FormatException.
                            singleSelector.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            singleSelector.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            singleSelector.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            singleSelector.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // Display conditions for a single selector follow the condition-control route,
                    // gated by the same two checks as every branch that writes a condition.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            // For a single selector, the DTO returned here is the object whose
                            // TagInfo may be changed below before it is wrapped.
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // The single selector receives a new ConditionControlData. Its old
                            // display setting is not kept.
                            singleSelector.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // Height is not rewritten, only Width. A single selector whose height was set
                    // from the dialog keeps that height with no extra writes.
                    var width = singleSelector.Width;
                    singleSelector.Width = width + 1;
                    singleSelector.Width = width;
                    // Graphics still unmatched continue to the file browser test.
                    continue;
                }
                // File browsers receive the common treatment: position and size, condition-control
                // display setting, width rewrite. No font step is made for them.
                var fileBrowser = graphic as FileBrowserInfo;
                if (fileBrowser != null)
                {
                    // For a file browser each field is tested on its own, so filling only Height
                    // "300" changes nothing but the height.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            fileBrowser.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            fileBrowser.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            fileBrowser.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        // Parentheses around a number are not allowed by the default styles, so
                        // "(300)" throws FormatException instead of giving -300.
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            fileBrowser.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // Both the visibility string and Model's flag are read afresh for each
                    // graphic. Their values cannot change inside this loop, so every matched
                    // graphic sees the same answer.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            // The forever test compares against EffectiveTypeDto.Forever only.
                            // Every other Effective value leaves the tag flags of the file
                            // browser's condition as produced.
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // Each file browser gets its own ConditionControlData from its own
                            // call to SaveConditionControl.
                            fileBrowser.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // The file browser width is written twice here. With width 0 the writes are 1
                    // and then 0, so the rewrite also runs for zero-width graphics.
                    var width = fileBrowser.Width;
                    fileBrowser.Width = width + 1;
                    fileBrowser.Width = width;
                    // Later type tests are not tried for a file browser.
                    continue;
                }
                // User rights browsers receive the same three steps as file browsers, in the same
                // order.
                var userRightsBrowser = graphic as UserRightsBrowserInfo;
                if (userRightsBrowser != null)
                {
                    // The position step for a user rights browser sees the same Model values as
                    // the other graphics processed in this call.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            userRightsBrowser.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            userRightsBrowser.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            // A lone decimal separator such as "." under en-US has no digits and
                            // throws FormatException. The height field below and the graphics
                            // after this one are then never reached.
                            userRightsBrowser.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            userRightsBrowser.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // Leaving the display-condition checkbox off keeps each user rights browser's
                    // current condition, even when the settings panel is visible.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            // When the condition is not forever, for example any other
                            // EffectiveTypeDto value, the user rights browser gets the tag flags
                            // exactly as SaveConditionControl set them.
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // The previous DisplaySetting reference on the user rights browser is
                            // replaced, not updated field by field.
                            userRightsBrowser.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // The rewrite follows both position and display steps, so it is the last write
                    // to the user rights browser in this call.
                    var width = userRightsBrowser.Width;
                    userRightsBrowser.Width = width + 1;
                    userRightsBrowser.Width = width;
                    // continue ends handling of the user rights browser.
                    continue;
                }
                // Bars share the common route: no font step, then position, display condition and
                // width rewrite.
                var bar = graphic as BarInfo;
                if (bar != null)
                {
                    // A bar is repositioned only when the position group of the dialog reports
                    // "Visible". When it is hidden, the entered numbers are ignored.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            bar.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            bar.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            bar.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        // An exponent with a negative power is accepted, so "1e-1" gives 0.1 for
                        // the bar's height.
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            bar.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // Display conditions for a bar also require the display-condition flag. The
                    // group being visible is not enough on its own.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                // A TagInfo that is null skips the three assignments, so a bar
                                // whose forever condition has no tag is stored without change to
                                // any Show flag.
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // The ConditionControlData stored on the bar is built from the DTO
                            // after the forever handling.
                            bar.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // For a bar, width 45.5 is written as 46.5 and then back to 45.5. Fractional
                    // widths survive the rewrite because 1 is added to and then replaced by the
                    // same double.
                    var width = bar.Width;
                    bar.Width = width + 1;
                    bar.Width = width;
                    // The bar branch ends here; meters and later kinds are tested only for
                    // graphics that are not bars.
                    continue;
                }
                // Meters are handled with the same three steps as bars.
                var meter = graphic as MeterInfo;
                if (meter != null)
                {
                    // Under de-DE, entering "250,75" for a meter's X gives 250.75, and "1.000"
                    // gives 1000.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            meter.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            meter.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            meter.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            // The meter's height is the last field applied in the position step. A
                            // parse failure in an earlier field stops the method before this line.
                            meter.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // The display-condition step for a meter runs after its position step, so a
                    // failure while parsing position text prevents the condition from being
                    // written.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            // The same GetSettings(Model) object feeds SaveConditionControl for
                            // every meter in the selection.
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // The meter's new ConditionControlData replaces any earlier one
                            // entirely.
                            meter.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // Even with the position group hidden, the meter's width is still written
                    // twice at this point.
                    var width = meter.Width;
                    meter.Width = width + 1;
                    meter.Width = width;
                    // A meter leaves the loop body here.
                    continue;
                }
                // Pie charts are the last kind reached through a continue-based test. From here
                // the chain uses nested else blocks, which reach the end of the loop body in the
                // same way, so the order of tests is still what decides the branch.
                var pieChart = graphic as PieChartInfo;
                if (pieChart != null)
                {
                    // The pie chart position step takes the same four fields. A width of "0" is
                    // accepted and stored as 0.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                        {
                            pieChart.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                        {
                            pieChart.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                        {
                            pieChart.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                        }
                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                        {
                            pieChart.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                        }
                    }
                    // Pie charts take the condition-control route for display settings.
                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        if (GetUseDisplayCondition(Model))
                        {
                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                            {
                                if (conditionControlDto.TagInfo != null)
                                {
                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                    conditionControlDto.TagInfo.ShowActTag = false;
                                }
                            }
                            // A pie chart's previous DisplaySetting is replaced by the new wrapped
                            // DTO.
                            pieChart.DisplaySetting = new ConditionControlData(conditionControlDto);
                        }
                    }
                    // No continue follows the pie chart's rewrite. The else block below is skipped
                    // because the test above matched, so the next graphic starts the chain again
                    // from the switch test.
                    var width = pieChart.Width;
                    pieChart.Width = width + 1;
                    pieChart.Width = width;
                }
                else
                {
                    // Disk curves are reached only when none of the nine earlier tests matched.
                    // They get position, condition-control display setting and the width rewrite.
                    var diskCurve = graphic as DiskCurveInfo;
                    if (diskCurve != null)
                    {
                        // Whitespace-only text is passed to the parser only if IsNullOrEmptyString
                        // reports it as non-empty, and the parser throws FormatException for it.
                        if (PositionVisibility == Visibility.Visible.ToString())
                        {
                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                            {
                                diskCurve.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                            }
                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                            {
                                diskCurve.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                            }
                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                            {
                                diskCurve.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                            }
                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                            {
                                diskCurve.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                            }
                        }
                        // The disk curve display step follows the same save, forever check and
                        // wrap sequence as the charts before it.
                        if (DisplaySetVisibility == Visibility.Visible.ToString())
                        {
                            if (GetUseDisplayCondition(Model))
                            {
                                ConditionControlDto conditionControlDto = new ConditionControlDto();
                                conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                {
                                    if (conditionControlDto.TagInfo != null)
                                    {
                                        conditionControlDto.TagInfo.ShowNullTag = false;
                                        conditionControlDto.TagInfo.ShowInvalidTag = false;
                                        conditionControlDto.TagInfo.ShowActTag = false;
                                    }
                                }
                                // The disk curve gets its own new ConditionControlData instance
                                // from the constructor call.
                                diskCurve.DisplaySetting = new ConditionControlData(conditionControlDto);
                            }
                        }
                        // Disk curve width 300 is written as 301 and then 300.
                        var width = diskCurve.Width;
                        diskCurve.Width = width + 1;
                        diskCurve.Width = width;
                    }
                    else
                    {
                        // Trend charts take the same route as disk curves.
                        var trendChart = graphic as TrendChartInfo;
                        if (trendChart != null)
                        {
                            // For a trend chart, "NaN" under en-US parses to double.NaN and is
                            // stored as is. The rewrite then writes NaN + 1, which is still NaN.
                            if (PositionVisibility == Visibility.Visible.ToString())
                            {
                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                {
                                    trendChart.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                }
                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                {
                                    trendChart.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                }
                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                {
                                    trendChart.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                }
                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                {
                                    trendChart.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                }
                            }
                            // Trend charts get display conditions only when both gates pass,
                            // exactly as for disk curves.
                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                            {
                                if (GetUseDisplayCondition(Model))
                                {
                                    ConditionControlDto conditionControlDto = new ConditionControlDto();
                                    conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                    if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                    {
                                        if (conditionControlDto.TagInfo != null)
                                        {
                                            conditionControlDto.TagInfo.ShowNullTag = false;
                                            conditionControlDto.TagInfo.ShowInvalidTag = false;
                                            conditionControlDto.TagInfo.ShowActTag = false;
                                        }
                                    }
                                    // The trend chart's DisplaySetting is replaced by the new
                                    // object.
                                    trendChart.DisplaySetting = new ConditionControlData(conditionControlDto);
                                }
                            }
                            // The trend chart rewrite writes the width one higher and then the
                            // value read here, so the stored width is unchanged by these two
                            // writes.
                            var width = trendChart.Width;
                            trendChart.Width = width + 1;
                            trendChart.Width = width;
                        }
                        else
                        {
                            // XY charts follow trend charts in the chain and receive the same
                            // three steps.
                            var xyChart = graphic as XYChartInfo;
                            if (xyChart != null)
                            {
                                // XY chart coordinates come from Model.X and Model.Y as parsed
                                // text. A currency symbol such as "$5" is outside the default
                                // styles and throws FormatException.
                                if (PositionVisibility == Visibility.Visible.ToString())
                                {
                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                    {
                                        xyChart.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                    }
                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                    {
                                        xyChart.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                    }
                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                    {
                                        xyChart.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                    }
                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                    {
                                        xyChart.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                    }
                                }
                                // XY chart display conditions use the condition-control DTO, the
                                // same as trend charts.
                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                {
                                    if (GetUseDisplayCondition(Model))
                                    {
                                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                                        conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                        if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                        {
                                            if (conditionControlDto.TagInfo != null)
                                            {
                                                conditionControlDto.TagInfo.ShowNullTag = false;
                                                conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                conditionControlDto.TagInfo.ShowActTag = false;
                                            }
                                        }
                                        // The previous display setting of the XY chart is dropped.
                                        xyChart.DisplaySetting = new ConditionControlData(conditionControlDto);
                                    }
                                }
                                // With the XY chart's width field left empty, the rewrite starts
                                // from its existing width; 512 becomes 513 and then 512.
                                var width = xyChart.Width;
                                xyChart.Width = width + 1;
                                xyChart.Width = width;
                            }
                            else
                            {
                                // Data blocks are the last kind before scales that use the
                                // condition-control route, and they have no font step.
                                var dataBlock = graphic as DataBlockInfo;
                                if (dataBlock != null)
                                {
                                    // The data block position step parses each non-empty field
                                    // with the current culture, one field at a time.
                                    if (PositionVisibility == Visibility.Visible.ToString())
                                    {
                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                        {
                                            dataBlock.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                        }
                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                        {
                                            dataBlock.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                        }
                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                        {
                                            dataBlock.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                        }
                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                        {
                                            dataBlock.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                        }
                                    }
                                    // The two display gates are checked in order; the Model flag
                                    // is read only when the visibility string is "Visible".
                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                    {
                                        if (GetUseDisplayCondition(Model))
                                        {
                                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                            {
                                                if (conditionControlDto.TagInfo != null)
                                                {
                                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                    conditionControlDto.TagInfo.ShowActTag = false;
                                                }
                                            }
                                            // The data block's DisplaySetting becomes a fresh
                                            // ConditionControlData.
                                            dataBlock.DisplaySetting = new ConditionControlData(conditionControlDto);
                                        }
                                    }
                                    // The data block is written twice on Width here regardless of
                                    // which dialog groups were visible.
                                    var width = dataBlock.Width;
                                    dataBlock.Width = width + 1;
                                    dataBlock.Width = width;
                                }
                                else
                                {
                                    // Scales use a different display route: the settings object is
                                    // cast to DisplaySettingsWithoutPositionData and converted by
                                    // BuildDisplaySettingInfo instead of going through
                                    // SaveConditionControl.
                                    var iScale = graphic as ScaleInfo;
                                    if (iScale != null)
                                    {
                                        // The scale position step behaves like every other: only
                                        // non-empty fields are parsed and assigned.
                                        if (PositionVisibility == Visibility.Visible.ToString())
                                        {
                                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                                            {
                                                iScale.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                            }
                                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                                            {
                                                iScale.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                            }
                                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                            {
                                                iScale.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                            }
                                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                            {
                                                iScale.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                            }
                                        }
                                        // For a scale, the display step writes a new setting when
                                        // both gates pass. It has no tag flag clearing of any
                                        // kind, unlike the shapes further down.
                                        if (DisplaySetVisibility == Visibility.Visible.ToString())
                                        {
                                            // The display-condition flag gates whether the scale's
                                            // DisplaySetting is replaced at all.
                                            if (GetUseDisplayCondition(Model))
                                            {
                                                // The direct cast throws InvalidCastException when
                                                // GetSettings returns any other type, which would
                                                // stop the loop at this scale.
                                                var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                // Whatever BuildDisplaySettingInfo returns is stored
                                                // on the scale, and nothing is done to its TagInfo
                                                // afterwards.
                                                iScale.DisplaySetting = BuildDisplaySettingInfo(pp);
                                            }
                                        }
                                        // The scale rewrite is the same width-plus-one then
                                        // original-width sequence; a width of 12 goes 13 then 12.
                                        var width = iScale.Width;
                                        iScale.Width = width + 1;
                                        iScale.Width = width;
                                    }
                                    else
                                    {
                                        // Tables use the BuildDisplaySettingInfo route and then
                                        // clear tag flags when the resulting setting is visible.
                                        var table = graphic as TableInfo;
                                        if (table != null)
                                        {
                                            // The table position step runs before any display
                                            // change, as in every branch.
                                            if (PositionVisibility == Visibility.Visible.ToString())
                                            {
                                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                {
                                                    table.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                }
                                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                {
                                                    table.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                }
                                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                {
                                                    table.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                }
                                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                {
                                                    table.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                }
                                            }
                                            // Table display conditions are gated by the same
                                            // visibility string and Model flag.
                                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                                            {
                                                if (GetUseDisplayCondition(Model))
                                                {
                                                    // GetSettings(Model) is cast straight to
                                                    // DisplaySettingsWithoutPositionData for the table
                                                    // as well.
                                                    var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                    // The table's DisplaySetting is replaced first and
                                                    // then examined, so the checks below read the new
                                                    // setting, not the old one.
                                                    table.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                    // For tables the trigger is Visibility ==
                                                    // VisibilityType.Visible on the built setting, not a
                                                    // forever Effective value. DisplaySetting is read
                                                    // without a null test here, so a null result from
                                                    // BuildDisplaySettingInfo throws
                                                    // NullReferenceException.
                                                    if (table.DisplaySetting.Visibility == VisibilityType.Visible)
                                                    {
                                                        // A visible setting without TagInfo keeps its Show
                                                        // flags untouched because there is no tag to change.
                                                        if (table.DisplaySetting.TagInfo != null)
                                                        {
                                                            table.DisplaySetting.TagInfo.ShowNullTag = false;
                                                            table.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                            table.DisplaySetting.TagInfo.ShowActTag = false;
                                                        }
                                                    }
                                                }
                                            }
                                            // Table width 400 is written as 401 and back to 400
                                            // after the display step.
                                            var width = table.Width;
                                            table.Width = width + 1;
                                            table.Width = width;
                                        }
                                        else
                                        {
                                            // Sliding graphics return to the condition-control
                                            // route and get no font step.
                                            var slidingInfo = graphic as SlidingInfo;
                                            if (slidingInfo != null)
                                            {
                                                // For a sliding graphic, entering the same X as
                                                // before still assigns it. The parse result is
                                                // written whether or not it differs.
                                                if (PositionVisibility == Visibility.Visible.ToString())
                                                {
                                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                    {
                                                        slidingInfo.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                    }
                                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                    {
                                                        slidingInfo.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                    }
                                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                    {
                                                        slidingInfo.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                    }
                                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                    {
                                                        slidingInfo.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                    }
                                                }
                                                // Sliding graphics need both gates, like the kinds
                                                // before them.
                                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                {
                                                    if (GetUseDisplayCondition(Model))
                                                    {
                                                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                        conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                        if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                        {
                                                            if (conditionControlDto.TagInfo != null)
                                                            {
                                                                conditionControlDto.TagInfo.ShowNullTag = false;
                                                                conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                conditionControlDto.TagInfo.ShowActTag = false;
                                                            }
                                                        }
                                                        // The sliding graphic's new ConditionControlData
                                                        // replaces its earlier setting.
                                                        slidingInfo.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                    }
                                                }
                                                // The sliding graphic's width is rewritten after any
                                                // change made in the position step.
                                                var width = slidingInfo.Width;
                                                slidingInfo.Width = width + 1;
                                                slidingInfo.Width = width;
                                            }
                                            else
                                            {
                                                // Move graphics are the second kind whose font step
                                                // walks tag statuses per language, in the same way
                                                // as switches.
                                                var moveInfo = graphic as MoveInfo;
                                                if (moveInfo != null)
                                                {
                                                    // The font step for a move graphic runs before its
                                                    // position and display steps and uses the same
                                                    // four-way table as switches.
                                                    if (GetUseModifyFont(Model))
                                                    {
                                                        // The result of GetMoveNewTag is cast directly to
                                                        // ITagData before Statuses is read, so a tag of
                                                        // another type throws InvalidCastException.
                                                        foreach (var itemStatus in ((ITagData)GetMoveNewTag(moveInfo)).Statuses)
                                                        {
                                                            var tagStatusData = itemStatus as TagStatusData;
                                                            if (tagStatusData != null)
                                                            {
                                                                // As for switches, the language count is read again
                                                                // on each pass and the items are indexed as a
                                                                // Collection<TagStatusLanguageData>.
                                                                for (int i = 0; i < GetTagStatusLanguageCount(GetTagStatusItems(tagStatusData)); i++)
                                                                {
                                                                    // Each language entry's style object must be a
                                                                    // NewFontWithFontStyleData; the direct cast fails
                                                                    // otherwise.
                                                                    var textContent = (NewFontWithFontStyleData)GetTagFontStyleInfo(((Collection<TagStatusLanguageData>)GetTagStatusItems(tagStatusData))[i]);
                                                                    if (GetUseFontStyle(Model))
                                                                    {
                                                                        if (FontLibraryVisibility == Visibility.Visible.ToString())
                                                                        {
                                                                            textContent.IsOpenFontStyle = true;
                                                                            textContent.LibraryName = GetFontStyleName(Model);
                                                                        }
                                                                    }
                                                                    else if (FontVisibility == Visibility.Visible.ToString())
                                                                    {
                                                                        textContent.IsOpenFontStyle = false;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    // The move graphic's position step comes after its
                                                    // font step, so a font cast failure stops the method
                                                    // before X is touched.
                                                    if (PositionVisibility == Visibility.Visible.ToString())
                                                    {
                                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                        {
                                                            moveInfo.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                        }
                                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                        {
                                                            moveInfo.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                        }
                                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                        {
                                                            moveInfo.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                        }
                                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                        {
                                                            moveInfo.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                        }
                                                    }
                                                    // Move graphics store display conditions through the
                                                    // condition-control DTO.
                                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                    {
                                                        if (GetUseDisplayCondition(Model))
                                                        {
                                                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                            {
                                                                if (conditionControlDto.TagInfo != null)
                                                                {
                                                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                    conditionControlDto.TagInfo.ShowActTag = false;
                                                                }
                                                            }
                                                            // The move graphic's earlier display setting is
                                                            // discarded for the new wrapped DTO.
                                                            moveInfo.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                        }
                                                    }
                                                    // Move width 75 is written as 76 and back to 75.
                                                    var width = moveInfo.Width;
                                                    moveInfo.Width = width + 1;
                                                    moveInfo.Width = width;
                                                }
                                                else
                                                {
                                                    // Popup windows get position, condition-control
                                                    // display setting and width rewrite, without a font
                                                    // step.
                                                    var popupWindow = graphic as PopupWindowInfo;
                                                    if (popupWindow != null)
                                                    {
                                                        // The popup window's size comes from the same Width
                                                        // and Height fields as every other graphic in the
                                                        // selection.
                                                        if (PositionVisibility == Visibility.Visible.ToString())
                                                        {
                                                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                            {
                                                                popupWindow.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                            }
                                                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                            {
                                                                popupWindow.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                            }
                                                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                            {
                                                                popupWindow.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                            }
                                                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                            {
                                                                popupWindow.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                            }
                                                        }
                                                        // The popup window display step is skipped when the
                                                        // display-condition flag is off, leaving its
                                                        // condition unchanged.
                                                        if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                        {
                                                            if (GetUseDisplayCondition(Model))
                                                            {
                                                                ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                {
                                                                    if (conditionControlDto.TagInfo != null)
                                                                    {
                                                                        conditionControlDto.TagInfo.ShowNullTag = false;
                                                                        conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                        conditionControlDto.TagInfo.ShowActTag = false;
                                                                    }
                                                                }
                                                                // A new ConditionControlData is assigned to the
                                                                // popup window.
                                                                popupWindow.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                            }
                                                        }
                                                        // The popup window's width is written twice even if
                                                        // its size was not part of the change.
                                                        var width = popupWindow.Width;
                                                        popupWindow.Width = width + 1;
                                                        popupWindow.Width = width;
                                                    }
                                                    else
                                                    {

                                                        // Alert and event graphics receive the common three
                                                        // steps.
                                                        var alertAndEvent = graphic as AlertAndEventInfo;
                                                        if (alertAndEvent != null)
                                                        {
                                                            // For alert and event graphics, en-US text "1,024"
                                                            // gives 1024 because the comma is read as a group
                                                            // separator.
                                                            if (PositionVisibility == Visibility.Visible.ToString())
                                                            {
                                                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                {
                                                                    alertAndEvent.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                }
                                                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                {
                                                                    alertAndEvent.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                }
                                                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                {
                                                                    alertAndEvent.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                }
                                                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                {
                                                                    alertAndEvent.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                }
                                                            }
                                                            // Alert and event display conditions take the
                                                            // condition-control route.
                                                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                            {
                                                                if (GetUseDisplayCondition(Model))
                                                                {
                                                                    ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                    conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                    if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                    {
                                                                        if (conditionControlDto.TagInfo != null)
                                                                        {
                                                                            conditionControlDto.TagInfo.ShowNullTag = false;
                                                                            conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                            conditionControlDto.TagInfo.ShowActTag = false;
                                                                        }
                                                                    }
                                                                    // The alert and event graphic's DisplaySetting is
                                                                    // replaced.
                                                                    alertAndEvent.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                }
                                                            }
                                                            // The rewrite is the final write to the alert and
                                                            // event graphic in this call.
                                                            var width = alertAndEvent.Width;
                                                            alertAndEvent.Width = width + 1;
                                                            alertAndEvent.Width = width;
                                                        }
                                                        else
                                                        {
                                                            // History data graphics receive the same three steps
                                                            // as alert and event graphics.
                                                            var historyData = graphic as HistoryDataInfo;
                                                            if (historyData != null)
                                                            {
                                                                // History data position fields are parsed with
                                                                // CultureInfo.CurrentCulture, the same as every
                                                                // branch, so the same text behaves alike across
                                                                // kinds.
                                                                if (PositionVisibility == Visibility.Visible.ToString())
                                                                {
                                                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                    {
                                                                        historyData.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                    }
                                                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                    {
                                                                        historyData.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                    }
                                                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                    {
                                                                        historyData.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                    }
                                                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                    {
                                                                        historyData.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                    }
                                                                }
                                                                // Both gates must pass before a history data
                                                                // graphic's condition is rebuilt.
                                                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                {
                                                                    if (GetUseDisplayCondition(Model))
                                                                    {
                                                                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                        conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                        if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                        {
                                                                            if (conditionControlDto.TagInfo != null)
                                                                            {
                                                                                conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                conditionControlDto.TagInfo.ShowActTag = false;
                                                                            }
                                                                        }
                                                                        // The history data graphic stores the new
                                                                        // ConditionControlData built from its DTO.
                                                                        historyData.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                    }
                                                                }
                                                                // History data width 640 goes 641 and then 640.
                                                                var width = historyData.Width;
                                                                historyData.Width = width + 1;
                                                                historyData.Width = width;
                                                            }
                                                            else
                                                            {
                                                                // Operate log graphics receive the common three
                                                                // steps.
                                                                var operateLog = graphic as OperateLogInfo;
                                                                if (operateLog != null)
                                                                {
                                                                    // The operate log position step changes only the
                                                                    // fields that hold text.
                                                                    if (PositionVisibility == Visibility.Visible.ToString())
                                                                    {
                                                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                        {
                                                                            operateLog.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                        }
                                                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                        {
                                                                            operateLog.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                        }
                                                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                        {
                                                                            operateLog.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                        }
                                                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                        {
                                                                            operateLog.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                        }
                                                                    }
                                                                    // Operate log display conditions use the
                                                                    // condition-control DTO.
                                                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                    {
                                                                        if (GetUseDisplayCondition(Model))
                                                                        {
                                                                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                            {
                                                                                if (conditionControlDto.TagInfo != null)
                                                                                {
                                                                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                    conditionControlDto.TagInfo.ShowActTag = false;
                                                                                }
                                                                            }
                                                                            // The operate log's DisplaySetting is replaced
                                                                            // wholesale.
                                                                            operateLog.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                        }
                                                                    }
                                                                    // The operate log's width rewrite runs after both of
                                                                    // its other steps.
                                                                    var width = operateLog.Width;
                                                                    operateLog.Width = width + 1;
                                                                    operateLog.Width = width;
                                                                }
                                                                else
                                                                {
                                                                    // Touch source graphics get only position, size and
                                                                    // the width rewrite. Their DisplaySetting is never
                                                                    // touched here, even with the display-condition flag
                                                                    // set.
                                                                    var touchSource = graphic as TouchSourceInfo;
                                                                    if (touchSource != null)
                                                                    {
                                                                        // Position values for a touch source follow the same
                                                                        // emptiness test and culture-aware parse.
                                                                        if (PositionVisibility == Visibility.Visible.ToString())
                                                                        {
                                                                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                            {
                                                                                touchSource.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                            }
                                                                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                            {
                                                                                touchSource.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                            }
                                                                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                            {
                                                                                touchSource.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                            }
                                                                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                            {
                                                                                touchSource.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                            }
                                                                        }
                                                                        // With no display step, a touch source's rewrite
                                                                        // follows its position step directly; width 32 goes
                                                                        // 33 and then 32.
                                                                        var width = touchSource.Width;
                                                                        touchSource.Width = width + 1;
                                                                        touchSource.Width = width;
                                                                    }
                                                                    else
                                                                    {
                                                                        // Canvas components are back on the
                                                                        // condition-control route, with no font step.
                                                                        var canvasComponent = graphic as CanvasComponentInfo;
                                                                        if (canvasComponent != null)
                                                                        {
                                                                            // The canvas component position step applies each
                                                                            // filled field independently.
                                                                            if (PositionVisibility == Visibility.Visible.ToString())
                                                                            {
                                                                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                {
                                                                                    canvasComponent.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                }
                                                                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                {
                                                                                    canvasComponent.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                }
                                                                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                {
                                                                                    canvasComponent.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                }
                                                                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                {
                                                                                    canvasComponent.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                }
                                                                            }
                                                                            // Canvas component display conditions need the
                                                                            // visibility string and the Model flag.
                                                                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                            {
                                                                                if (GetUseDisplayCondition(Model))
                                                                                {
                                                                                    ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                    conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                    if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                    {
                                                                                        if (conditionControlDto.TagInfo != null)
                                                                                        {
                                                                                            conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                            conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                            conditionControlDto.TagInfo.ShowActTag = false;
                                                                                        }
                                                                                    }
                                                                                    // The canvas component's earlier condition is
                                                                                    // replaced by the new one.
                                                                                    canvasComponent.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                }
                                                                            }
                                                                            // The canvas component's width is written twice
                                                                            // here.
                                                                            var width = canvasComponent.Width;
                                                                            canvasComponent.Width = width + 1;
                                                                            canvasComponent.Width = width;
                                                                        }
                                                                        else
                                                                        {
                                                                            // Calendar and time graphics receive the common
                                                                            // three steps.
                                                                            var calendarAndTime = graphic as CalendarAndTimeInfo;
                                                                            if (calendarAndTime != null)
                                                                            {
                                                                                // For calendar and time graphics, a width of "1e3"
                                                                                // is accepted and gives 1000.
                                                                                if (PositionVisibility == Visibility.Visible.ToString())
                                                                                {
                                                                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                    {
                                                                                        calendarAndTime.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                    }
                                                                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                    {
                                                                                        calendarAndTime.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                    }
                                                                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                    {
                                                                                        calendarAndTime.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                    }
                                                                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                    {
                                                                                        calendarAndTime.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                    }
                                                                                }
                                                                                // Calendar and time display conditions take the
                                                                                // condition-control route.
                                                                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                {
                                                                                    if (GetUseDisplayCondition(Model))
                                                                                    {
                                                                                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                        conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                        if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                        {
                                                                                            if (conditionControlDto.TagInfo != null)
                                                                                            {
                                                                                                conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                conditionControlDto.TagInfo.ShowActTag = false;
                                                                                            }
                                                                                        }
                                                                                        // The calendar and time graphic gets a new
                                                                                        // ConditionControlData.
                                                                                        calendarAndTime.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                    }
                                                                                }
                                                                                // Calendar and time width 180 is written as 181 and
                                                                                // back to 180.
                                                                                var width = calendarAndTime.Width;
                                                                                calendarAndTime.Width = width + 1;
                                                                                calendarAndTime.Width = width;
                                                                            }
                                                                            else
                                                                            {
                                                                                // QR code graphics receive the common three steps.
                                                                                var qrCode = graphic as QRCodeInfo;
                                                                                if (qrCode != null)
                                                                                {
                                                                                    // QR code X and Y are taken from the same text as
                                                                                    // for the other selected graphics, so mixed
                                                                                    // selections line up on the entered values.
                                                                                    if (PositionVisibility == Visibility.Visible.ToString())
                                                                                    {
                                                                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                        {
                                                                                            qrCode.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                        }
                                                                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                        {
                                                                                            qrCode.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                        }
                                                                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                        {
                                                                                            qrCode.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                        }
                                                                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                        {
                                                                                            qrCode.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                        }
                                                                                    }
                                                                                    // QR code display conditions go through
                                                                                    // SaveConditionControl.
                                                                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                    {
                                                                                        if (GetUseDisplayCondition(Model))
                                                                                        {
                                                                                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                            {
                                                                                                if (conditionControlDto.TagInfo != null)
                                                                                                {
                                                                                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                    conditionControlDto.TagInfo.ShowActTag = false;
                                                                                                }
                                                                                            }
                                                                                            // The QR code's DisplaySetting is replaced by the
                                                                                            // wrapped DTO.
                                                                                            qrCode.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                        }
                                                                                    }
                                                                                    // The QR code width rewrite uses the width left
                                                                                    // after the position step.
                                                                                    var width = qrCode.Width;
                                                                                    qrCode.Width = width + 1;
                                                                                    qrCode.Width = width;
                                                                                }
                                                                                else
                                                                                {
                                                                                    // PDF graphics receive the common three steps.
                                                                                    var pdf = graphic as PDFInfo;
                                                                                    if (pdf != null)
                                                                                    {
                                                                                        // The PDF position step ignores empty fields and
                                                                                        // parses the rest in the current culture.
                                                                                        if (PositionVisibility == Visibility.Visible.ToString())
                                                                                        {
                                                                                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                            {
                                                                                                pdf.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                            }
                                                                                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                            {
                                                                                                pdf.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                            }
                                                                                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                            {
                                                                                                pdf.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                            }
                                                                                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                            {
                                                                                                pdf.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                            }
                                                                                        }
                                                                                        // PDF display conditions take the condition-control
                                                                                        // route.
                                                                                        if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                        {
                                                                                            if (GetUseDisplayCondition(Model))
                                                                                            {
                                                                                                ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                                conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                                if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                                {
                                                                                                    if (conditionControlDto.TagInfo != null)
                                                                                                    {
                                                                                                        conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                        conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                        conditionControlDto.TagInfo.ShowActTag = false;
                                                                                                    }
                                                                                                }
                                                                                                // The PDF graphic stores the new
                                                                                                // ConditionControlData.
                                                                                                pdf.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                            }
                                                                                        }
                                                                                        // PDF width 800 becomes 801 and then 800.
                                                                                        var width = pdf.Width;
                                                                                        pdf.Width = width + 1;
                                                                                        pdf.Width = width;
                                                                                    }
                                                                                    else
                                                                                    {
                                                                                        // Media player graphics receive the common three
                                                                                        // steps.
                                                                                        var mediaPlayer = graphic as MediaPlayerInfo;
                                                                                        if (mediaPlayer != null)
                                                                                        {
                                                                                            // For media player graphics, a leading minus is
                                                                                            // accepted, so "-10" for X is stored as -10.
                                                                                            if (PositionVisibility == Visibility.Visible.ToString())
                                                                                            {
                                                                                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                {
                                                                                                    mediaPlayer.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                }
                                                                                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                {
                                                                                                    mediaPlayer.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                }
                                                                                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                {
                                                                                                    mediaPlayer.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                }
                                                                                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                {
                                                                                                    mediaPlayer.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                }
                                                                                            }
                                                                                            // Media player display conditions need both gates.
                                                                                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                            {
                                                                                                if (GetUseDisplayCondition(Model))
                                                                                                {
                                                                                                    ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                                    conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                                    if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                                    {
                                                                                                        if (conditionControlDto.TagInfo != null)
                                                                                                        {
                                                                                                            conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                            conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                            conditionControlDto.TagInfo.ShowActTag = false;
                                                                                                        }
                                                                                                    }
                                                                                                    // The media player's display setting is replaced.
                                                                                                    mediaPlayer.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                                }
                                                                                            }
                                                                                            // The media player's width is rewritten last.
                                                                                            var width = mediaPlayer.Width;
                                                                                            mediaPlayer.Width = width + 1;
                                                                                            mediaPlayer.Width = width;
                                                                                        }
                                                                                        else
                                                                                        {
                                                                                            // VNC client graphics receive the common three
                                                                                            // steps.
                                                                                            var vncClient = graphic as VNCClientInfo;
                                                                                            if (vncClient != null)
                                                                                            {
                                                                                                // The VNC client position step writes only the
                                                                                                // fields that are filled in.
                                                                                                if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                {
                                                                                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                    {
                                                                                                        vncClient.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                    }
                                                                                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                    {
                                                                                                        vncClient.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                    }
                                                                                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                    {
                                                                                                        vncClient.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                    }
                                                                                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                    {
                                                                                                        vncClient.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                    }
                                                                                                }
                                                                                                // VNC client display conditions take the
                                                                                                // condition-control route.
                                                                                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                {
                                                                                                    if (GetUseDisplayCondition(Model))
                                                                                                    {
                                                                                                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                                        conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                                        if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                                        {
                                                                                                            if (conditionControlDto.TagInfo != null)
                                                                                                            {
                                                                                                                conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                                conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                                conditionControlDto.TagInfo.ShowActTag = false;
                                                                                                            }
                                                                                                        }
                                                                                                        // The VNC client's DisplaySetting becomes the new
                                                                                                        // ConditionControlData.
                                                                                                        vncClient.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                                    }
                                                                                                }
                                                                                                // VNC client width 1024 goes 1025 and then 1024.
                                                                                                var width = vncClient.Width;
                                                                                                vncClient.Width = width + 1;
                                                                                                vncClient.Width = width;
                                                                                            }
                                                                                            else
                                                                                            {
                                                                                                // Pipelines receive the common three steps.
                                                                                                var pipeline = graphic as PipelineInfo;
                                                                                                if (pipeline != null)
                                                                                                {
                                                                                                    // Pipeline position and size use the same four
                                                                                                    // parsed fields.
                                                                                                    if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                    {
                                                                                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                        {
                                                                                                            pipeline.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                        }
                                                                                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                        {
                                                                                                            pipeline.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                        }
                                                                                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                        {
                                                                                                            pipeline.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                        }
                                                                                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                        {
                                                                                                            pipeline.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                        }
                                                                                                    }
                                                                                                    // Pipeline display conditions go through the
                                                                                                    // condition-control DTO.
                                                                                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                    {
                                                                                                        if (GetUseDisplayCondition(Model))
                                                                                                        {
                                                                                                            ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                                            conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                                            if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                                            {
                                                                                                                if (conditionControlDto.TagInfo != null)
                                                                                                                {
                                                                                                                    conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                                    conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                                    conditionControlDto.TagInfo.ShowActTag = false;
                                                                                                                }
                                                                                                            }
                                                                                                            // The pipeline's previous display setting is
                                                                                                            // replaced.
                                                                                                            pipeline.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                                        }
                                                                                                    }
                                                                                                    // The pipeline's width rewrite follows its display
                                                                                                    // step.
                                                                                                    var width = pipeline.Width;
                                                                                                    pipeline.Width = width + 1;
                                                                                                    pipeline.Width = width;
                                                                                                }
                                                                                                else
                                                                                                {
                                                                                                    // Elbow components receive the common three steps.
                                                                                                    var elbow = graphic as ElbowComponentInfo;
                                                                                                    if (elbow != null)
                                                                                                    {
                                                                                                        // An elbow's X, Y, Width and Height are set from
                                                                                                        // whichever fields hold text.
                                                                                                        if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                        {
                                                                                                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                            {
                                                                                                                elbow.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                            }
                                                                                                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                            {
                                                                                                                elbow.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                            }
                                                                                                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                            {
                                                                                                                elbow.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                            }
                                                                                                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                            {
                                                                                                                elbow.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                            }
                                                                                                        }
                                                                                                        // Elbow display conditions need both gates.
                                                                                                        if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                        {
                                                                                                            if (GetUseDisplayCondition(Model))
                                                                                                            {
                                                                                                                ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                                                conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                                                if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                                                {
                                                                                                                    if (conditionControlDto.TagInfo != null)
                                                                                                                    {
                                                                                                                        conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                                        conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                                        conditionControlDto.TagInfo.ShowActTag = false;
                                                                                                                    }
                                                                                                                }
                                                                                                                // The elbow's DisplaySetting is replaced by the new
                                                                                                                // wrapped DTO.
                                                                                                                elbow.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                                            }
                                                                                                        }
                                                                                                        // Elbow width 20 goes 21 and then 20.
                                                                                                        var width = elbow.Width;
                                                                                                        elbow.Width = width + 1;
                                                                                                        elbow.Width = width;
                                                                                                    }
                                                                                                    else
                                                                                                    {
                                                                                                        // Recipe display graphics are the last kind on the
                                                                                                        // condition-control route; every kind after them
                                                                                                        // uses BuildDisplaySettingInfo.
                                                                                                        var recipeDisplay = graphic as RecipeDisplayInfo;
                                                                                                        if (recipeDisplay != null)
                                                                                                        {
                                                                                                            // The recipe display position step parses each
                                                                                                            // non-empty field.
                                                                                                            if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                            {
                                                                                                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                {
                                                                                                                    recipeDisplay.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                }
                                                                                                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                {
                                                                                                                    recipeDisplay.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                }
                                                                                                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                {
                                                                                                                    recipeDisplay.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                }
                                                                                                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                {
                                                                                                                    recipeDisplay.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                }
                                                                                                            }
                                                                                                            // Recipe display conditions take the
                                                                                                            // condition-control route.
                                                                                                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                            {
                                                                                                                if (GetUseDisplayCondition(Model))
                                                                                                                {
                                                                                                                    ConditionControlDto conditionControlDto = new ConditionControlDto();
                                                                                                                    conditionControlDto = (ConditionControlDto)SaveConditionControl(GetConditionControl(GetSettings(Model)));
                                                                                                                    if (conditionControlDto.Effective == EffectiveTypeDto.Forever)
                                                                                                                    {
                                                                                                                        if (conditionControlDto.TagInfo != null)
                                                                                                                        {
                                                                                                                            conditionControlDto.TagInfo.ShowNullTag = false;
                                                                                                                            conditionControlDto.TagInfo.ShowInvalidTag = false;
                                                                                                                            conditionControlDto.TagInfo.ShowActTag = false;
                                                                                                                        }
                                                                                                                    }
                                                                                                                    // The recipe display stores the new
                                                                                                                    // ConditionControlData.
                                                                                                                    recipeDisplay.DisplaySetting = new ConditionControlData(conditionControlDto);
                                                                                                                }
                                                                                                            }
                                                                                                            // The recipe display's width is written twice at the
                                                                                                            // end of its branch.
                                                                                                            var width = recipeDisplay.Width;
                                                                                                            recipeDisplay.Width = width + 1;
                                                                                                            recipeDisplay.Width = width;
                                                                                                        }
                                                                                                        else
                                                                                                        {
                                                                                                            // Lines begin the group of drawn shapes that use
                                                                                                            // BuildDisplaySettingInfo and then clear tag flags
                                                                                                            // when the built setting is visible, as tables do.
                                                                                                            var line = graphic as LineInfo;
                                                                                                            if (line != null)
                                                                                                            {
                                                                                                                // A line's X, Y, Width and Height come from the same
                                                                                                                // text fields as any other graphic.
                                                                                                                if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                {
                                                                                                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                    {
                                                                                                                        line.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                    }
                                                                                                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                    {
                                                                                                                        line.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                    }
                                                                                                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                    {
                                                                                                                        line.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                    }
                                                                                                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                    {
                                                                                                                        line.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                    }
                                                                                                                }
                                                                                                                // Line display settings are rebuilt only when both
                                                                                                                // gates pass.
                                                                                                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                {
                                                                                                                    if (GetUseDisplayCondition(Model))
                                                                                                                    {
                                                                                                                        // The cast requires
                                                                                                                        // DisplaySettingsWithoutPositionData for the line as
                                                                                                                        // well.
                                                                                                                        var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                        line.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                        // The flags are cleared only for a visible setting.
                                                                                                                        // For any other VisibilityType value, the line keeps
                                                                                                                        // the flags from BuildDisplaySettingInfo.
                                                                                                                        if (line.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                        {
                                                                                                                            // Without TagInfo the line's visible setting is left
                                                                                                                            // as built.
                                                                                                                            if (line.DisplaySetting.TagInfo != null)
                                                                                                                            {
                                                                                                                                line.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                line.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                line.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                                // Line width 2 goes 3 and then 2.
                                                                                                                var width = line.Width;
                                                                                                                line.Width = width + 1;
                                                                                                                line.Width = width;
                                                                                                            }
                                                                                                            else
                                                                                                            {
                                                                                                                // Poly lines follow lines and use the same
                                                                                                                // BuildDisplaySettingInfo route with flag clearing.
                                                                                                                var polyLine = graphic as PolyLineInfo;
                                                                                                                if (polyLine != null)
                                                                                                                {
                                                                                                                    // The poly line position step applies each filled
                                                                                                                    // field on its own.
                                                                                                                    if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                    {
                                                                                                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                        {
                                                                                                                            polyLine.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                        }
                                                                                                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                        {
                                                                                                                            polyLine.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                        }
                                                                                                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                        {
                                                                                                                            polyLine.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                        }
                                                                                                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                        {
                                                                                                                            polyLine.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                        }
                                                                                                                    }
                                                                                                                    // Poly line display settings need both gates.
                                                                                                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                    {
                                                                                                                        if (GetUseDisplayCondition(Model))
                                                                                                                        {
                                                                                                                            var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                            // The poly line's DisplaySetting is replaced before
                                                                                                                            // its Visibility is read, and it is read without a
                                                                                                                            // null test.
                                                                                                                            polyLine.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                            if (polyLine.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                            {
                                                                                                                                if (polyLine.DisplaySetting.TagInfo != null)
                                                                                                                                {
                                                                                                                                    polyLine.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                    polyLine.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                    polyLine.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                    // The poly line's width rewrite runs after its
                                                                                                                    // display step.
                                                                                                                    var width = polyLine.Width;
                                                                                                                    polyLine.Width = width + 1;
                                                                                                                    polyLine.Width = width;
                                                                                                                }
                                                                                                                else
                                                                                                                {
                                                                                                                    // Rectangles use the same route as poly lines.
                                                                                                                    var rectangle = graphic as RectangleInfo;
                                                                                                                    if (rectangle != null)
                                                                                                                    {
                                                                                                                        // For rectangles, "100" and "100.0" both give 100
                                                                                                                        // under en-US.
                                                                                                                        if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                        {
                                                                                                                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                            {
                                                                                                                                rectangle.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                            }
                                                                                                                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                            {
                                                                                                                                rectangle.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                            }
                                                                                                                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                            {
                                                                                                                                rectangle.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                            }
                                                                                                                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                            {
                                                                                                                                rectangle.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                            }
                                                                                                                        }
                                                                                                                        // Rectangle display settings need both gates.
                                                                                                                        if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                        {
                                                                                                                            if (GetUseDisplayCondition(Model))
                                                                                                                            {
                                                                                                                                var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                rectangle.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                // Tag flags on a rectangle are cleared only when the
                                                                                                                                // built setting is visible and has TagInfo.
                                                                                                                                if (rectangle.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                {
                                                                                                                                    if (rectangle.DisplaySetting.TagInfo != null)
                                                                                                                                    {
                                                                                                                                        rectangle.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                        rectangle.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                        rectangle.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                        // Rectangle width 50 goes 51 and then 50.
                                                                                                                        var width = rectangle.Width;
                                                                                                                        rectangle.Width = width + 1;
                                                                                                                        rectangle.Width = width;
                                                                                                                    }
                                                                                                                    else
                                                                                                                    {
                                                                                                                        // Polygons use the same route as rectangles.
                                                                                                                        var polygon = graphic as PolygonInfo;
                                                                                                                        if (polygon != null)
                                                                                                                        {
                                                                                                                            // The polygon position step takes its values from
                                                                                                                            // the shared Model.
                                                                                                                            if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                            {
                                                                                                                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                                {
                                                                                                                                    polygon.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                                }
                                                                                                                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                                {
                                                                                                                                    polygon.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                                }
                                                                                                                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                                {
                                                                                                                                    polygon.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                                }
                                                                                                                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                                {
                                                                                                                                    polygon.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                                }
                                                                                                                            }
                                                                                                                            // Polygon display settings need both gates.
                                                                                                                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                            {
                                                                                                                                if (GetUseDisplayCondition(Model))
                                                                                                                                {
                                                                                                                                    var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                    polygon.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                    // The polygon's built setting is read without a null
                                                                                                                                    // test before its Visibility is compared.
                                                                                                                                    if (polygon.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                    {
                                                                                                                                        if (polygon.DisplaySetting.TagInfo != null)
                                                                                                                                        {
                                                                                                                                            polygon.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                            polygon.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                            polygon.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                            // The polygon's width is rewritten after its display
                                                                                                                            // step.
                                                                                                                            var width = polygon.Width;
                                                                                                                            polygon.Width = width + 1;
                                                                                                                            polygon.Width = width;
                                                                                                                        }
                                                                                                                        else
                                                                                                                        {
                                                                                                                            // Ellipses use the same route as polygons.
                                                                                                                            var ellipse = graphic as EllipseInfo;
                                                                                                                            if (ellipse != null)
                                                                                                                            {
                                                                                                                                // The ellipse position step writes only filled
                                                                                                                                // fields.
                                                                                                                                if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                                {
                                                                                                                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                                    {
                                                                                                                                        ellipse.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                                    }
                                                                                                                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                                    {
                                                                                                                                        ellipse.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                                    }
                                                                                                                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                                    {
                                                                                                                                        ellipse.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                                    }
                                                                                                                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                                    {
                                                                                                                                        ellipse.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                                    }
                                                                                                                                }
                                                                                                                                // Ellipse display settings need both gates.
                                                                                                                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                                {
                                                                                                                                    if (GetUseDisplayCondition(Model))
                                                                                                                                    {
                                                                                                                                        var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                        ellipse.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                        // Only a visible built setting on an ellipse has its
                                                                                                                                        // tag flags cleared.
                                                                                                                                        if (ellipse.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                        {
                                                                                                                                            if (ellipse.DisplaySetting.TagInfo != null)
                                                                                                                                            {
                                                                                                                                                ellipse.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                                ellipse.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                                ellipse.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                                // Ellipse width 60 goes 61 and then 60.
                                                                                                                                var width = ellipse.Width;
                                                                                                                                ellipse.Width = width + 1;
                                                                                                                                ellipse.Width = width;
                                                                                                                            }
                                                                                                                            else
                                                                                                                            {
                                                                                                                                // Arcs use the same route as ellipses.
                                                                                                                                var arc = graphic as ArcInfo;
                                                                                                                                if (arc != null)
                                                                                                                                {
                                                                                                                                    // The arc position step parses each non-empty field
                                                                                                                                    // with the current culture.
                                                                                                                                    if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                                    {
                                                                                                                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                                        {
                                                                                                                                            arc.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                                        }
                                                                                                                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                                        {
                                                                                                                                            arc.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                                        }
                                                                                                                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                                        {
                                                                                                                                            arc.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                                        }
                                                                                                                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                                        {
                                                                                                                                            arc.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                    // Arc display settings need both gates.
                                                                                                                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                                    {
                                                                                                                                        if (GetUseDisplayCondition(Model))
                                                                                                                                        {
                                                                                                                                            var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                            arc.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                            // An arc whose built setting is not visible keeps
                                                                                                                                            // its tag flags as built.
                                                                                                                                            if (arc.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                            {
                                                                                                                                                if (arc.DisplaySetting.TagInfo != null)
                                                                                                                                                {
                                                                                                                                                    arc.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                                    arc.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                                    arc.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                    // The arc's width is written twice at the end of its
                                                                                                                                    // branch.
                                                                                                                                    var width = arc.Width;
                                                                                                                                    arc.Width = width + 1;
                                                                                                                                    arc.Width = width;
                                                                                                                                }
                                                                                                                                else
                                                                                                                                {
                                                                                                                                    // Sectors use the same route as arcs.
                                                                                                                                    var sector = graphic as SectorInfo;
                                                                                                                                    if (sector != null)
                                                                                                                                    {
                                                                                                                                        // The sector position step behaves like the arc's.
                                                                                                                                        if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                                        {
                                                                                                                                            if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                                            {
                                                                                                                                                sector.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                                            }
                                                                                                                                            if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                                            {
                                                                                                                                                sector.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                                            }
                                                                                                                                            if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                                            {
                                                                                                                                                sector.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                                            }
                                                                                                                                            if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                                            {
                                                                                                                                                sector.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                        // Sector display settings need both gates.
                                                                                                                                        if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                                        {
                                                                                                                                            if (GetUseDisplayCondition(Model))
                                                                                                                                            {
                                                                                                                                                var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                                sector.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                                // Sector tag flags are cleared for a visible setting
                                                                                                                                                // that has TagInfo.
                                                                                                                                                if (sector.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                                {
                                                                                                                                                    if (sector.DisplaySetting.TagInfo != null)
                                                                                                                                                    {
                                                                                                                                                        sector.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                                        sector.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                                        sector.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                        // Sector width 70 goes 71 and then 70.
                                                                                                                                        var width = sector.Width;
                                                                                                                                        sector.Width = width + 1;
                                                                                                                                        sector.Width = width;
                                                                                                                                    }
                                                                                                                                    else
                                                                                                                                    {
                                                                                                                                        // Sector rings use the same route as sectors.
                                                                                                                                        var sectorRing = graphic as SectorRingInfo;
                                                                                                                                        if (sectorRing != null)
                                                                                                                                        {
                                                                                                                                            // The sector ring position step writes each filled
                                                                                                                                            // field.
                                                                                                                                            if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                                            {
                                                                                                                                                if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                                                {
                                                                                                                                                    sectorRing.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                                                }
                                                                                                                                                if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                                                {
                                                                                                                                                    sectorRing.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                                                }
                                                                                                                                                if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                                                {
                                                                                                                                                    sectorRing.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                                                }
                                                                                                                                                if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                                                {
                                                                                                                                                    sectorRing.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                            // Sector ring display settings need both gates.
                                                                                                                                            if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                                            {
                                                                                                                                                if (GetUseDisplayCondition(Model))
                                                                                                                                                {
                                                                                                                                                    var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                                    sectorRing.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                                    // The sector ring's built setting is read without a
                                                                                                                                                    // null test.
                                                                                                                                                    if (sectorRing.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                                    {
                                                                                                                                                        if (sectorRing.DisplaySetting.TagInfo != null)
                                                                                                                                                        {
                                                                                                                                                            sectorRing.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                                            sectorRing.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                                            sectorRing.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                            // The sector ring's width is rewritten after its
                                                                                                                                            // display step.
                                                                                                                                            var width = sectorRing.Width;
                                                                                                                                            sectorRing.Width = width + 1;
                                                                                                                                            sectorRing.Width = width;
                                                                                                                                        }
                                                                                                                                        else
                                                                                                                                        {
                                                                                                                                            // Static pictures use the BuildDisplaySettingInfo
                                                                                                                                            // route. Unlike the shapes before them, they test
                                                                                                                                            // the built setting for null before reading its
                                                                                                                                            // Visibility.
                                                                                                                                            var iconStaticPicture = graphic as StaticPictureInfo;
                                                                                                                                            if (iconStaticPicture != null)
                                                                                                                                            {
                                                                                                                                                // The static picture position step writes each
                                                                                                                                                // filled field.
                                                                                                                                                if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                                                {
                                                                                                                                                    if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                                                    {
                                                                                                                                                        iconStaticPicture.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                                                    }
                                                                                                                                                    if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                                                    {
                                                                                                                                                        iconStaticPicture.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                                                    }
                                                                                                                                                    if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                                                    {
                                                                                                                                                        iconStaticPicture.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                                                    }
                                                                                                                                                    if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                                                    {
                                                                                                                                                        iconStaticPicture.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                                // Static picture display settings need both gates.
                                                                                                                                                if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                                                {
                                                                                                                                                    if (GetUseDisplayCondition(Model))
                                                                                                                                                    {
                                                                                                                                                        var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                                        iconStaticPicture.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                                        // The null test comes first in the condition, so a
                                                                                                                                                        // null built setting is stored on the static picture
                                                                                                                                                        // and the flag step is skipped instead of throwing.
                                                                                                                                                        if (iconStaticPicture.DisplaySetting != null && iconStaticPicture.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                                        {
                                                                                                                                                            if (iconStaticPicture.DisplaySetting.TagInfo != null)
                                                                                                                                                            {
                                                                                                                                                                iconStaticPicture.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                                                iconStaticPicture.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                                                iconStaticPicture.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                }
                                                                                                                                                // Static picture width 128 goes 129 and then 128.
                                                                                                                                                var width = iconStaticPicture.Width;
                                                                                                                                                iconStaticPicture.Width = width + 1;
                                                                                                                                                iconStaticPicture.Width = width;
                                                                                                                                            }
                                                                                                                                            else
                                                                                                                                            {
                                                                                                                                                // Static text is the last kind in the chain and the
                                                                                                                                                // only one whose font step walks text content items.
                                                                                                                                                // It also uses the null-tested
                                                                                                                                                // BuildDisplaySettingInfo route.
                                                                                                                                                var staticText = graphic as StaticTextInfo;
                                                                                                                                                if (staticText != null)
                                                                                                                                                {
                                                                                                                                                    // Static text has a font step gated by the
                                                                                                                                                    // modify-font flag, using the same four-way table
                                                                                                                                                    // applied to each content item's Style.
                                                                                                                                                    if (GetUseModifyFont(Model))
                                                                                                                                                    {
                                                                                                                                                        // The content items come from
                                                                                                                                                        // GetStaticTextNormalInfo and
                                                                                                                                                        // GetStaticTextContentInfos, cast directly to
                                                                                                                                                        // Collection<StaticTextContentInfo>. Any other
                                                                                                                                                        // collection type throws InvalidCastException.
                                                                                                                                                        foreach (var itemStatus in (Collection<StaticTextContentInfo>)GetStaticTextContentInfos(GetStaticTextNormalInfo(staticText)))
                                                                                                                                                        {
                                                                                                                                                            var TextContent = itemStatus;
                                                                                                                                                            // Items that are null or have no Style are skipped,
                                                                                                                                                            // so one incomplete entry does not stop the rest of
                                                                                                                                                            // the static text from being updated.
                                                                                                                                                            if (TextContent == null || TextContent.Style == null)
                                                                                                                                                            {
                                                                                                                                                                continue;
                                                                                                                                                            }
                                                                                                                                                            // Font style use on with the library field visible
                                                                                                                                                            // opens the style. Use on with the field hidden
                                                                                                                                                            // leaves the item alone.
                                                                                                                                                            if (GetUseFontStyle(Model))
                                                                                                                                                            {
                                                                                                                                                                if (FontLibraryVisibility == Visibility.Visible.ToString())
                                                                                                                                                                {
                                                                                                                                                                    TextContent.Style.IsOpenFontStyle = true;
                                                                                                                                                                    // Each content item gets the same library name, read
                                                                                                                                                                    // again from Model for every item.
                                                                                                                                                                    TextContent.Style.LibraryName = GetFontStyleName(Model);
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                            else if (FontVisibility == Visibility.Visible.ToString())
                                                                                                                                                            {
                                                                                                                                                                // Closing the style on a static text item leaves its
                                                                                                                                                                // LibraryName as it was.
                                                                                                                                                                TextContent.Style.IsOpenFontStyle = false;
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                    // The static text position step runs after its font
                                                                                                                                                    // step and before its display step.
                                                                                                                                                    if (PositionVisibility == Visibility.Visible.ToString())
                                                                                                                                                    {
                                                                                                                                                        if (!IsNullOrEmptyString(GetPositionX(Model)))
                                                                                                                                                        {
                                                                                                                                                            staticText.X = double.Parse(Model.X, CultureInfo.CurrentCulture);
                                                                                                                                                        }
                                                                                                                                                        if (!IsNullOrEmptyString(GetPositionY(Model)))
                                                                                                                                                        {
                                                                                                                                                            staticText.Y = double.Parse(Model.Y, CultureInfo.CurrentCulture);
                                                                                                                                                        }
                                                                                                                                                        if (!IsNullOrEmptyString(GetPositionWidth(Model)))
                                                                                                                                                        {
                                                                                                                                                            staticText.Width = double.Parse(Model.Width, CultureInfo.CurrentCulture);
                                                                                                                                                        }
                                                                                                                                                        if (!IsNullOrEmptyString(GetPositionHeight(Model)))
                                                                                                                                                        {
                                                                                                                                                            staticText.Height = double.Parse(Model.Height, CultureInfo.CurrentCulture);
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                    // Static text display settings need both gates.
                                                                                                                                                    if (DisplaySetVisibility == Visibility.Visible.ToString())
                                                                                                                                                    {
                                                                                                                                                        if (GetUseDisplayCondition(Model))
                                                                                                                                                        {
                                                                                                                                                            var pp = (DisplaySettingsWithoutPositionData)GetSettings(Model);
                                                                                                                                                            staticText.DisplaySetting = BuildDisplaySettingInfo(pp);
                                                                                                                                                            // As for static pictures, a null built setting is
                                                                                                                                                            // stored on the static text and the flag step is
                                                                                                                                                            // skipped.
                                                                                                                                                            if (staticText.DisplaySetting != null && staticText.DisplaySetting.Visibility == VisibilityType.Visible)
                                                                                                                                                            {
                                                                                                                                                                if (staticText.DisplaySetting.TagInfo != null)
                                                                                                                                                                {
                                                                                                                                                                    staticText.DisplaySetting.TagInfo.ShowNullTag = false;
                                                                                                                                                                    staticText.DisplaySetting.TagInfo.ShowInvalidTag = false;
                                                                                                                                                                    staticText.DisplaySetting.TagInfo.ShowActTag = false;
                                                                                                                                                                }
                                                                                                                                                            }
                                                                                                                                                        }
                                                                                                                                                    }
                                                                                                                                                    // Static text width 90 goes 91 and then 90. This is
                                                                                                                                                    // the last write in the chain for a matched graphic.
                                                                                                                                                    var width = staticText.Width;
                                                                                                                                                    staticText.Width = width + 1;
                                                                                                                                                    staticText.Width = width;
                                                                                                                                                }
                                                                                                                                            }
                                                                                                                                        }
                                                                                                                                    }
                                                                                                                                }
                                                                                                                            }
                                                                                                                        }
                                                                                                                    }
                                                                                                                }
                                                                                                            }
                                                                                                        }
                                                                                                    }
                                                                                                }
                                                                                            }
                                                                                        }
                                                                                    }
                                                                                }
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs only after every selected graphic has been handled. The current language is
            // looked up, its serial number taken, and that number stored through
            // SetCurrentLanguageSn.
            SetCurrentLanguageSn(GetLanguageSn(GetCurrentLanguage()));
            // Closing with true comes last. It is reached only when IsOkEnabled was true and no
            // parse or cast threw during the loop.
            TryClose(true);
        }
    }
}
