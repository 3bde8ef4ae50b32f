/*
 * Edits one data sample entry in a tabbed dialog with three child panes: properties, a serial
 * channel list and a non-serial channel list, of which only the one matching UseSerialAddress is
 * shown. Its main work is keeping the header entry list under PropertyInfo.CSVVHeaderFormatInfos
 * in step with the active channel list: CSVVHeaderFormatInfos() adds an entry with a generated
 * "CH<n>" name for each new channel, refreshes type and widths of existing entries, and drops
 * entries whose channel is gone. Property-change handlers hooked in OnViewOpened start that
 * rebuild. The header list is read from the project's data sample config file on construction and
 * on an unsaved close, and OK copies it onto that file's matching entry.
 */
using Caliburn.Micro;
using Csla.Core;
using Torvoto.FsDataException;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Models.Configurations.DataSample;
using FenviDor.Hmi.Services;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.Models;
using FenviDor.Project;
using FenviDor.View;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.ComponentModel;
using FenviDor.Hmi;

namespace FenviDor.HMI
{
    /// <summary>
    /// DataSampleConfigDetailViewModel class
    /// </summary>
    public class DataSampleConfigDetailViewModel : ConductorBase<DataSampleInfo>
    {
        /// <summary>
        /// _serialViewModel apropos of  field
        /// </summary>
        private readonly DataSampleChannelViewModel _serialViewModel;
        /// <summary>
        /// _nonSerialViewModel apropos of  field
        /// </summary>
        private readonly DataSampleChannelNonSerialViewModel _nonSerialViewModel;

        /// <summary>
        /// isSave apropos of  field
        /// </summary>
        /// <returns>Return is save</returns>
        private bool isSave;

        /// <summary>
        /// Initializes a new instance of the DataSampleConfigDetailViewModel class
        /// </summary>
        /// <param name="model">Initialize parameter model</param>
        public DataSampleConfigDetailViewModel(DataSampleInfo model)
            : base(model, false, true, false, true)
        {
            // The order of the three Add calls fixes the pane positions: properties at Items[0],
            // serial channels at Items[1], non-serial channels at Items[2]. LocateItem returns
            // panes by these indexes, so inserting or reordering panes here must be matched there.
            this.Items.Add(new DataSamplePropertyViewModel(this.Model.PropertyInfo));

            // The serial pane is kept in a field, not only in Items, so
            // PropertyInfo_PropertyChanged can flip its visibility later without searching the
            // item list.
            _serialViewModel = new DataSampleChannelViewModel(this.Model.ChannelConfigInfo, this.Model.PropertyInfo)
            {
                IsVisible = this.Model.PropertyInfo.UseSerialAddress
            };

            this.Items.Add(_serialViewModel);

            // The non-serial pane starts with the opposite visibility of the serial pane, so
            // exactly one of the two channel panes is visible when the dialog opens.
            _nonSerialViewModel = new DataSampleChannelNonSerialViewModel(this.Model.NonSerialInfo)
            {
                IsVisible = !this.Model.PropertyInfo.UseSerialAddress
            };

            this.Items.Add(_nonSerialViewModel);

            // Any failure in this block, whether a missing file, a failed load or a missing
            // project, is swallowed by the empty catch, and the model then keeps the header list
            // it arrived with.
            try
            {
                // The path is built from the current project's HMI directory, so this depends on a
                // project being open when the view model is created.
                var fullPath = this.GetFileNameRelativeProject(@"HMI\System\DataSampleConfigInfo.cfg");
                if (!File.Exists(fullPath))
                {
                    // Throwing here only routes control to the catch below; a missing config file
                    // leaves the model's header list untouched instead of aborting construction.
                    throw new FsProjectFileLostException { Path = fullPath };
                }
                var configInfo = DataSampleConfigInfo.TryLoadAsChild(fullPath);
                var dataSampleInfos = configInfo.DataSampleInfos;

                // The stored entry is matched by Id; with no match, for example for an entry not
                // yet written to the file, clone is null and nothing is copied.
                var clone = dataSampleInfos.FirstOrDefault(x => x.Id == Model.Id);
                if (clone != null)
                {
                    // The model's header list is replaced by the one read from the file, so the
                    // dialog starts from the saved headers rather than whatever the passed-in
                    // model held.
                    this.Model.PropertyInfo.CSVVHeaderFormatInfos = (clone.PropertyInfo).CSVVHeaderFormatInfos;
                }
            }
            catch (Exception)
            {

            }
            
        }

