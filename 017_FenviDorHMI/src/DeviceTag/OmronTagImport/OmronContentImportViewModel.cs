/*
 * Paste-in step of the Omron tag import: validates tab-separated text from ImportTxt, converts it
 * to tag entries, and hands them to OmronContentFinishViewModel for selection. Btn_OK reads each
 * row with CsvHelper into an OmronTagModel, checking row shape, empty fields, name and type, and
 * the header line, and stops with a message at the first failure. Valid input is converted by
 * OmronPackConver.TxtConvertVariables for this dialog's device id, and then the finish dialog is
 * shown modally. The finish dialog's FinishResType decides whether this dialog closes as well.
 * ImportResType and FinishImportVm are public so the opener can read the outcome.
 */
using Caliburn.Micro;
using Foundation.Service.Solution;
using FenviDor.Services.Fs;
using FenviDor.View;
using Foundation.Service.Solution.Utilities;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using FenviDor.Models;
using Foundation.Service;
using Foundation.Service.Solution.Utilities.StructVariableTag;
using ICSharpCode.Core;
using FenviDor.Macro;
using FenviDor.Hmi.DeviceTag.OmronTagImport.OmronTagHelper;
using System.Threading;
using System.Threading.Tasks;
using StringParser = FenviDor.Services.Fs.StringParser;
using LoggingService = FenviDor.Services.Fs.LoggingService;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.Hmi.DeviceTag.OmronTagImport
{
    public class OmronContentImportViewModel : ScreenBase<object>
    {
        private readonly Guid _deviceId;

        private OmronContentImportView view;

        /// <summary>
        /// Starts as None; a button then sets it to FileOpen, to Ok (just before the finish dialog
        /// opens), or back to None on cancel.
        /// </summary>
        public ContentImportResType ImportResType;

        /// <summary>
        /// Kept after the modal finish dialog returns, so its selected tags and FinishResType stay
        /// reachable from this object.
        /// </summary>
        public OmronContentFinishViewModel FinishImportVm;

        public OmronContentImportViewModel(Guid deviceId )
        {
            DisplayName = StringParser.Parse("${res:FenviDor.HMI.AddressLable.ImportTag}");
            _deviceId = deviceId;
            ImportResType = ContentImportResType.None;
        }

        protected override object CreateView()
        {
            view = new OmronContentImportView();
            return view;
        }
        private string _importTxt;
        public string ImportTxt
        {
            get
            {
                return this._importTxt;
            }
            set
            {
                this._importTxt = value;
                this.NotifyOfPropertyChange(() => ImportTxt);
            }
        }

        /// <summary>
        /// Records FileOpen and closes; pasted text is not parsed.
        /// </summary>
        public void FileImport()
        {
            ImportResType = ContentImportResType.FileOpen;
            TryClose();
        }
        public void Btn_OK()
        {
            // Null or empty text and whitespace-only text both end in the same input-error
            // message, with nothing parsed.
            if (!string.IsNullOrEmpty(ImportTxt))
            {
                if (!string.IsNullOrEmpty(ImportTxt.Trim()))
                {
                    try
                    {
                        string msg = string.Empty;
                        // Leading whitespace, including blank lines before the header, is removed;
                        // trailing whitespace is kept.
                        string EthernetIp = ImportTxt.TrimStart();
                        bool IsCheckFormat = true;
                        var fs = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(EthernetIp));
                        var reader = new StreamReader(fs);
                        List<OmronTagInfo> dataVariableHeader = new List<OmronTagInfo>();
                        List<Foundation.Service.Solution.Utilities.StructVariableTag.OmronTagModel> omronTags = new List<Foundation.Service.Solution.Utilities.StructVariableTag.OmronTagModel>();
                        OmronPackConver omronPack = new OmronPackConver();
                        using (var streamReader = new StreamReader(fs, Encoding.UTF8))
                        {
                            // Rows are split on tabs with header handling off, so the header row
                            // comes through as ordinary data and is checked below.
                            var csv = new CsvHelper.CsvReader(streamReader, new CsvHelper.Configuration.Configuration());
                            csv.Configuration.HasHeaderRecord = false;
                            csv.Configuration.Delimiter = "\t";

                            while (csv.Read())
                            {
                                // Each row must split into exactly 8 fields, that is 7 tabs; any
                                // other count stops parsing with the row-format error.
                                if (csv.Context.Record.Count() != 8)
                                {
                                    IsCheckFormat = false;
                                    msg = StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Analysis.Format.Row.Error}");
                                    break;
                                }
                                // Counts the fields the reader reports as null: if all 8 are null
                                // the row is skipped, and if only some are null parsing stops with
                                // an error.
                                int isNullRow = 0;
                                foreach (var item in csv.Context.Record)
                                {//判断每行是否为空
                                    if (item == null)
                                    {
                                        isNullRow++;
                                    }
                                }
                                if (isNullRow != 8)
                                {//修复遍历结束后增加一行空白行
                                    if (isNullRow != 0)
                                    {
                                        IsCheckFormat = false;
                                        msg = StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Analysis.Format.Row.Null}");
                                        break;
                                    }
                                    // Field indexes are zero-based: 1 is the name, 2 the data type
                                    // and 4 the description; the other columns are ignored.
                                    string name =
                                         csv.GetField<string>(1);
                                    string dataType =
                                          csv.GetField<string>(2);
                                    if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(dataType))
                                    {
                                        Foundation.Service.Solution.Utilities.StructVariableTag.OmronTagModel omronTagModel = new Foundation.Service.Solution.Utilities.StructVariableTag.OmronTagModel(csv.GetField<string>(1), csv.GetField<string>(2), csv.GetField<string>(4));
                                        omronTags.Add(omronTagModel);
                                    }
                                    else
                                    {
                                        IsCheckFormat = false;
                                        msg = StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Analysis.Format.NameType}");
                                        break;
                                    }
                                    // The first accepted row must match NAME, DATATYPE, COMMENT
                                    // exactly, case included; it stays as omronTags[0] and goes to
                                    // the converter with the rest.
                                    if (omronTags.Count == 1)
                                    {
                                        if (!(omronTags[0].Name == "NAME" && omronTags[0].DataType == "DATATYPE" && omronTags[0].Description == "COMMENT"))
                                        {
                                            IsCheckFormat = false;
                                            msg = StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Analysis.Format.FirstLine}");
                                            break;
                                        }

                                    }




                                }
                            }
                        }
                        // Any failed check leaves msg set and skips conversion; for example, a row
                        // with only 7 fields produces the row-format text.
                        if (IsCheckFormat)
                        {
                            string msgLable = StringParser.Parse("${res:VariableTagImport_Importing}");
                            // The conversion runs on a pool thread but the UI thread blocks on
                            // GetResult, so the dialog stays frozen until it ends.
                            dataVariableHeader = Task.Run(() => omronPack.TxtConvertVariables(omronTags, _deviceId)).GetAwaiter().GetResult();

                            ImportResType = ContentImportResType.Ok;
                            FinishImportVm = new OmronContentFinishViewModel(_deviceId, dataVariableHeader);
                            // Modal call: execution waits here until the finish dialog closes.
                            var result = IoC.Get<IWindowManager>().ShowDialog(FinishImportVm);
                            _ = result.Value;
                            // FileOpen or Import from the finish dialog closes this dialog too;
                            // None (cancel) leaves it open with the pasted text for editing, while
                            // ImportResType stays Ok.
                            if (FinishImportVm.FinishResType != FinishResType.None) TryClose();
                        }
                        else
                        {
                            LoggingService.Error($"IsCheckFormat Error===>");
                            // msg, already resolved, is appended to the resource token, and the
                            // joined string is parsed once more.
                            MessageService.Show(StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Analysis.Error}" + msg));
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from parsing, conversion or the finish dialog lands here;
                        // the full exception is logged, and only the generic analysis error is
                        // shown.
                        LoggingService.Error($"Analysis Failed Exception===>" + ex.ToString());
                        string msg = StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Analysis.Format.Row.Error}");
                        MessageService.Show(StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Analysis.Error}"));
                    }
                }
                else
                {
                    MessageService.Show(StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Input.Error}"));
                    return;
                }
            }
            else
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.Txt.Import.Copy.Content.Input.Error}"));
            }
        }
        public void Btn_Cancel()
        {

            // Resets to None, which also undoes an Ok left by a cancelled finish dialog.
            ImportResType = ContentImportResType.None;
            TryClose();
        }
    }
}
