/*
 * Applies the shared property edits of this dialog to every selected graphic on OK, then closes
 * the dialog with a true result. FunOk walks one selection once per graphic kind. In each pass a
 * graphic of that kind gets, in order: an optional font change for kinds that carry fonts,
 * absolute position and size from the text fields, display settings built from Model.Settings, and
 * a width set that returns to its value. Each step is gated by its section's visibility string
 * compared to "Visible", and the font and condition steps also by Model flags. An exception stops
 * the walk with earlier changes kept.
 */
using System.Windows;
using Caliburn.Micro;
using FenviDor.Components;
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
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.Tag;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Runs the passes strictly in the order written, so in a mixed selection all switches are
        /// finished before any numeric character is touched, and so on down to static texts. Only
        /// after the last pass is the language value written back and the dialog closed.
        /// </summary>
        public void FunOk()
        {
            // Raising the change before the test makes bindings reread IsOkEnabled, so the OK
            // control shows the current state even when the method returns at once.
            NotifyOfPropertyChange(() => IsOkEnabled);
            // Returning here reads and changes no graphic, skips the language update and TryClose
            // at the end, and leaves the dialog open.
            if (!IsOkEnabled) return;

            // The selection is fetched once and walked by every pass below. Each pass picks out
            // one kind with an as cast and lets other kinds through untouched. A graphic that is
            // an instance of more than one listed type is changed by each matching pass.
            var selectedGraphics = GetSelectedGraphics();

            // Switch pass: fonts of every tag status item, then position, then condition control,
            // then the width nudge, finishing one switch before moving on to the next.
            foreach (IGraphic graphic in selectedGraphics)
            {
                // The as cast yields null for any other kind, so this pass touches only switches
                // and leaves every other graphic for its own pass.
                var switchPartInfo = graphic as SwitchInfo;
                if (switchPartInfo != null)
                {
                    // With UseModifyFont off the font step is skipped for every switch, while the
                    // position, condition and width steps below still run.
                    if (Model.UseModifyFont)
                    {
                        // With a null NewTag the null-conditional gives null, so a switch without
                        // a tag skips the font step without error. The move pass reads Statuses
                        // with no such guard.
                        var statuses = switchPartInfo.NewTag?.Statuses;
                        if (statuses != null)
                        {
                            // All statuses are visited and, inside each, every item, so one dialog
                            // choice reaches every state text of the switch.
                            foreach (var tagStatus in statuses)
                            {
                                // Entries of another status type keep their fonts and do not stop
                                // the loop.
                                var status = tagStatus as TagStatusData;
                                if (status == null) continue;

                                // The index runs from 0 to Items.Count - 1, so an empty Items list
                                // changes nothing for that status.
                                for (int column = 0;
                                    column < status.Items.Count;
                                    column++)
                                {
                                    // A null FontStyleInfo throws NullReferenceException at
                                    // whichever assignment below runs, if any.
                                    var fontStyleData = status.Items[column].FontStyleInfo;
                                    // The else pairs with UseFontStyle, not with the
                                    // library-visibility test. With UseFontStyle on and the
                                    // library section hidden, the font is left as it is. UseFontStyle
                                    // is cleared only when UseFontStyle is off and the font
                                    // section is shown.
                                    if (Model.UseFontStyle)
                                    {
                                        // Visibility.Visible.ToString() is the enum name
                                        // "Visible", so the visibility properties are compared as
                                        // strings and any other value, such as "Collapsed", skips
                                        // the step. Example: UseFontStyle on, library shown and
                                        // FontStyleName "Title" give every item UseFontStyle true
                                        // and FontStyleName "Title".
                                        if (FontLibraryVisibility == Visibility.Visible.ToString())
                                        {
                                            fontStyleData.UseFontStyle = true;
                                            // Every item receives the same name, so each switch
                                            // ends with one font style across all its
                                            // TagStatusData items.
                                            fontStyleData.FontStyleName = Model.FontStyleName;
                                        }
                                    }
                                    else if (FontVisibility == Visibility.Visible.ToString())
                                    {
                                        // Clearing UseFontStyle leaves FontStyleName as it was.
                                        fontStyleData.UseFontStyle = false;
                                    }
                                }
                            }
                        }
                    }

                    // The position section must be shown for any coordinate to change. Each of the
                    // four fields is tested on its own. With X "40", Y blank, width "120" and
                    // height blank, the switch moves to X 40 and becomes 120 wide, while Y and
                    // height stay as they were.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        // double.Parse reads the text with the current culture and throws
                        // FormatException on text it cannot parse, such as "40px". That ends FunOk
                        // with earlier graphics, and earlier fields of this one, already set.
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            switchPartInfo.Position.SetX(double.Parse(Model.PositionX));
                        // The same text is parsed again for every graphic, so several selected
                        // switches all receive the same absolute Y and end on one row.
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            switchPartInfo.Position.SetY(double.Parse(Model.PositionY));
                        // Width is set before height, so a failure on the height text leaves the
                        // new width in place.
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            switchPartInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        // The parsed number goes to SetHeight as it is; no range test happens in
                        // this method.
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            switchPartInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    //条件显示
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        // Save runs once per graphic and the result is wrapped in a new
                        // ConditionControlData further down, so no ConditionControlData instance
                        // is shared between graphics.
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        // In condition mode the manual display, flash and acousto-optic flags are cleared
                        // before the settings reach the graphic. A null ManualDisplay skips the
                        // clearing and the condition is still applied.
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            // Only Display, Flash and Acoustooptic are reset; other members of
                            // ManualDisplay stay as SaveTo returned them. For any EffectiveType
                            // other than Condition, all three keep the dialog's values.
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // Only ConditionControl is replaced; the other members of
                        // DisplaySettings.Settings stay as they were.
                        switchPartInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width is read after the position step, so it is the new width when one was
                    // entered. Setting one more and then the read value again leaves Width
                    // unchanged, for example 120 → 121 → 120. Only the effect of two SetWidth
                    // calls remains, and this runs even with the position section hidden.
                    var widthTemp = switchPartInfo.Position.Width;
                    switchPartInfo.Position.SetWidth(widthTemp + 1);
                    switchPartInfo.Position.SetWidth(widthTemp);
                }
            }
            // Numeric character pass: one font, position, condition control on
            // DisplaySettings, width nudge.
            foreach (IGraphic graphic in selectedGraphics)
            {
                // Numeric character pass. A numeric graphic has one font rather than per-status
                // fonts, so the font rule is applied once to FontData.FontWithStyle.
                var numericCharInfo = graphic as NumericCharInfo;
                if (numericCharInfo != null)
                {
                    // FontData is read for every numeric graphic, but FontWithStyle is
                    // dereferenced only inside the font branches below. With UseModifyFont off, or
                    // both font sections hidden, it is never touched.
                    var numberFontStyleCell = numericCharInfo.FontData;
                    if (Model.UseModifyFont)
                    {
                        // Same three-way rule as the switch items. Style on with the library shown
                        // sets the name. Style off with the font section shown clears
                        // UseFontStyle. Any other mix leaves the font alone.
                        if (Model.UseFontStyle)
                        {
                            if (FontLibraryVisibility == Visibility.Visible.ToString())
                            {
                                numberFontStyleCell.FontWithStyle.UseFontStyle = true;
                                // The name is written together with the flag, so this branch never
                                // sets a style name while UseFontStyle stays off.
                                numberFontStyleCell.FontWithStyle.FontStyleName = Model.FontStyleName;
                            }
                        }
                        else if (FontVisibility == Visibility.Visible.ToString())
                        {
                            numberFontStyleCell.FontWithStyle.UseFontStyle = false;
                        }
                    }

                    // With X "10", Y "20" and width and height blank, the numeric graphic moves to
                    // (10, 20) and keeps its size.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            numericCharInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            numericCharInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            numericCharInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            numericCharInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    //条件显示
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // The condition goes into DisplaySettings.Settings; only
                        // ConditionControl inside it is replaced.
                        numericCharInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // A numeric width of 64 becomes 65 and then 64 again. The value read here
                    // already includes any width set just above.
                    double widthTemp = numericCharInfo.Position.Width;
                    numericCharInfo.Position.SetWidth(widthTemp + 1);
                    numericCharInfo.Position.SetWidth(widthTemp);
                }
            }

            // Switch change pass. There is no font step; the position, condition and width steps
            // follow the numeric character pass.
            foreach (IGraphic graphic in selectedGraphics)
            {
                // Only graphics that are SwitchChangeInfo match; each graphic is tested again from
                // the start of the selection.
                var switchChangeInfo = graphic as SwitchChangeInfo;
                if (switchChangeInfo != null)
                {
                    // With only height "30" filled in, the switch change keeps X, Y and width and
                    // becomes 30 high.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            switchChangeInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            switchChangeInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            switchChangeInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            switchChangeInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    //条件显示
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        // Model.Settings and its ConditionControl are dereferenced for every
                        // matching graphic; a null at either throws here and ends FunOk.
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // The DTO is wrapped in a new ConditionControlData that replaces only
                        // ConditionControl inside DisplaySettings.Settings; both DisplaySettings
                        // and Settings must be non-null at this point.
                        switchChangeInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Example: width 200 set from the dialog reads back as 200 here, goes to 201
                    // and returns to 200.
                    double widthTemp = switchChangeInfo.Position.Width;
                    switchChangeInfo.Position.SetWidth(widthTemp + 1);
                    switchChangeInfo.Position.SetWidth(widthTemp);
                }
            }

            // Single selector pass, with the same three steps as the switch change pass and no
            // font handling.
            foreach (IGraphic graphic in selectedGraphics)
            {
                // Graphics of other kinds fall through this pass without being read.
                var singleSelectorInfo = graphic as SingleSelectorInfo;
                if (singleSelectorInfo != null)
                {
                    // With X "0" and Y "0" filled in, each selected selector is moved to the
                    // origin and keeps its size.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            singleSelectorInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            singleSelectorInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            singleSelectorInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            singleSelectorInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // Both UseDisplayCondition and a shown display section are needed. If either
                    // is missing, the selector keeps its existing condition control untouched.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            // Example: EffectiveType Condition with Display, Flash and
                            // Acoustooptic all true leaves the DTO with all three false before it
                            // is wrapped.
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // The selector's previous ConditionControl object is replaced, not edited,
                        // so nothing of it carries over.
                        singleSelectorInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 90 goes to 91 and back to 90, whether or not the position fields
                    // changed it.
                    double widthTemp = singleSelectorInfo.Position.Width;
                    singleSelectorInfo.Position.SetWidth(widthTemp + 1);
                    singleSelectorInfo.Position.SetWidth(widthTemp);
                }
            }

            // File browser pass: position, condition control, width nudge.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var fileBrowserInfo = graphic as FileBrowserInfo;
                // Only FileBrowserInfo instances pass this test; everything else is left for later
                // passes.
                if (fileBrowserInfo != null)
                {
                    // A hidden position section skips all four fields here, even when the text
                    // boxes hold values.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            fileBrowserInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            fileBrowserInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            fileBrowserInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            fileBrowserInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // The same condition settings reach every selected file browser, since each
                    // call rebuilds them from one Model.Settings.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // Only ConditionControl is swapped; other members of
                        // DisplaySettings.Settings on the file browser keep their values.
                        fileBrowserInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 300 goes to 301 and back to 300.
                    double widthTemp = fileBrowserInfo.Position.Width;
                    fileBrowserInfo.Position.SetWidth(widthTemp + 1);
                    fileBrowserInfo.Position.SetWidth(widthTemp);
                }
            }

            // User rights browser pass, built the same way as the file browser pass.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var userRightsBrowserInfo = graphic as UserRightsBrowserInfo;
                if (userRightsBrowserInfo != null)
                {
                    // With X "5", Y "5", width "400" and height "250", the browser lands at (5, 5)
                    // with size 400 × 250; the four setters run in that order.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            userRightsBrowserInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            userRightsBrowserInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            userRightsBrowserInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            userRightsBrowserInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // In a selection that mixes kinds, the condition from the dialog reaches every
                    // kind that has a pass with this block.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // The condition lands in DisplaySettings.Settings.ConditionControl, the
                        // same path used by the switch pass.
                        userRightsBrowserInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 400 goes to 401 and back to 400.
                    double widthTemp = userRightsBrowserInfo.Position.Width;
                    userRightsBrowserInfo.Position.SetWidth(widthTemp + 1);
                    userRightsBrowserInfo.Position.SetWidth(widthTemp);
                }
            }

            // Bar pass: position, condition control and width nudge, with no font step.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var barInfo = graphic as BarInfo;
                if (barInfo != null)
                {
                    // Only the coordinates whose text passes the blank test are changed. With Y
                    // "60" alone, a bar keeps X, width and height.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            barInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            barInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            barInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            barInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // The gate is checked again for each bar. Neither flag changes during FunOk,
                    // so every bar gets the same outcome.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // Each bar receives its own ConditionControlData wrapper.
                        barInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 24 goes to 25 and back to 24.
                    double widthTemp = barInfo.Position.Width;
                    barInfo.Position.SetWidth(widthTemp + 1);
                    barInfo.Position.SetWidth(widthTemp);
                }
            }

            // Meter pass, with the same three steps as the bar pass.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var meterInfo = graphic as MeterInfo;
                if (meterInfo != null)
                {
                    // Setting width "150" and height "150" makes every selected meter 150 × 150
                    // while X and Y stay as they were when those fields are blank.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            meterInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            meterInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            meterInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            meterInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // With UseDisplayCondition off, an existing condition on the meter is kept as
                    // it is.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // The meter's condition path is DisplaySettings.Settings.ConditionControl.
                        meterInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 150 goes to 151 and back to 150.
                    double widthTemp = meterInfo.Position.Width;
                    meterInfo.Position.SetWidth(widthTemp + 1);
                    meterInfo.Position.SetWidth(widthTemp);
                }
            }

            // Pie chart pass: position, condition control, width nudge.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var pieChartInfo = graphic as PieChartInfo;
                if (pieChartInfo != null)
                {
                    // X "-20" parses to -20 and is passed to SetX; this method applies no lower
                    // bound.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            pieChartInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            pieChartInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            pieChartInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            pieChartInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // SaveTo is called for this pie chart; the clearing below changes only the DTO
                    // just returned.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // Each pie chart receives its own wrapped condition.
                        pieChartInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 180 goes to 181 and back to 180.
                    double widthTemp = pieChartInfo.Position.Width;
                    pieChartInfo.Position.SetWidth(widthTemp + 1);
                    pieChartInfo.Position.SetWidth(widthTemp);
                }
            }
            // Disk curve pass, with the same three steps as the pie chart pass.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var diskCurveInfo = graphic as DiskCurveInfo;
                if (diskCurveInfo != null)
                {
                    // With width "250" and height blank, only the width of each disk curve
                    // changes.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            diskCurveInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            diskCurveInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            diskCurveInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            diskCurveInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // The condition step runs for disk curves after their position has already
                    // changed, so a failure here keeps the new position.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // The condition replaces DisplaySettings.Settings.ConditionControl.
                        diskCurveInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 250 goes to 251 and back to 250.
                    double widthTemp = diskCurveInfo.Position.Width;
                    diskCurveInfo.Position.SetWidth(widthTemp + 1);
                    diskCurveInfo.Position.SetWidth(widthTemp);
                }
            }
            // Trend chart pass: position, condition control, width nudge.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var trendChartInfo = graphic as TrendChartInfo;
                if (trendChartInfo != null)
                {
                    // X "12.5" parses to 12.5 in a culture with a dot separator; under a
                    // comma-decimal culture that text is read differently or fails.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            trendChartInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            trendChartInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            trendChartInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            trendChartInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // The trend chart gets the same condition as all earlier kinds in this call.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // Only ConditionControl inside DisplaySettings.Settings changes on the
                        // trend chart.
                        trendChartInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 500 goes to 501 and back to 500.
                    double widthTemp = trendChartInfo.Position.Width;
                    trendChartInfo.Position.SetWidth(widthTemp + 1);
                    trendChartInfo.Position.SetWidth(widthTemp);
                }
            }
            // XY chart pass, with the same three steps as the trend chart pass.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var xyChartInfo = graphic as XYChartInfo;
                if (xyChartInfo != null)
                {
                    // Height "0" is not blank text, so it reaches SetHeight as 0.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            xyChartInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            xyChartInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            xyChartInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            xyChartInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // When the display section is hidden the chart keeps its condition, even if
                    // UseDisplayCondition is on.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        // The XY chart's condition path is
                        // DisplaySettings.Settings.ConditionControl.
                        xyChartInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 320 goes to 321 and back to 320.
                    double widthTemp = xyChartInfo.Position.Width;
                    xyChartInfo.Position.SetWidth(widthTemp + 1);
                    xyChartInfo.Position.SetWidth(widthTemp);
                }
            }
            // Data block pass: position, condition control, width nudge. It is the last kind that
            // gets a ConditionControl replacement before the scale and table passes switch to
            // rebuilt settings.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var dataBlockInfo = graphic as DataBlockInfo;
                if (dataBlockInfo != null)
                {
                    // With Y "100" alone, every data block moves to Y 100 and keeps X and size.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            dataBlockInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            dataBlockInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            dataBlockInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            dataBlockInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // The data block receives the condition exactly as the earlier kinds do.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }
                        dataBlockInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 80 goes to 81 and back to 80.
                    double widthTemp = dataBlockInfo.Position.Width;
                    dataBlockInfo.Position.SetWidth(widthTemp + 1);
                    dataBlockInfo.Position.SetWidth(widthTemp);
                }
            }
            // Model.Settings must be a DisplaySettingsWithoutPositionData for this and
            // every pass that calls BuildDisplaySettingInfo; any other type throws
            // InvalidCastException at the cast.
            foreach (IGraphic graphic in selectedGraphics)
            {
                // Scale pass. Display settings are replaced as a whole through
                // BuildDisplaySettingInfo rather than by swapping ConditionControl.
                var scaleInfo = graphic as ScaleInfo;
                if (scaleInfo != null)
                {
                    // The scale's position fields follow the same rule as every other pass.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            scaleInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            scaleInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            scaleInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            scaleInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The scale stores whatever BuildDisplaySettingInfo returns in
                        // DisplaySetting. Unlike the table and shape passes, no Condition check
                        // follows, so the manual flags stay as built.
                        scaleInfo.DisplaySetting =
                            BuildDisplaySettingInfo(Model.Settings);
                    }
                    // Width 40 goes to 41 and back to 40.
                    double widthTemp = scaleInfo.Position.Width;
                    scaleInfo.Position.SetWidth(widthTemp + 1);
                    scaleInfo.Position.SetWidth(widthTemp);
                }
            }
            // Table pass: position, then a whole DisplaySettings rebuilt from the dialog with the
            // flags cleared when Condition, then the width nudge.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var tableInfo = graphic as TableInfo;
                if (tableInfo != null)
                {
                    // With X "0", Y "0", width "600" and height "400", the table fills a 600 × 400
                    // area at the origin.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            tableInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            tableInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            tableInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            tableInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The previous DisplaySettingInfo object is replaced, not merged, so the
                        // table keeps nothing from its old display settings.
                        tableInfo.DisplaySettingInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // The flags are cleared here when the rebuilt settings are Condition.
                        // DisplaySettings is read without a null check, so BuildDisplaySettingInfo
                        // must return an object for this kind.
                        if (tableInfo.DisplaySettingInfo.VisibilityType == VisibilityType.Condition
                            && tableInfo.DisplaySettingInfo.ManualDisplay != null)
                        {
                            tableInfo.DisplaySettingInfo.ManualDisplay.Display = false;
                            tableInfo.DisplaySettingInfo.ManualDisplay.Flash = false;
                            tableInfo.DisplaySettingInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }
                    // Width 600 goes to 601 and back to 600.
                    var widthTemp = tableInfo.Position.Width;
                    tableInfo.Position.SetWidth(widthTemp + 1);
                    tableInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Sliding pass: position, condition control, width nudge.
                var slidingInfo = graphic as SlidingInfo;
                if (slidingInfo != null)
                {
                    // The sliding graphic's four coordinates follow the per-field rule; a blank
                    // field leaves its value.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            slidingInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            slidingInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            slidingInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            slidingInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // Both the flag and the shown section are required before the sliding
                    // graphic's condition changes.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // ConditionControl inside DisplaySettings.Settings is the only member
                        // replaced on the sliding graphic.
                        slidingInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 260 goes to 261 and back to 260.
                    var widthTemp = slidingInfo.Position.Width;
                    slidingInfo.Position.SetWidth(widthTemp + 1);
                    slidingInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Move pass: fonts of tag status items as in the switch pass, then position,
                // condition control and the width nudge.
                var moveInfo = graphic as MoveInfo;

                if (moveInfo != null)
                {
                    // The font step runs only with UseModifyFont; without it, NewTag is not read
                    // at all.
                    if (Model.UseModifyFont)
                    {
                        // There is no null guard on Statuses. With font modification on, a MoveInfo
                        // must carry a NewTag with non-null Statuses, otherwise a
                        // NullReferenceException stops the method. Graphics handled by earlier
                        // passes keep their changes.
                        foreach (var tagStatus in moveInfo.NewTag.Statuses)
                        {
                            // Statuses of another type are skipped and keep their fonts.
                            var status = tagStatus as TagStatusData;
                            if (status == null) continue;

                            // Every item of each TagStatusData is visited by index; an empty Items
                            // list does nothing.
                            for (int column = 0;
                                column < status.Items.Count;
                                column++)
                            {
                                var fontStyleData = status.Items[column].FontStyleInfo;
                                if (Model.UseFontStyle)
                                {
                                    // With the library section hidden and UseFontStyle on, move
                                    // items keep their current font style.
                                    if (FontLibraryVisibility == Visibility.Visible.ToString())
                                    {
                                        fontStyleData.UseFontStyle = true;
                                        fontStyleData.FontStyleName = Model.FontStyleName;
                                    }
                                }
                                else if (FontVisibility == Visibility.Visible.ToString())
                                {
                                    // Clearing the flag leaves FontStyleName on each move item as
                                    // it was.
                                    fontStyleData.UseFontStyle = false;
                                }
                            }
                        }
                    }

                    // The position fields are applied after the fonts, so a font failure above
                    // means no position change for this graphic.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            moveInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            moveInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            moveInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            moveInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    // The move graphic's condition is built and cleared exactly as in the switch
                    // pass.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // The move graphic's DisplaySettings.Settings receives a new
                        // ConditionControl; the rest of Settings stays.
                        moveInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }
                    // Width 70 goes to 71 and back to 70.
                    double widthTemp = moveInfo.Position.Width;
                    moveInfo.Position.SetWidth(widthTemp + 1);
                    moveInfo.Position.SetWidth(widthTemp);
                }
            }

            // From here to the recipe display pass, except touch sources, each kind gets position,
            // condition control with manual flags cleared in condition mode, and the width nudge.
            foreach (IGraphic graphic in selectedGraphics)
            {
                // Popup window pass: position, condition control, width nudge.
                var popupWindowInfo = graphic as PopupWindowInfo;

                if (popupWindowInfo != null)
                {
                    // With X "300" and Y "200", each popup window is moved there and keeps its
                    // size.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            popupWindowInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            popupWindowInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            popupWindowInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            popupWindowInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The popup's condition is replaced only when both the flag and the display
                    // section allow it.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // Only ConditionControl inside DisplaySettings.Settings changes on the
                        // popup.
                        popupWindowInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 320 goes to 321 and back to 320.
                    var widthTemp = popupWindowInfo.Position.Width;
                    popupWindowInfo.Position.SetWidth(widthTemp + 1);
                    popupWindowInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Alert and event pass, with the same three steps as the popup window pass.
                var alertAndEventInfo = graphic as AlertAndEventInfo;
                if (alertAndEventInfo != null)
                {
                    // Width "800" and height "300" resize every selected alert list while leaving
                    // X and Y when those are blank.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            alertAndEventInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            alertAndEventInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            alertAndEventInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            alertAndEventInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The alert list's condition comes from the same Model.Settings as every other
                    // kind.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // A new ConditionControlData replaces the alert list's old one.
                        alertAndEventInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 800 goes to 801 and back to 800.
                    var widthTemp = alertAndEventInfo.Position.Width;
                    alertAndEventInfo.Position.SetWidth(widthTemp + 1);
                    alertAndEventInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // History data pass: position, condition control, width nudge.
                var historyDataInfo = graphic as HistoryDataInfo;
                if (historyDataInfo != null)
                {
                    // The history data graphic changes only the coordinates whose text passes the
                    // blank test.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            historyDataInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            historyDataInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            historyDataInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            historyDataInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // With the display section hidden, the history graphic's condition is left as
                    // it was.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // The history graphic's DisplaySettings.Settings.ConditionControl is
                        // replaced.
                        historyDataInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 640 goes to 641 and back to 640.
                    var widthTemp = historyDataInfo.Position.Width;
                    historyDataInfo.Position.SetWidth(widthTemp + 1);
                    historyDataInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Operation log pass, with the same three steps as the history data pass.
                var operateLogInfo = graphic as OperateLogInfo;
                if (operateLogInfo != null)
                {
                    // Y "500" alone moves every operation log to Y 500.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            operateLogInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            operateLogInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            operateLogInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            operateLogInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The log's condition follows the same Condition-mode clearing as the other
                    // kinds.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // Only the ConditionControl member of the log's Settings changes.
                        operateLogInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 640 goes to 641 and back to 640.
                    var widthTemp = operateLogInfo.Position.Width;
                    operateLogInfo.Position.SetWidth(widthTemp + 1);
                    operateLogInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Touch source pass: position and the width nudge only. This kind has no display
                // condition step, so its condition settings stay as they were whatever the dialog
                // holds.
                var touchSourceInfo = graphic as TouchSourceInfo;
                if (touchSourceInfo != null)
                {
                    // Touch source coordinates use the same per-field rule as the other kinds.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            touchSourceInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            touchSourceInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            touchSourceInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            touchSourceInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The nudge runs for every touch source, so SetWidth is called twice even when
                    // nothing else changed: 50 → 51 → 50.
                    var widthTemp = touchSourceInfo.Position.Width;
                    touchSourceInfo.Position.SetWidth(widthTemp + 1);
                    touchSourceInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Canvas component pass: position, condition control, width nudge.
                var canvasComponentInfo = graphic as CanvasComponentInfo;
                if (canvasComponentInfo != null)
                {
                    // With width "1024" and height "768", each canvas component is resized and X
                    // and Y stay when blank.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            canvasComponentInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            canvasComponentInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            canvasComponentInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            canvasComponentInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The canvas component's condition is rebuilt from Model.Settings for this
                    // graphic.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // Only ConditionControl inside the canvas component's
                        // DisplaySettings.Settings is swapped.
                        canvasComponentInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 1024 goes to 1025 and back to 1024.
                    var widthTemp = canvasComponentInfo.Position.Width;
                    canvasComponentInfo.Position.SetWidth(widthTemp + 1);
                    canvasComponentInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Calendar and time pass, with the same three steps as the canvas component pass.
                var calendarAndTimeInfo = graphic as CalendarAndTimeInfo;
                if (calendarAndTimeInfo != null)
                {
                    // X "8" and Y "8" place each calendar graphic at (8, 8).
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            calendarAndTimeInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            calendarAndTimeInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            calendarAndTimeInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            calendarAndTimeInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The calendar graphic's condition step needs the flag and a shown display
                    // section.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // The calendar graphic gets a new ConditionControlData; its other settings
                        // remain.
                        calendarAndTimeInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 160 goes to 161 and back to 160.
                    var widthTemp = calendarAndTimeInfo.Position.Width;
                    calendarAndTimeInfo.Position.SetWidth(widthTemp + 1);
                    calendarAndTimeInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // QR code pass: position, condition control, width nudge.
                var qrCodeInfo = graphic as QRCodeInfo;
                if (qrCodeInfo != null)
                {
                    // Width "100" and height "100" make each QR code square at 100; blank fields
                    // keep their values.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            qrCodeInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            qrCodeInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            qrCodeInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            qrCodeInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // A QR code's condition is replaced just as for the other control-like kinds.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // DisplaySettings.Settings.ConditionControl on the QR code receives the
                        // wrapped DTO.
                        qrCodeInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 100 goes to 101 and back to 100.
                    var widthTemp = qrCodeInfo.Position.Width;
                    qrCodeInfo.Position.SetWidth(widthTemp + 1);
                    qrCodeInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // PDF pass, with the same three steps as the QR code pass.
                var pdfInfo = graphic as PDFInfo;
                if (pdfInfo != null)
                {
                    // Each PDF graphic takes only the filled-in coordinates.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            pdfInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            pdfInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            pdfInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            pdfInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The PDF graphic keeps its condition when UseDisplayCondition is off.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // Only ConditionControl changes on the PDF graphic's Settings.
                        pdfInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 500 goes to 501 and back to 500.
                    var widthTemp = pdfInfo.Position.Width;
                    pdfInfo.Position.SetWidth(widthTemp + 1);
                    pdfInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Media player pass: position, condition control, width nudge.
                var mediaPlayerInfo = graphic as MediaPlayerInfo;
                if (mediaPlayerInfo != null)
                {
                    // X "0" with the other fields blank moves each player to the left edge and
                    // keeps its size.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            mediaPlayerInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            mediaPlayerInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            mediaPlayerInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            mediaPlayerInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The player's condition gets the same Condition-mode clearing of manual
                    // flags.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // A new ConditionControlData replaces the player's ConditionControl.
                        mediaPlayerInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 480 goes to 481 and back to 480.
                    var widthTemp = mediaPlayerInfo.Position.Width;
                    mediaPlayerInfo.Position.SetWidth(widthTemp + 1);
                    mediaPlayerInfo.Position.SetWidth(widthTemp);
                }
            }

            // VNC client pass, with the same three steps as the media player pass.
            foreach (IGraphic graphic in selectedGraphics)
            {
                var vncClientInfo = graphic as VNCClientInfo;
                if (vncClientInfo != null)
                {
                    // Width "1280" alone changes only the VNC client's width.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            vncClientInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            vncClientInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            vncClientInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            vncClientInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The VNC client's condition step uses the same gate as the other kinds.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // Only ConditionControl inside the VNC client's Settings is replaced.
                        vncClientInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 1280 goes to 1281 and back to 1280.
                    var widthTemp = vncClientInfo.Position.Width;
                    vncClientInfo.Position.SetWidth(widthTemp + 1);
                    vncClientInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Pipeline pass: position, condition control, width nudge.
                var pipelineInfo = graphic as PipelineInfo;
                if (pipelineInfo != null)
                {
                    // With X and Y filled in, each pipeline moves as a block; width and height
                    // stay when blank.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            pipelineInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            pipelineInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            pipelineInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            pipelineInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The pipeline's condition is rebuilt and cleared in Condition mode before
                    // wrapping.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // Pipeline DisplaySettings.Settings.ConditionControl receives the new
                        // wrapper.
                        pipelineInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 200 goes to 201 and back to 200.
                    var widthTemp = pipelineInfo.Position.Width;
                    pipelineInfo.Position.SetWidth(widthTemp + 1);
                    pipelineInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Elbow pass, with the same three steps as the pipeline pass.
                var elbowComponentInfo = graphic as ElbowComponentInfo;
                if (elbowComponentInfo != null)
                {
                    // Elbow coordinates follow the same per-field rule as the pipeline.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            elbowComponentInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            elbowComponentInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            elbowComponentInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            elbowComponentInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The elbow's condition is replaced only when both the flag and the display
                    // section allow it.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // A new ConditionControlData replaces the elbow's ConditionControl.
                        elbowComponentInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 40 goes to 41 and back to 40.
                    var widthTemp = elbowComponentInfo.Position.Width;
                    elbowComponentInfo.Position.SetWidth(widthTemp + 1);
                    elbowComponentInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Recipe display pass, the last kind that receives a ConditionControl replacement.
                var recipeDisplayInfo = graphic as RecipeDisplayInfo;
                if (recipeDisplayInfo != null)
                {
                    // The recipe display takes only the filled-in coordinates.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            recipeDisplayInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            recipeDisplayInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            recipeDisplayInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            recipeDisplayInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    // The recipe display's condition follows the same Condition-mode rule.
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        ConditionControlDto conditionControlDto = new ConditionControlDto();
                        conditionControlDto = Model.Settings.ConditionControl.SaveTo();
                        if (conditionControlDto.EffectiveType ==
                            EffectiveTypeDto.Condition && conditionControlDto.ManualDisplay != null)
                        {
                            conditionControlDto.ManualDisplay.Display = false;
                            conditionControlDto.ManualDisplay.Flash = false;
                            conditionControlDto.ManualDisplay.Acoustooptic = false;
                        }

                        // Only ConditionControl changes inside the recipe display's Settings.
                        recipeDisplayInfo.DisplaySettings.Settings.ConditionControl = new ConditionControlData(conditionControlDto);
                    }

                    // Width 700 goes to 701 and back to 700.
                    var widthTemp = recipeDisplayInfo.Position.Width;
                    recipeDisplayInfo.Position.SetWidth(widthTemp + 1);
                    recipeDisplayInfo.Position.SetWidth(widthTemp);
                }
            }

            // From here to the sector ring pass, each shape gets position, a whole DisplaySettings
            // rebuilt from the dialog with the flags cleared when Condition, and the width
            // nudge.
            foreach (IGraphic graphic in selectedGraphics)
            {
                // Line pass. The rebuilt settings go into DisplayInfo and are then tested for
                // Condition mode.
                var lineInfo = graphic as LineInfo;
                if (lineInfo != null)
                {
                    // For a line, setting width "0" passes the value straight to SetWidth like any
                    // other number.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            lineInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            lineInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            lineInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            lineInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // DisplayInfo is replaced by the built object, and the Condition test
                        // below reads it without a null check.
                        lineInfo.DisplayInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // Example: a built VisibilityType of Condition with Flash true ends with
                        // Flash false on the line; any other VisibilityType keeps the built flags.
                        if (lineInfo.DisplayInfo.VisibilityType == VisibilityType.Condition
                            && lineInfo.DisplayInfo.ManualDisplay != null)
                        {
                            lineInfo.DisplayInfo.ManualDisplay.Display = false;
                            lineInfo.DisplayInfo.ManualDisplay.Flash = false;
                            lineInfo.DisplayInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 150 goes to 151 and back to 150.
                    var widthTemp = lineInfo.Position.Width;
                    lineInfo.Position.SetWidth(widthTemp + 1);
                    lineInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Poly line pass, with the same steps as the line pass.
                var polyLineInfo = graphic as PolyLineInfo;
                if (polyLineInfo != null)
                {
                    // Poly line coordinates use the same per-field rule.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            polyLineInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            polyLineInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            polyLineInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            polyLineInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The poly line's DisplayInfo is replaced by the built settings.
                        polyLineInfo.DisplayInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // The three flags are reset only for Condition mode with a non-null
                        // ManualDisplay.
                        if (polyLineInfo.DisplayInfo.VisibilityType == VisibilityType.Condition
                            && polyLineInfo.DisplayInfo.ManualDisplay != null)
                        {
                            polyLineInfo.DisplayInfo.ManualDisplay.Display = false;
                            polyLineInfo.DisplayInfo.ManualDisplay.Flash = false;
                            polyLineInfo.DisplayInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 90 goes to 91 and back to 90.
                    var widthTemp = polyLineInfo.Position.Width;
                    polyLineInfo.Position.SetWidth(widthTemp + 1);
                    polyLineInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Rectangle pass, with the same steps as the line pass.
                var rectangleInfo = graphic as RectangleInfo;
                if (rectangleInfo != null)
                {
                    // With X "10", Y "10", width "50" and height "30", the rectangle becomes 50 ×
                    // 30 at (10, 10).
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            rectangleInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            rectangleInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            rectangleInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            rectangleInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The rectangle's previous DisplayInfo is dropped for the built one.
                        rectangleInfo.DisplayInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // In Condition mode the rectangle's manual display, flash and
                        // acousto-optic flags end false.
                        if (rectangleInfo.DisplayInfo.VisibilityType == VisibilityType.Condition
                            && rectangleInfo.DisplayInfo.ManualDisplay != null)
                        {
                            rectangleInfo.DisplayInfo.ManualDisplay.Display = false;
                            rectangleInfo.DisplayInfo.ManualDisplay.Flash = false;
                            rectangleInfo.DisplayInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 50 goes to 51 and back to 50.
                    var widthTemp = rectangleInfo.Position.Width;
                    rectangleInfo.Position.SetWidth(widthTemp + 1);
                    rectangleInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Polygon pass, with the same steps as the line pass.
                var polygonInfo = graphic as PolygonInfo;
                if (polygonInfo != null)
                {
                    // Polygon coordinates follow the per-field rule.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            polygonInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            polygonInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            polygonInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            polygonInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The polygon's DisplayInfo is replaced by the built settings.
                        polygonInfo.DisplayInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // The flags are reset only in Condition mode, and only when ManualDisplay
                        // exists.
                        if (polygonInfo.DisplayInfo.VisibilityType == VisibilityType.Condition
                            && polygonInfo.DisplayInfo.ManualDisplay != null)
                        {
                            polygonInfo.DisplayInfo.ManualDisplay.Display = false;
                            polygonInfo.DisplayInfo.ManualDisplay.Flash = false;
                            polygonInfo.DisplayInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 120 goes to 121 and back to 120.
                    var widthTemp = polygonInfo.Position.Width;
                    polygonInfo.Position.SetWidth(widthTemp + 1);
                    polygonInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Ellipse pass. The built settings go into DisplaySetting rather than DisplayInfo,
                // with the same Condition clearing.
                var ellipseInfo = graphic as EllipseInfo;
                if (ellipseInfo != null)
                {
                    // Width "60" and height "60" turn each ellipse into a 60-unit circle box.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            ellipseInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            ellipseInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            ellipseInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            ellipseInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The ellipse stores the built object in DisplaySetting, which is read
                        // without a null check below.
                        ellipseInfo.DisplaySetting =
                            BuildDisplaySettingInfo(Model.Settings);
                        // In Condition mode with a ManualDisplay present, the ellipse's three
                        // manual flags are set false.
                        if (ellipseInfo.DisplaySetting.VisibilityType == VisibilityType.Condition
                            && ellipseInfo.DisplaySetting.ManualDisplay != null)
                        {
                            ellipseInfo.DisplaySetting.ManualDisplay.Display = false;
                            ellipseInfo.DisplaySetting.ManualDisplay.Flash = false;
                            ellipseInfo.DisplaySetting.ManualDisplay.Acoustooptic = false;
                        }
                    }
                    // Width 60 goes to 61 and back to 60.
                    var widthTemp = ellipseInfo.Position.Width;
                    ellipseInfo.Position.SetWidth(widthTemp + 1);
                    ellipseInfo.Position.SetWidth(widthTemp);
                }
            }
            foreach (IGraphic graphic in selectedGraphics)
            {
                // Arc pass, with the same steps as the line pass, storing into DisplayInfo.
                var arcInfo = graphic as ArcInfo;
                if (arcInfo != null)
                {
                    // Arc coordinates follow the per-field rule.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            arcInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            arcInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            arcInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            arcInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The arc's DisplayInfo is replaced by the built settings.
                        arcInfo.DisplayInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // The three flags are cleared only for Condition mode with a ManualDisplay
                        // present.
                        if (arcInfo.DisplayInfo.VisibilityType == VisibilityType.Condition
                            && arcInfo.DisplayInfo.ManualDisplay != null)
                        {
                            arcInfo.DisplayInfo.ManualDisplay.Display = false;
                            arcInfo.DisplayInfo.ManualDisplay.Flash = false;
                            arcInfo.DisplayInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 80 goes to 81 and back to 80.
                    var widthTemp = arcInfo.Position.Width;
                    arcInfo.Position.SetWidth(widthTemp + 1);
                    arcInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Sector pass, with the same steps as the arc pass.
                var sectorInfo = graphic as SectorInfo;
                if (sectorInfo != null)
                {
                    // Sector coordinates follow the per-field rule.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            sectorInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            sectorInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            sectorInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            sectorInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The sector's DisplayInfo is replaced by the built settings.
                        sectorInfo.DisplayInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // In Condition mode the sector's manual flags are cleared.
                        if (sectorInfo.DisplayInfo.VisibilityType == VisibilityType.Condition
                            && sectorInfo.DisplayInfo.ManualDisplay != null)
                        {
                            sectorInfo.DisplayInfo.ManualDisplay.Display = false;
                            sectorInfo.DisplayInfo.ManualDisplay.Flash = false;
                            sectorInfo.DisplayInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 100 goes to 101 and back to 100.
                    var widthTemp = sectorInfo.Position.Width;
                    sectorInfo.Position.SetWidth(widthTemp + 1);
                    sectorInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Sector ring pass, the last shape that reads DisplayInfo without a null check.
                var sectorRingInfo = graphic as SectorRingInfo;
                if (sectorRingInfo != null)
                {
                    // Sector ring coordinates follow the per-field rule.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            sectorRingInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            sectorRingInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            sectorRingInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            sectorRingInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The sector ring's DisplayInfo is replaced by the built settings.
                        sectorRingInfo.DisplayInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // The flags are reset only in Condition mode with a ManualDisplay present.
                        if (sectorRingInfo.DisplayInfo.VisibilityType == VisibilityType.Condition
                            && sectorRingInfo.DisplayInfo.ManualDisplay != null)
                        {
                            sectorRingInfo.DisplayInfo.ManualDisplay.Display = false;
                            sectorRingInfo.DisplayInfo.ManualDisplay.Flash = false;
                            sectorRingInfo.DisplayInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 100 goes to 101 and back to 100.
                    var widthTemp = sectorRingInfo.Position.Width;
                    sectorRingInfo.Position.SetWidth(widthTemp + 1);
                    sectorRingInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Static picture pass: position, rebuilt DisplaySetting and the width nudge, with
                // a null test on the built settings.
                var staticPictureInfo = graphic as StaticPictureInfo;
                if (staticPictureInfo != null)
                {
                    // Static picture coordinates follow the per-field rule.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            staticPictureInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            staticPictureInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            staticPictureInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            staticPictureInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }
                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // A null result from BuildDisplaySettingInfo is stored as it is; the test
                        // below then skips the clearing.
                        staticPictureInfo.DisplaySetting =
                            BuildDisplaySettingInfo(Model.Settings);
                        // Null is tested first, so the short-circuit keeps VisibilityType from
                        // being read on a null object.
                        if (staticPictureInfo.DisplaySetting != null
                            && staticPictureInfo.DisplaySetting.VisibilityType == VisibilityType.Condition
                            && staticPictureInfo.DisplaySetting.ManualDisplay != null)
                        {
                            staticPictureInfo.DisplaySetting.ManualDisplay.Display = false;
                            staticPictureInfo.DisplaySetting.ManualDisplay.Flash = false;
                            staticPictureInfo.DisplaySetting.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 240 goes to 241 and back to 240.
                    var widthTemp = staticPictureInfo.Position.Width;
                    staticPictureInfo.Position.SetWidth(widthTemp + 1);
                    staticPictureInfo.Position.SetWidth(widthTemp);
                }
            }

            foreach (IGraphic graphic in selectedGraphics)
            {
                // Static text pass: per-content fonts, then position, rebuilt DisplaySettingInfo
                // and the width nudge.
                var staticTextInfo = graphic as StaticTextInfo;
                if (staticTextInfo != null)
                {
                    // The font rule matches the switch pass, but is applied to each content item's
                    // FontStyleInfo.
                    if (Model.UseModifyFont)
                    {
                        // Every content entry of NormalInfo is visited; NormalInfo and its list
                        // are dereferenced without a test once font modification is on.
                        foreach (StaticTextContentInfo publicPropertyInfo in staticTextInfo.NormalInfo.StaticTextContentInfos)
                        {
                            // Null entries are skipped instead of stopping the loop.
                            if (publicPropertyInfo == null) continue;
                            // Contents without a FontStyleInfo keep their font; the position and
                            // display steps still apply to the text.
                            if (publicPropertyInfo.FontStyleInfo == null) continue;

                            // Style on with the library shown sets the style name on this content.
                            // Style off with the font section shown clears only the flag.
                            if (Model.UseFontStyle)
                            {
                                if (FontLibraryVisibility == Visibility.Visible.ToString())
                                {
                                    publicPropertyInfo.FontStyleInfo.UseFontStyle = true;
                                    // Each content entry receives the same FontStyleName.
                                    publicPropertyInfo.FontStyleInfo.FontStyleName = Model.FontStyleName;
                                }
                            }
                            else if (FontVisibility == Visibility.Visible.ToString())
                            {
                                // Clearing UseFontStyle leaves this content's FontStyleName as it
                                // was.
                                publicPropertyInfo.FontStyleInfo.UseFontStyle = false;
                            }
                        }
                    }

                    // The position step runs after the fonts, so a failure above leaves this text
                    // unmoved.
                    if (PositionVisibility == Visibility.Visible.ToString())
                    {
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionX))
                            staticTextInfo.Position.SetX(double.Parse(Model.PositionX));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionY))
                            staticTextInfo.Position.SetY(double.Parse(Model.PositionY));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionWidth))
                            staticTextInfo.Position.SetWidth(double.Parse(Model.PositionWidth));
                        if (!StringHelper.IsNullOrEmptyOrBlank(Model.PositionHeight))
                            staticTextInfo.Position.SetHeight(double.Parse(Model.PositionHeight));
                    }

                    if (Model.UseDisplayCondition && DisplaySetVisibility == Visibility.Visible.ToString())
                    {
                        // The static text stores the built object in DisplaySettingInfo, replacing
                        // the old one.
                        staticTextInfo.DisplaySettingInfo =
                            BuildDisplaySettingInfo(Model.Settings);
                        // The null test comes first, so a null built object is kept and the
                        // clearing is skipped.
                        if (staticTextInfo.DisplaySettingInfo != null
                            && staticTextInfo.DisplaySettingInfo.VisibilityType == VisibilityType.Condition
                            && staticTextInfo.DisplaySettingInfo.ManualDisplay != null)
                        {
                            staticTextInfo.DisplaySettingInfo.ManualDisplay.Display = false;
                            staticTextInfo.DisplaySettingInfo.ManualDisplay.Flash = false;
                            staticTextInfo.DisplaySettingInfo.ManualDisplay.Acoustooptic = false;
                        }
                    }

                    // Width 200 goes to 201 and back to 200. This is the last change FunOk makes
                    // to any graphic.
                    var widthTemp = staticTextInfo.Position.Width;
                    staticTextInfo.Position.SetWidth(widthTemp + 1);
                    staticTextInfo.Position.SetWidth(widthTemp);
                }
            }

            // Runs only after every pass finished without an exception, so the language value is
            // written back once per successful OK.
            SetCurrentLanguageSn(GetLanguageSn(GetCurrentLanguage()));
            // TryClose(true) closes the dialog with a true result. It is reached only when no step
            // above threw.
            TryClose(true);
        }
    }
}