        /// <summary>
        /// Load fileName relative project
        /// </summary>
        /// <param name="relativeFileName">Parameter relative file name</param>
        /// <returns>Return the result of loading</returns>
        private string GetFileNameRelativeProject(string relativeFileName)
        {
            // The project information is cast with as; if it is not an FsProject the next line
            // throws, which the constructor and CanClose catch but OK does not.
            var hmiconfigInfo = HmiServices.ProjectService.CurrentProject.ProjectInformation as FsProject;
            // Path.Combine joins the project directory with the backslash-separated relative path,
            // giving for example <ProjectDirectory>\HMI\System\DataSampleConfigInfo.cfg.
            return Path.Combine(hmiconfigInfo.HMIConfigInfo.ProjectDirectory, relativeFileName);
        }

        /// <summary>
        /// Window open event
        /// </summary>
        protected override void OnViewOpened()
        {
            // Switching between serial and non-serial addressing is handled by this subscription,
            // which swaps the visible pane and rebuilds the header list.
            this.Model.PropertyInfo.PropertyChanged += this.PropertyInfo_PropertyChanged;

            // Removing the handler before adding it keeps a single subscription when the view is
            // opened more than once, so one channel edit does not run the header rebuild twice.
            this.Model.ChannelConfigInfo.PropertyChanged -= this.ChannelConfigInfo_PropertyChanged;
            this.Model.ChannelConfigInfo.PropertyChanged += this.ChannelConfigInfo_PropertyChanged;

            this.Model.NonSerialInfo.PropertyChanged -= this.NonSerialInfo_PropertyChanged;
            this.Model.NonSerialInfo.PropertyChanged += this.NonSerialInfo_PropertyChanged;

            // The subscriptions are made before the base call so they are in place as soon as the
            // base view-open logic runs.
            base.OnViewOpened();
        }


        /// <summary>
        /// Channel information config information property change event
        /// </summary>
        /// <param name="sender">Property change event sender</param>
        /// <param name="e">Property change event parameter</param>
        private void ChannelConfigInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Events with a null property name are ignored; every named property change on the
            // serial channel config, whatever its name, starts a full header rebuild.
            if (e.PropertyName == null)
            {
                return;
            }
            {
                // The rebuild reads UseSerialAddress itself, so a serial-channel change made while
                // non-serial addressing is active rebuilds from the non-serial list instead.
                CSVVHeaderFormatInfos();
            }
        }

        /// <summary>
        /// Non SerialInfo property change event
        /// </summary>
        /// <param name="sender">Property change event sender</param>
        /// <param name="e">Property change event parameter</param>
        private void NonSerialInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // As with the serial handler, only a null property name is skipped; any named change
            // triggers the rebuild.
            if (e.PropertyName == null)
            {
                return;
            }
            // The non-serial rebuild renumbers every channel's ChannelId to its list position
            // before matching headers, so reordering or deleting channels shifts which header each
            // channel keeps.
            CSVVHeaderFormatInfos();
        }

        /// <summary>
        /// PropertyInfo property change event
        /// </summary>
        /// <param name="sender">Property change event sender</param>
        /// <param name="e">Property change event parameter</param>
        private void PropertyInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the UseSerialAddress change is handled; other property changes on PropertyInfo
            // leave panes and headers alone.
            if (e.PropertyName == DataSamplePropertyInfo.UseSerialAddressProperty.Name)
            {
                // The property already holds its new value when the event fires, so the two panes
                // take opposite visibility from the current setting.
                _serialViewModel.IsVisible = this.Model.PropertyInfo.UseSerialAddress;
                _nonSerialViewModel.IsVisible = !this.Model.PropertyInfo.UseSerialAddress;

                // The header list is replaced by a fresh one before the rebuild, so no entries
                // keyed to the previous channel list's ids survive the switch; the rebuild then
                // adds one entry per channel of the newly active list.
                this.Model.PropertyInfo.CSVVHeaderFormatInfos = CustomizeHeaderInfo.CreateAsChild();
                CSVVHeaderFormatInfos();
            }
        }

        /// <summary>
        /// Set CSVVHeaderFormatInfos
        /// </summary>
        private void CSVVHeaderFormatInfos()
        {
            // The method branches on the addressing mode and reconciles the header list against
            // either ChannelConfigInfo.ChannelInfos (serial) or NonSerialInfo.ChannelInfos
            // (non-serial), in three passes: add or update one entry per channel, collect entries
            // whose channel is gone, then remove them.
            if (this.Model.PropertyInfo.UseSerialAddress)
            {
                // A null serial channel config is treated like an empty channel list: the header
                // list is replaced by a fresh one.
                if (this.Model.ChannelConfigInfo != null)
                {
                    // With no serial channels, control goes to the else branch below and all
                    // headers are discarded by replacing the list.
                    if (this.Model.ChannelConfigInfo.ChannelInfos != null && this.Model.ChannelConfigInfo.ChannelInfos.Count > 0)
                    {
                        // If the header list or its inner list is missing, none of the passes run
                        // and the method returns with nothing changed.
                        if (this.Model.PropertyInfo != null && this.Model.PropertyInfo.CSVVHeaderFormatInfos != null && this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos != null)
                        {
                            // The first pass walks channels in list order, so new header entries
                            // are appended in the order their channels appear.
                            for (int i = 0; i < this.Model.ChannelConfigInfo.ChannelInfos.Count; i++)
                            {
                                // Headers are tied to channels only by ChannelId; the first header
                                // with that id is used, and -1 means the channel has no header
                                // yet.
                                var index = this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.FindIndex(x => x.ChannelId == this.Model.ChannelConfigInfo.ChannelInfos[i].ChannelId);
                                if (index == -1)
                                {
                                    // A new entry gets a fresh Id, which marks it as created here;
                                    // the removal pass below only considers entries whose Id is
                                    // not Guid.Empty.
                                    var csvHeaderFormatInfo = CSVHeaderFormatInfo.CreateAsChild();
                                    csvHeaderFormatInfo.Id = Guid.NewGuid();
                                    csvHeaderFormatInfo.ChannelId = this.Model.ChannelConfigInfo.ChannelInfos[i].ChannelId;

                                    // Candidates for numbering are column names that start with
                                    // "CH" followed by at least one digit, such as "CH3" or
                                    // "CH12x"; names such as "Time" or "xCH1" are ignored.
                                    var csvHeaderFormatInfoList = this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Where(x => x.ColumnName.Contains(@"CH") && new Regex("^CH(\\d+)").Matches(x.ColumnName).Count > 0).ToList();

                                    // numberList gathers the numeric suffixes of all candidate
                                    // names; number is only the out target for TryParse and later
                                    // holds the largest suffix.
                                    List<decimal> numberList = new List<decimal>();
                                    decimal number = 0;

                                    // "CH0" is the name used when no existing column yields a
                                    // number, for example when the header list is empty.
                                    string columnName = "CH0";

                                    if (csvHeaderFormatInfoList.Count > 0)
                                    {
                                        try
                                        {
                                            // Each candidate name is stripped of "CH" and parsed;
                                            // "CH12x" becomes "12x", fails TryParse and is
                                            // skipped, while "CH12" adds 12.
                                            foreach (CSVHeaderFormatInfo model in csvHeaderFormatInfoList)
                                            {
                                                string s = model.ColumnName.ToString().Replace("CH", "");

                                                //如果字符串是数字，返回True，否则返回False 
                                                if (decimal.TryParse(s, out number))
                                                {
                                                    // The parsed value is added through
                                                    // Convert.ToDecimal on the same string, which yields
                                                    // the same number TryParse produced.
                                                    numberList.Add(Convert.ToDecimal(s));
                                                }
                                            }

                                            if (numberList.Count > 0)
                                            {
                                                // The new name is one past the largest existing
                                                // suffix, not the first gap: with columns "CH0",
                                                // "CH3" and "Time", the max is 3 and the new column
                                                // is "CH4".
                                                number = numberList.Max();
                                                columnName = string.Format("CH{0}", number + 1);
                                            }
                                        }
                                        catch
                                        {
                                            // If numbering throws, the column still gets a name,
                                            // built from "CH" plus the current local time to the
                                            // millisecond, so the add never fails on naming.
                                            columnName = "CH" + DateTime.Now.ToString("yyyyMMddHHmmssfff");
                                        }
                                    }

                                    // New entries start with 4 integer places and 0 decimal places
                                    // and are not passed through the GetMaxMinLength limits; only
                                    // existing entries are checked against them.
                                    csvHeaderFormatInfo.ColumnName = columnName;
                                    csvHeaderFormatInfo.IntergerPlace = 4;
                                    csvHeaderFormatInfo.DecimalPlace = 0;
                                    // The entry's DataType is stored as the enum name of the
                                    // channel type, so later comparisons are string comparisons
                                    // against DataType names.
                                    csvHeaderFormatInfo.DataType = this.Model.ChannelConfigInfo.ChannelInfos[i].ChannelType.ToString();

                                    // Bool and String columns are fixed at 1 integer place and 0
                                    // decimal places instead of the 4 and 0 defaults.
                                    if (csvHeaderFormatInfo.DataType == DataType.Bool.ToString() ||
                                        csvHeaderFormatInfo.DataType == DataType.String.ToString())
                                    {
                                        csvHeaderFormatInfo.IntergerPlace = 1;
                                        csvHeaderFormatInfo.DecimalPlace = 0;
                                    }

                                    // The entry is appended at the end, so new columns always
                                    // follow existing ones regardless of their channel's position.
                                    this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Add(csvHeaderFormatInfo);
                                }
                                else
                                {
                                    //限制类型变化后要更改
                                    if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != this.Model.ChannelConfigInfo.ChannelInfos[i].ChannelType.ToString())
                                    {
                                        // An existing entry keeps its Id, ChannelId and column
                                        // name; only its DataType is refreshed to the channel's
                                        // current type.
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType = this.Model.ChannelConfigInfo.ChannelInfos[i].ChannelType.ToString();
                                    }
                                    // Bool and String are forced back to 1 and 0 on every rebuild,
                                    // overwriting any width set for them.
                                    if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Bool.ToString() ||
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.String.ToString())
                                    {
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace = 1;
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace = 0;
                                    }
                                    // Entries with an empty type or either of the two date/time
                                    // pattern strings skip the width limits entirely and keep
                                    // their stored widths.
                                    if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != "" &&
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != "yyyy/mm/dd" &&
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != "hh:mm:ss")
                                    {
                                        // Only numeric and other non-Bool, non-String types reach
                                        // the width limits below.
                                        if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != DataType.Bool.ToString() &&
                                            this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != DataType.String.ToString())
                                        {
                                            // The stored type string is mapped back to its enum
                                            // value; a string matching none of the names leaves
                                            // String, for which GetMaxMinLength returns 0 for
                                            // every bound.
                                            DataType dataType = DataType.String;
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.SByte.ToString()) dataType = DataType.SByte;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Short.ToString()) dataType = DataType.Short;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Int.ToString()) dataType = DataType.Int;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.UInt.ToString()) dataType = DataType.UInt;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Float.ToString()) dataType = DataType.Float;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Double.ToString()) dataType = DataType.Double;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.BinaryInverse.ToString()) dataType = DataType.BinaryInverse;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Binary.ToString()) dataType = DataType.Binary;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Bool.ToString()) dataType = DataType.Bool;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.BitMask.ToString()) dataType = DataType.BitMask;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.BCD.ToString()) dataType = DataType.BCD;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.ByteStream.ToString()) dataType = DataType.ByteStream;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.YMD.ToString()) dataType = DataType.YMD;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.HMS.ToString()) dataType = DataType.HMS;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.ULong.ToString()) dataType = DataType.ULong;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.String.ToString()) dataType = DataType.String;
                                            // The integer limits are computed from the current
                                            // decimal places and the decimal limits afterwards
                                            // from the possibly reset integer places, so this
                                            // order matters: for Float with 3 integer and 2
                                            // decimal places, the max integer is 4-2=2, so integer
                                            // places become 4, then the max decimal is 4-4=0, so
                                            // decimals become 0, leaving 4 and 0.
                                            int minIntegerPlace = GetMaxMinLength(MinMaxLength.MinInt, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace);
                                            int maxIntegerPlace = GetMaxMinLength(MinMaxLength.MaxInt, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace);
                                            // Out-of-range integer places are not clamped to the
                                            // nearest bound but reset to 4 on either side; for Int
                                            // with 0 decimals, 12 integer places exceed 10-0=10
                                            // and become 4.
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace < minIntegerPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace = 4;
                                            }
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace > maxIntegerPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace = 4;
                                            }

                                            // Passing the updated integer places as sub makes the
                                            // decimal limit shrink as the integer part grows; for
                                            // Double with 4 integer places, decimals may go up to
                                            // 8-4=4.
                                            int minDecimalPlace = GetMaxMinLength(MinMaxLength.MinDec, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace);
                                            int maxDecimalPlace = GetMaxMinLength(MinMaxLength.MaxDec, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace);
                                            // Out-of-range decimal places are reset to 0 rather
                                            // than clamped; with 0 integer places most types
                                            // require at least 1 decimal place, so a 0/0 entry
                                            // ends as 4/0 after the integer reset.
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace < minDecimalPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace = 0;
                                            }
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace > maxDecimalPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace = 0;
                                            }
                                        }
                                    }
                                }
                            }

                            // Stale entries are gathered first and removed afterwards, so the
                            // index loop below never walks a list that is shrinking under it.
                            List<CSVHeaderFormatInfo> reMoveCSVHeaderFormatInfos = new List<CSVHeaderFormatInfo>();

                            for (int i = 0; i < this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Count; i++)
                            {
                                // Entries whose Id is Guid.Empty are never gathered for removal,
                                // so they stay even when no channel matches their ChannelId.
                                if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i].Id != Guid.Empty)//Guid.Empty 默认数据
                                {
                                    var headerFormatInfoData = this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i];
                                    // An entry is stale when no serial channel carries its
                                    // ChannelId, for example after the channel was deleted from
                                    // the channel pane.
                                    int index = this.Model.ChannelConfigInfo.ChannelInfos.FindIndex(x => x.ChannelId == headerFormatInfoData.ChannelId);
                                    if (index == -1)
                                    {
                                        reMoveCSVHeaderFormatInfos.Add(headerFormatInfoData);
                                    }
                                }
                            }

                            for (int i = 0; i < reMoveCSVHeaderFormatInfos.Count; i++)
                            {
                                var cSVHeaderFormatInfo = reMoveCSVHeaderFormatInfos[i];
                                // Removal goes by ChannelId again and drops the first entry with
                                // that id, one removal per gathered entry.
                                int index = this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.FindIndex(x => x.ChannelId == cSVHeaderFormatInfo.ChannelId);
                                if (index != -1)
                                {
                                    this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.RemoveAt(index);
                                }
                            }

                            // Returning here ends the serial branch after a full reconcile; the
                            // two else branches below instead replace the whole list.
                            return;
                        }
                    }
                    else
                    {
                        // An empty serial channel list leaves no channel to key a header to, so
                        // the header list is replaced by a fresh one.
                        this.Model.PropertyInfo.CSVVHeaderFormatInfos = CustomizeHeaderInfo.CreateAsChild();

                        return;
                    }
                }
                else
                {
                    // Same reset as the empty-list case, for a null serial channel config.
                    this.Model.PropertyInfo.CSVVHeaderFormatInfos = CustomizeHeaderInfo.CreateAsChild();

                    return;
                }
            }
            else
            {
                // A null non-serial config leaves the headers untouched, unlike the serial branch,
                // which resets them for a null config.
                if (this.Model.NonSerialInfo != null)
                {
                    // With no non-serial channels, the else branch below replaces the header list
                    // with a fresh one.
                    if (this.Model.NonSerialInfo.ChannelInfos != null && this.Model.NonSerialInfo.ChannelInfos.Count > 0)
                    {
                        // Renumbering makes ChannelId equal the list position: with channels 0, 1,
                        // 2 and the middle one deleted, the last becomes 1, the header for 2 is
                        // removed, and the former header for 1 now belongs to the former third
                        // channel with its type refreshed.
                        for (int i = 0; i < this.Model.NonSerialInfo.ChannelInfos.Count; i++)
                        {
                            //限制储存通道ID,但实际主界面无法同时变化2个数据，必须顺序变化 
                            this.Model.NonSerialInfo.ChannelInfos[i].ChannelId = i;
                        }

                        // The non-serial pass mirrors the serial one: add or update one entry per
                        // channel, gather entries without a channel, then remove them.
                        if (this.Model.PropertyInfo!=null && this.Model.PropertyInfo.CSVVHeaderFormatInfos != null && this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos != null)
                        {
                            for (int i = 0; i < this.Model.NonSerialInfo.ChannelInfos.Count; i++)
                            {
                                // Matching uses the ChannelId just renumbered above, so a header
                                // matches whatever channel now sits at its position.
                                var index = this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.FindIndex(x => x.ChannelId == this.Model.NonSerialInfo.ChannelInfos[i].ChannelId);
                                if (index == -1)
                                {
                                    CSVHeaderFormatInfo csvHeaderFormatInfo = CSVHeaderFormatInfo.CreateAsChild();
                                    csvHeaderFormatInfo.Id = Guid.NewGuid();
                                    csvHeaderFormatInfo.ChannelId = this.Model.NonSerialInfo.ChannelInfos[i].ChannelId;

                                    // Column naming follows the same rule as in the serial branch:
                                    // one past the largest numeric suffix of existing "CH<n>"
                                    // names, or "CH0" if there is none.
                                    List<CSVHeaderFormatInfo> csvHeaderFormatInfoList = this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Where(x => x.ColumnName.Contains(@"CH") && new Regex("^CH(\\d+)").Matches(x.ColumnName).Count > 0).ToList();

                                    List<decimal> numberList = new List<decimal>();
                                    decimal number = 0;

                                    string columnName = "CH0";

                                    if (csvHeaderFormatInfoList.Count > 0)
                                    {
                                        try
                                        {

                                            foreach (CSVHeaderFormatInfo model in csvHeaderFormatInfoList)
                                            {
                                                string s = model.ColumnName.ToString().Replace("CH", "");

                                                //如果字符串是数字，返回True，否则返回False 
                                                if (decimal.TryParse(s, out number))
                                                {
                                                    numberList.Add(Convert.ToDecimal(s));
                                                }
                                            }

                                            if (numberList.Count > 0)
                                            {
                                                number = numberList.Max();
                                                // For example, with existing columns "CH1" and
                                                // "CH2", the new column is named "CH3".
                                                columnName = string.Format("CH{0}", number + 1);
                                            }
                                        }
                                        catch
                                        {
                                            columnName = "CH" + DateTime.Now.ToString("yyyyMMddHHmmssfff"); 
                                        }
                                    }

                                    // As in the serial branch, the new entry starts at 4 integer
                                    // and 0 decimal places without a check against
                                    // GetMaxMinLength.
                                    csvHeaderFormatInfo.ColumnName = columnName;
                                    
                                    csvHeaderFormatInfo.IntergerPlace = 4;
                                    csvHeaderFormatInfo.DecimalPlace = 0;

                                    // The channel type is stored first and may be overridden by
                                    // the Memory check that follows.
                                    csvHeaderFormatInfo.DataType = this.Model.NonSerialInfo.ChannelInfos[i].ChannelType.ToString();

                                    // For the Memory address type, every header is String,
                                    // whatever the channel type.
                                    if (this.Model.NonSerialInfo.AddressType == FenviDor.Hmi.Address.AddressType.Memory)
                                    {
                                        csvHeaderFormatInfo.DataType = DataType.String.ToString();
                                    }

                                    if (csvHeaderFormatInfo.DataType == DataType.Bool.ToString() ||
                                        csvHeaderFormatInfo.DataType == DataType.String.ToString())
                                    {
                                        csvHeaderFormatInfo.IntergerPlace = 1;
                                        csvHeaderFormatInfo.DecimalPlace = 0;
                                    }

                                    // The entry is appended after all existing ones, whatever the
                                    // channel's position.
                                    this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Add(csvHeaderFormatInfo);
                                }
                                else
                                {
                                    //限制类型变化后要更改
                                    if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != this.Model.NonSerialInfo.ChannelInfos[i].ChannelType.ToString())
                                    {
                                        // The type is refreshed from the channel before the Memory
                                        // override, so for Memory addresses the entry ends as
                                        // String even though the channel type was written first.
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType = this.Model.NonSerialInfo.ChannelInfos[i].ChannelType.ToString();
                                    }

                                    // Memory overrides the type update above, so existing headers
                                    // are also forced back to String.
                                    if (this.Model.NonSerialInfo.AddressType == FenviDor.Hmi.Address.AddressType.Memory)
                                    {
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType = DataType.String.ToString();
                                    }

                                    // Because Memory entries are String, they always end with 1
                                    // integer and 0 decimal places.
                                    if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Bool.ToString() ||
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.String.ToString())
                                    {
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace = 1;
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace = 0;
                                    }
                                    // Empty and the two date/time pattern types are exempt from
                                    // the width limits here as well.
                                    if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != "" &&
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != "yyyy/mm/dd" &&
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != "hh:mm:ss")
                                    {
                                        if(this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != DataType.Bool.ToString() &&
                                           this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType != DataType.String.ToString())
                                        {
                                            // The same name-to-enum mapping as the serial branch;
                                            // unmatched names fall back to String, which gives
                                            // bounds of 0.
                                            DataType dataType = DataType.String;
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.SByte.ToString()) dataType = DataType.SByte;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Short.ToString()) dataType = DataType.Short;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Int.ToString()) dataType = DataType.Int;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.UInt.ToString()) dataType = DataType.UInt;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Float.ToString()) dataType = DataType.Float;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Double.ToString()) dataType = DataType.Double;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.BinaryInverse.ToString()) dataType = DataType.BinaryInverse;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Binary.ToString()) dataType = DataType.Binary;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.Bool.ToString()) dataType = DataType.Bool;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.BitMask.ToString()) dataType = DataType.BitMask;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.BCD.ToString()) dataType = DataType.BCD;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.ByteStream.ToString()) dataType = DataType.ByteStream;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.YMD.ToString()) dataType = DataType.YMD;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.HMS.ToString()) dataType = DataType.HMS;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.ULong.ToString()) dataType = DataType.ULong;
                                            else if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DataType == DataType.String.ToString()) dataType = DataType.String;
                                            // Integer bounds use the current decimal places and
                                            // the decimal bounds below use the updated integer
                                            // places, matching the serial branch's order.
                                            int minIntegerPlace = GetMaxMinLength(MinMaxLength.MinInt, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace);
                                            int maxIntegerPlace = GetMaxMinLength(MinMaxLength.MaxInt, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace);
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace < minIntegerPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace = 4;
                                            }
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace > maxIntegerPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace = 4;
                                            }

                                            // For example, BCD with 5 integer and 4 decimal
                                            // places: integer max is 8-4=4, so 5 becomes 4;
                                            // decimal max is 8-4=4, so 4 decimal places stay.
                                            int minDecimalPlace = GetMaxMinLength(MinMaxLength.MinDec, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace);
                                            int maxDecimalPlace = GetMaxMinLength(MinMaxLength.MaxDec, dataType, this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].IntergerPlace);
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace < minDecimalPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace = 0;
                                            }
                                            if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace > maxDecimalPlace)
                                            {
                                                this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[index].DecimalPlace = 0;
                                            }
                                        }
                                    }
                                }
                            }

                            // Stale non-serial entries are gathered and removed in a separate
                            // loop, as in the serial branch.
                            List<CSVHeaderFormatInfo> reMoveCSVHeaderFormatInfos = new List<CSVHeaderFormatInfo>();

                            // Since channel ids run 0 to n-1 after renumbering, any non-empty-Id
                            // entry with ChannelId n or higher is gathered here.
                            for (int i = 0; i < this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.Count; i++)
                            {
                                if (this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i].Id != Guid.Empty)
                                {
                                    var headerFormatInfoData =
                                        this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos[i];
                                    int index = this.Model.NonSerialInfo.ChannelInfos.FindIndex(x => x.ChannelId == headerFormatInfoData.ChannelId);
                                    if (index == -1)
                                    {
                                        reMoveCSVHeaderFormatInfos.Add(headerFormatInfoData);
                                    }
                                }
                            }

                            // Each gathered entry removes the first header with its ChannelId.
                            for (int i = 0; i < reMoveCSVHeaderFormatInfos.Count; i++)
                            {
                                var cSVHeaderFormatInfo = reMoveCSVHeaderFormatInfos[i];
                                int index = this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.FindIndex(x => x.ChannelId == cSVHeaderFormatInfo.ChannelId);
                                if (index != -1)
                                {
                                    this.Model.PropertyInfo.CSVVHeaderFormatInfos.CSVHeaderFormatInfos.RemoveAt(index);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no non-serial channels the header list is replaced by a fresh one.
                        this.Model.PropertyInfo.CSVVHeaderFormatInfos = CustomizeHeaderInfo.CreateAsChild();
                    }
                }
            }
        }

        /// <summary>
        /// Get window name display text
        /// </summary>
        /// <returns>Return window name display text</returns>
        protected override string GetTitleName()
        {
            // The title comes from a resource key resolved through StringParser, so it follows the
            // resource text rather than a literal string.
            return StringParser.Parse("${res:FenviDor.HMIConfiguration.NewDataSampleViewModel_DisplayName}");
        }

        /// <summary>
        /// Locating item
        /// </summary>
        /// <param name="locationFrame">Parameter locationFrame, it is tabItem mark</param>
        /// <returns>Return other items</returns>
        protected override object LocateItem(TabItemLocationFrame locationFrame)
        {
            // Each location frame is mapped to a pane by its fixed position in Items, relying on
            // the add order in the constructor.
            if (locationFrame == DataSampleConfigLocationTable.PropertyInfo)
            {
                return this.Items[0];
            }

            // ChannelModels and SerialChannel both resolve to the serial pane at Items[1].
            if (locationFrame == DataSampleConfigLocationTable.ChannelModels)
            {
                return this.Items[1];
            }

            if (locationFrame == DataSampleConfigLocationTable.SerialChannel)
            {
                return this.Items[1];
            }

            if (locationFrame == DataSampleConfigLocationTable.NonSerialChannel)
            {
                // NonSerialChannel resolves to Items[2], the non-serial pane, whether or not it is
                // currently visible.
                return this.Items[2];
            }

            // Unrecognised frames fall through to the base lookup.
            return base.LocateItem(locationFrame);
        }

        /// <summary>
        /// Get the maximum value and minimum value
        /// </summary>
        /// <param name="parameter">Parameter Enumerated parameters</param>
        /// <param name="type">Enumerated type of parameter</param>
        /// <param name="sub">Parameter count</param>
        /// <returns>Return the maximum value and minimum value</returns>
        private int GetMaxMinLength(FenviDor.Hmi.Common.MinMaxLength parameter, FenviDor.Hmi.DataType type, int sub)
        {
            // val starts at 0 and is returned unchanged for any type without a case below, such as
            // Bool.
            int val = 0;
            MinMaxLength para = parameter;
            // For each type, MaxInt and MaxDec share the form total - sub, where sub is the width
            // of the other part; the totals are Float 4, Double 8, SByte 5, Int 10, UInt 10, Short
            // 5, ULong 19, BinaryInverse 10, Binary 19, BitMask 4, BCD 8, ByteStream 16, YMD 32
            // and HMS 19.
            switch (type)
            {
                // For Float with sub 0 the bounds are min 1 and max 4; with sub 2 they are min 0
                // and max 2, so integer and decimal places together cannot exceed 4.
                case DataType.Float:

                    // The minimum is 1 only when the other part is 0, so a column never ends with
                    // zero integer and zero decimal places both.
                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 4 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 4 - sub;

                    }
                    break;
                // Double allows 8 places in total: 3 decimal places leave at most 5 integer
                // places.
                case DataType.Double:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 8 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 8 - sub;

                    }
                    break;
                // SByte and Short share a total of 5 places.
                case DataType.SByte:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 5 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 5 - sub;

                    }
                    break;
                // Int and UInt share a total of 10 places: with 2 decimal places, up to 8 integer
                // places.
                case DataType.Int:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 10 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 10 - sub;

                    }
                    break;
                case DataType.UInt:

                    if (para == MinMaxLength.MinInt) 
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 10 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 10 - sub;

                    }
                    break;
                case DataType.Short:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 5 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 5 - sub;
                    }
                    break;
                // ULong allows 19 places in total, like Binary and HMS.
                case DataType.ULong:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 19 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 19 - sub;

                    }
                    break;
                // BinaryInverse always needs at least 1 integer place, whatever sub is; its
                // decimal minimum follows the usual rule.
                case DataType.BinaryInverse:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = 1;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 10 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 10 - sub;

                    }
                    break;
                // Binary always needs at least 1 integer place and allows 0 decimal places, so
                // both minimums ignore sub.
                case DataType.Binary:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = 1;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 19 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 19 - sub;

                    }
                    break;
                case DataType.BitMask:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 4 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 4 - sub;

                    }
                    break;
                case DataType.BCD:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 8 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 8 - sub;

                    }
                    break;
                // ByteStream allows 16 places in total.
                case DataType.ByteStream:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 16 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 16 - sub;

                    }
                    break;
                // YMD has the largest total, 32 places.
                case DataType.YMD:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 32 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 32 - sub;

                    }
                    break;
                case DataType.HMS:

                    if (para == MinMaxLength.MinInt)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxInt)
                    {
                        //最大
                        val = 19 - sub;
                    }
                    if (para == MinMaxLength.MinDec)
                    {
                        //最小
                        val = sub == 0 ? 1 : 0;
                    }
                    if (para == MinMaxLength.MaxDec)
                    {
                        //小数最大
                        val = 19 - sub;

                    }
                    break;
                // String gets 0 for every bound, so any positive integer width is out of range and
                // is reset by the caller.
                case DataType.String:
                    val = 0;
                    break;
            }
            // A negative result is possible when sub exceeds the type total, for example Float
            // with sub 6 gives a maximum of -2, which forces the caller's reset.
            return val;
        }

        /// <summary>
        /// Save the model
        /// </summary>
        public override void OK()
        {
            // The flag set here makes CanClose skip reloading headers from the file after OK.
            this.isSave = true;

            // The config file is loaded again here rather than reused from the constructor, so the
            // copy goes onto a fresh in-memory instance of the file.
            var configInfo = DataSampleConfigInfo.TryLoadAsChild(GetFileNameRelativeProject(@"HMI\System\DataSampleConfigInfo.cfg"));
            var dataSampleInfos = configInfo.DataSampleInfos;

            // FindIndex gives -1 when the file has no entry with this Id, in which case nothing is
            // copied and only the base OK runs.
            var clone = dataSampleInfos.FindIndex(x => x.Id == Model.Id);
            if (clone != -1)
            {
                // BeginEdit is called on the loaded entry's PropertyInfo before the header list is
                // assigned to it.
                dataSampleInfos[clone].PropertyInfo.BeginEdit();
                // The loaded entry receives this model's header list object directly.
                dataSampleInfos[clone].PropertyInfo.CSVVHeaderFormatInfos = (this.Model.PropertyInfo).CSVVHeaderFormatInfos;
            }

            // The base OK runs after the header copy whether or not a matching entry was found.
            base.OK();
        }

        /// <summary>
        /// Cancel the editing
        /// </summary>
        public override void CancelEdit()
        {
            // Cancelling adds no logic of its own here; the header list is reloaded later in
            // CanClose.
            base.CancelEdit();
        }
        
        /// <summary>
        /// Closed Window event
        /// </summary>
        /// <param name="callback">Parameter callback</param>
        public override void CanClose(Action<bool> callback)
        {
            // Without a prior OK, the model's header list is read back from the config file,
            // overwriting header changes made in the dialog.
            if (!isSave)
            {
                try
                {
                    // This reload repeats the constructor's lookup: missing file, failed load or
                    // no match all leave the model's headers as they are, with errors swallowed by
                    // the catch.
                    var fullPath = this.GetFileNameRelativeProject(@"HMI\System\DataSampleConfigInfo.cfg");
                    if (!File.Exists(fullPath))
                    {
                        throw new FsProjectFileLostException { Path = fullPath };
                    }
                    var configInfo = DataSampleConfigInfo.TryLoadAsChild(fullPath);
                    var dataSampleInfos = configInfo.DataSampleInfos;

                    // The entry is matched by Id as in the constructor; no match leaves the
                    // current header list in place.
                    var clone = dataSampleInfos.FirstOrDefault(x => x.Id == Model.Id);
                    if (clone != null)
                    {
                        // The file's header list replaces the one edited in the dialog before the
                        // base close logic runs.
                        this.Model.PropertyInfo.CSVVHeaderFormatInfos = (clone.PropertyInfo).CSVVHeaderFormatInfos;
                    }
                }
                catch (Exception)
                {

                }
            }
            // The base close decision is always passed the callback, whether or not headers were
            // reloaded.
            base.CanClose(callback);
        }
    }
}
