/*
 * Assigns numeric text IDs to multi-language texts and turns text library items and string table
 * entries into TStr values. Every distinct TxtLibItm, keyed by its reference count and strings, is
 * registered once in txtLibItems through GetTextId, and its ID is its 1-based insertion position.
 * Initialize must run first: it creates textIds, fills it from the configuration's item and status
 * pairs, and then creates lineBreakItemIds. GetTStr uses lineBreakItemIds to cache variants whose
 * line breaks are replaced by two spaces. String tables are read through StringTableDAL, cached
 * per table name in a static dictionary, and recorded in UsefulExtension.UsedStringTableDic per
 * table and line-break flag, which yields combo TStr values that pair a table with a variable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BuildContexts;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Collection;
using FenviDor.Build;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Build.Services;
using FenviDor.DAL;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.TextLibrary;

namespace TextLibraryCache {
    internal partial class TextLibraryService : FreezableService, TextLibraries.TextLibrary2, IReadonlyTextLibraryService {
        /// <summary>
        /// Stored as object and cast to TextLibConfigModel by GetTStr and
        /// GetLanguageIndependentTStr, so both need InitializeFromConfig to have run.
        /// </summary>
        private object textLibConfigModel;
        /// <summary>
        /// Maps an (item id, status id) pair to the text ID from GetTextId. It also holds entries
        /// keyed by the Guids generated for line-break variants.
        /// </summary>
        private Dictionary<StatusKey, uint> textIds;
        /// <summary>
        /// Maps an original (item, status) key to the Guid generated for its flattened variant.
        /// That Guid, together with the same status, forms the key under which the variant's ID is
        /// stored in textIds.
        /// </summary>
        private Dictionary<StatusKey, Guid> lineBreakItemIds;
        /// <summary>
        /// Maps the content key from GetTxtLibItmKey to the registered item. Together with
        /// txtLibItemIndexes it forms the text table whose positions become IDs.
        /// </summary>
        private readonly Dictionary<string, TxtLibItm> txtLibItems;
        /// <summary>
        /// Holds the zero-based registration index for each content key; the text ID is this index
        /// plus one.
        /// </summary>
        private readonly Dictionary<string, int> txtLibItemIndexes;


        private IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> items;
        public IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> Items {
            get => this.items;
            private set => this.items = value;
        }

        public TStr GetTStr(Guid itemId) {
            // Status 0 is used, with no line-break handling.
            return this.GetTStr(itemId, 0);
        }
    
        public TStr GetTStr(Guid itemId, int statusId, bool addLineBreak = false) {
            IdentifierConstraint.TextLibrary.CheckIdArgument(itemId, "itemId");
            IdentifierConstraint.TextLibrary.CheckStatusIdArgument(statusId, "statusId");

            this.CheckIsFrozen();

            var key = new StatusKey(itemId, statusId);

            // A variant built on an earlier call is reused through lineBreakItemIds; otherwise the
            // variant is built from the configuration.
            if (addLineBreak) {
                if (this.lineBreakItemIds.ContainsKey(key)) {
                    key = new StatusKey(this.lineBreakItemIds[key], statusId);
                } else {
                    ITextLibraryItem o = ((TextLibConfigModel)this.textLibConfigModel).Items.FirstOrDefault(t => t.Id == itemId);

                    // An item id that is not in the configuration yields a default TStr.
                    if (o == null) {
                        return new TStr();
                    }

                    TxtLibItm result = new TxtLibItm();
                    result._lang = new TLangStrOffsTab();
                    // Only the status text with the requested status id is used. Its language
                    // texts are added in ascending LanguageId order, and null texts are skipped.
                    ITextLibraryStatusItem p = o.StatusTexts.FirstOrDefault(delegate(ITextLibraryStatusItem t) { return t.StatusId == statusId; });
                    bool hasNewLine = false;

                    if (p != null) {
                        EnumerableExtension.ForEach(p.LanguageTexts.OrderBy(t => t.LanguageId), langTextItem => {
                            string strValue;
                            if ((strValue = langTextItem?.Text) != null) {
                                // Environment.NewLine is replaced when present; otherwise bare
                                // "\n" is replaced. Either way each break becomes two spaces, so
                                // "Motor\nOn" becomes "Motor  On".
                                if (strValue.Contains(Environment.NewLine)) {
                                    strValue = strValue.Replace(Environment.NewLine, "  ");
                                    hasNewLine = true;
                                } else if (strValue.Contains("\n")) {
                                    strValue = strValue.Replace("\n", "  ");
                                    hasNewLine = true;
                                }
                                result._lang.References.Add(TextBuild.TextBuildHelper.ToLangString(strValue, BuildService.Instance.GetPrimaryContainer().Services.GetTextLibraryData()));
                            }
                        });
                    }

                    // A variant is cached only when some text contained a break. A new Guid stands
                    // for it, and the ID is stored under that Guid's key so later calls take the
                    // lineBreakItemIds branch. With no break, nothing is cached and the code falls
                    // through to the original key's ID.
                    if (hasNewLine) {
                        Guid e = Guid.NewGuid();
                        this.lineBreakItemIds.Add(key, e);

                        var lineBreakKey = new StatusKey(e, statusId);
                        // GetTextId dedupes by content, so a flattened text equal to one already
                        // registered reuses that text's ID.
                        uint d = this.GetTextId(result);

                        this.textIds.Add(lineBreakKey, d);

                        return new TStr {
                            _txtId = d
                        };
                    }
                }
            }

            // A key with no mapping yields text ID 0.
            if (this.textIds.ContainsKey(key)) {
                return new TStr {
                    _txtId = this.textIds[key]
                };
            }

            return new TStr {
                _txtId = 0
            };
        }
    
        public TStr GetTStr(TxtLibItm txtLibItm) {
            // The item is registered if its content is new, so this call can grow the text table.
            return new TStr() {_txtId = this.GetTextId(txtLibItm)};
        }
    
        public IEnumerable<TxtLibItm> GetTxtLibItms() {
            this.CheckIsFrozen();
            // The values are copied into a new list, so later registrations do not change what the
            // caller holds.
            return this.txtLibItems.Values.ToList();
        }
    
        public void SetTxtLibItms(List<TxtLibItm> txtLibItmList) {
            // Replaces the whole table. Items are indexed in list order, and a later item with the
            // same content key is skipped; for example, a list A, B, A gives A ID 1 and B ID 2.
            if (txtLibItmList != null) {
                this.txtLibItems.Clear();
                this.txtLibItemIndexes.Clear();

                foreach (TxtLibItm tStrItm in txtLibItmList) {
                    string key = this.GetTxtLibItmKey(tStrItm);

                    if (!this.txtLibItems.ContainsKey(key)) {
                        this.txtLibItems.Add(key, tStrItm);
                        this.txtLibItemIndexes.Add(key, this.txtLibItems.Count - 1);
                    }
                }
            } else if (this.textIds == null) {
                // A null list leaves the registered texts untouched and only makes sure textIds
                // exists.
                this.textIds = new Dictionary<StatusKey, uint>();
            }
        }
    
        public void InitializeFromConfig(TextLibConfigModel textLibConfig, qTp8n6Nxc4LAdneXIfG.MirrorTextTranslator textReCoderService) {
            if (textLibConfig == null) {
                throw new ArgumentNullException("textLibConfig");
            }
        
            if (textReCoderService == null) {
                throw new ArgumentNullException("textReCoderService");
            }
        
            // textIds must already exist here, because this method only adds to it; Initialize
            // creates it before the call.
            this.textLibConfigModel = textLibConfig;
            this.Items = textLibConfig.Items;

            foreach (ITextLibraryItem textLibraryItem in this.Items) {
                foreach (ITextLibraryStatusItem textLibraryStatusItem in textLibraryItem.StatusTexts) {
                    // Each status text is converted with the translator and then registered, so
                    // identical texts under different items share one ID.
                    uint textId = this.GetTextId(TfTjofnSuUbY9qNPgOJ.MPbDVFnv6MUWhnSeLR0.KyVvBNjoUX(textLibraryStatusItem, textReCoderService));
                    StatusKey key = new StatusKey(textLibraryItem.Id, textLibraryStatusItem.StatusId);

                    // A repeated (item, status) pair keeps the last ID.
                    if (this.textIds.ContainsKey(key)) {
                        this.textIds[key] = textId;
                    } else {
                        this.textIds.Add(key, textId);
                    }
                }
            }
        }

        /// <summary>
        /// 获取与语言无关的文本库
        /// </summary>
        /// <param name="txtId"></param>
        /// <param name="statusId"></param>
        /// <param name="service"></param>
        /// <param name="addLineBreak"></param>
        /// <returns></returns>
        public TStr GetLanguageIndependentTStr(Guid txtId, int statusId, BuildContext service, bool addLineBreak = false) {
            // Returns a default TStr when the id is not in the configuration. Otherwise a text ID
            // is registered through GetTStr(TxtLibItm).
            ITextLibraryItem item = ((TextLibConfigModel)textLibConfigModel).Items.FirstOrDefault(t => t.Id == txtId);

            if (item == null) {
                return new TStr();
            }

            TxtLibItm txtLibItm = new TxtLibItm() { _lang = new TLangStrOffsTab() };
            ITextLibraryStatusItem statusItem = item.StatusTexts.FirstOrDefault(t => t.StatusId == statusId);

            if (statusItem != null) {
                // Only the text with LanguageId 1 is used. SingleOrDefault throws
                // InvalidOperationException if more than one text has that id.
                ITextLibraryLanguageTextItem textItem = statusItem.LanguageTexts.SingleOrDefault(t => t.LanguageId == 1);

                string testCh = textItem != null ? (string)textItem.Text : null;
                var langs = statusItem.LanguageTexts;

                // The language-1 string is added once per entry in LanguageTexts, so every
                // language slot carries the same string.
                foreach (var res in langs) {
                    if(testCh != null) {
                        // Flattening rewrites testCh itself, so later iterations add the already
                        // flattened string.
                        if (addLineBreak) {
                            if (testCh.Contains(Environment.NewLine)) {
                                testCh = testCh.Replace(Environment.NewLine, "  ");
                            }
                            else if (testCh.Contains("\n")) {
                                testCh = testCh.Replace("\n", "  ");
                            }
                        }
                        txtLibItm._lang.References.Add(TextBuild.TextBuildHelper.ToLangString(testCh, service.Services.GetTextLibraryData()));
                    }
                }
            }

            return GetTStr(txtLibItm);
        }

        /// <summary>
        /// The order matters. textIds is recreated before InitializeFromConfig fills it, and
        /// lineBreakItemIds is recreated afterwards, which discards variants from earlier calls.
        /// txtLibItems keeps its earlier registrations.
        /// </summary>
        public void Initialize([NotNull] TextLibConfigModel textLibConfig, [NotNull] qTp8n6Nxc4LAdneXIfG.MirrorTextTranslator textReCoderService) {
            this.textIds = new Dictionary<StatusKey, uint>();

            InitializeFromConfig(textLibConfig, textReCoderService);
            lineBreakItemIds = new Dictionary<StatusKey, Guid>();
        }

        /// <summary>
        /// 标准字符型数据类型不是简单变量而是其他变量类型会使用的字符表API
        /// </summary>
        /// <param name="service"></param>
        /// <param name="configName"></param>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <param name="substatm"></param>
        /// <param name="addLineBreak"></param>
        /// <returns></returns>
        public TStr GetStringTableTStr(BuildContext service, string configName, VariableType type, int id, IWritableAddress substatm, bool addLineBreak = false) {
            List<StringTableEntry> strTxtCfg;
            Var numVariables;
            // The cache is static and shared by every instance. A null result from LoadStringTable
            // is cached too, so a missing table is not queried again.
            if (!stringTableCache.ContainsKey(configName)) {
                strTxtCfg = this.LoadStringTable(service, configName);
                stringTableCache.Add(configName, strTxtCfg);
            } else {
                strTxtCfg = stringTableCache[configName];
            }

            // For a static value the id itself becomes the Var; otherwise the Var is built from
            // the address using the build services.
            if (type == VariableType.Static) {
                numVariables = VarConversion.ValueConverter2.ToVarFromInt32(id);
            } else {
                numVariables = VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(substatm, service.Services.GetTempStore(),
                    service.Services.GetHmiProjectBuilder(),
                    service.Services.GetAddressLabelService(),
                    service.Services.PPgnCCAGGI(),
                    service.Services.GetTagLibraryUpdater());
            }

            return CreateStringTableTStr(strTxtCfg, numVariables, addLineBreak, configName, type, id);
        }

        /// <summary>
        /// This overload reads the table on every call without using stringTableCache, and it
        /// always passes addLineBreak as false.
        /// </summary>
        public TStr GetStringTableTStr(BuildContext service, string configName, VariableType type, int id, AddressData substatm) {
            List<StringTableEntry> strTxtCfg;
            Var nv;
            if (type == VariableType.Static) {
                nv = VarConversion.ValueConverter2.ToVarFromInt32(id);
            } else {
                nv = VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(
                    substatm,
                    service.Services.GetTempStore(),
                    service.Services.GetHmiProjectBuilder(),
                    service.Services.GetAddressLabelService(),
                    service.Services.PPgnCCAGGI(),
                    service.Services.GetTagLibraryUpdater(),
                    false);
            }
            strTxtCfg = this.LoadStringTable(service, configName);
            return CreateStringTableTStr(strTxtCfg, nv, false, configName, type, id);
        }

        /// <summary>
        /// Created by the static constructor. GetStringTableTStr adds to it, and nothing shown
        /// removes entries.
        /// </summary>
        public static Dictionary<string, List<StringTableEntry>> stringTableCache;
        private List<StringTableEntry> LoadStringTable(BuildContext service, string tableName) {
            List<StringTableEntry> strTxtCfg = null;
            DataTable dataTable = StringTableDAL.GetStringTableContentByTableName(tableName);
            if (dataTable != null) {
                // Groups rows by StringId into (LanguageSN, text) pairs. A null id becomes 0, and
                // int.Parse throws FormatException on a non-numeric value.
                var disperseStrTable = new Dictionary<int, List<KeyValuePair<int, string>>>();
                foreach (DataRow theRow in dataTable.Rows) {
                    int stringId = theRow.IsNull("StringId") ? 0 : int.Parse(theRow["StringId"].ToString());
                    int languageSN = theRow.IsNull("LanguageSN") ? 0 : int.Parse(theRow["LanguageSN"].ToString());
                    var languageText = theRow["LanguageText"]?.ToString();
                    var disperseStrCtrl = new KeyValuePair<int, string>(languageSN, languageText);
                    if (disperseStrTable.ContainsKey(stringId)) {
                        disperseStrTable[stringId].Add(disperseStrCtrl);
                    } else {
                        disperseStrTable.Add(stringId, new List<KeyValuePair<int, string>>() { disperseStrCtrl });
                    }
                }

                // Returns null, not an empty list, when the table is missing or has no rows.
                if (disperseStrTable.Count > 0) {
                    strTxtCfg = new List<StringTableEntry>();
                    foreach (var str in disperseStrTable.Keys) {
                        var sdValue = disperseStrTable[str];
                        TxtLibItm txtLibItm = new TxtLibItm() { _lang = new TLangStrOffsTab() };

                        // One reference is added per configured language, in the language
                        // service's order, and a missing or null text becomes an empty string. For
                        // example, rows (5, 1, "On") and (5, 2, "Ein") with languages 1, 2 and 3
                        // give StringId 5 the references "On", "Ein" and "".
                        foreach (var language in service.Services.GetLanguageServiceInstance().Languages) {
                            var val = sdValue.Where(o => o.Key == language.Id).Select(o => o.Value).FirstOrDefault();
                            if (val == null) {
                                val = string.Empty;
                            }
                            txtLibItm._lang.References.Add(TextBuild.TextBuildHelper.ToLangString(val, service.Services.GetTextLibraryData()));
                        }

                        var entry = new StringTableEntry() {
                            StringId = (uint)str
                        };
                        entry.SetTxtLibItm(txtLibItm);
                        strTxtCfg.Add(entry);
                    }
                }
            }

            return strTxtCfg;
        }

        /// <summary>
        /// Returns a combo TStr (outer _flag 4, inner _flag 1) that links the variable to the
        /// content ID and StringId of the entry matching stringId. Both values stay 0 when no entry
        /// matches or entries is null.
        /// </summary>
        private TStr CreateStringTableTStr(List<StringTableEntry> entries, Var variable, bool addLineBreak, string tableName, VariableType type, int stringId) {
            // The key is built from the table name and the flag, for example "Alarms#True", so a
            // table is recorded separately with and without flattened breaks.
            string key = tableName + "#" + addLineBreak;
            // When the key is already recorded, only the matching entry's text is resolved.
            // GetTextId returns the existing ID for content registered before.
            if (UsefulExtension.UsedStringTableDic.ContainsKey(key)) {
                uint item1, item2;
                if (entries != null) {
                    item1 = 0;
                    item2 = 0;
                    for (int i = 0; i < entries.Count; i++) {
                        if (entries[i].StringId == stringId) {
                            var lang = entries[i].GetTxtLibItm();

                            // Flattening edits a copy of the entry, so the entries of the static
                            // cache keep their line breaks for later calls on the same table.
                            if (addLineBreak) {
                                if (lang?._lang?.References != null && lang._lang.References.Count>0) {
                                    lang = CopyTxtLibItm(lang);
                                    foreach (var reference in lang._lang.References)
                                    {
                                        if (reference._str.Contains(Environment.NewLine))
                                        {
                                            reference._str = reference._str.Replace(Environment.NewLine, "  ");
                                        }
                                        else if (reference._str.Contains("\n"))
                                        {
                                            reference._str = reference._str.Replace("\n", "  ");
                                        }
                                    }
                                }
                            }

                            // If more than one entry matched, the last match would win.
                            // LoadStringTable builds one entry per distinct StringId.
                            item1 = this.GetTextId(lang);
                            item2 = entries[i].StringId;
                        }
                    }
                } else {
                    item1 = 0;
                    item2 = 0;
                }
                return new TStr() {
                    _flag = 4,
                    _comboStr = new TComboStr() {
                        _flag = 1,
                        _strs = item1,
                        _iStr = variable,
                        _ids = item2,
                        _stringTableKey = key
                    }
                };
            }
            {
                // On first use of a key, every entry is registered so the recorded list covers the
                // whole table, and the requested entry's IDs are picked up along the way.
                uint item1;
                uint item2;
                if (entries != null) {
                    item1 = 0;
                    item2 = 0;
                    List<UsedStringTableId> items = new List<UsedStringTableId>();
                    for (int i = 0; i < entries.Count; i++)
                    {
                        var lang = entries[i].GetTxtLibItm();

                        if (addLineBreak) {
                            if (lang?._lang?.References != null && lang._lang.References.Count > 0) {
                                lang = CopyTxtLibItm(lang);
                                foreach (var reference in lang._lang.References)
                                {
                                    if (reference._str.Contains(Environment.NewLine))
                                    {
                                        reference._str = reference._str.Replace(Environment.NewLine, "  ");
                                    }
                                    else if (reference._str.Contains("\n"))
                                    {
                                        reference._str = reference._str.Replace("\n", "  ");
                                    }
                                }
                            }
                        }

                        // Each pair records an entry's content text ID and its StringId, the
                        // layout stored in UsedStringTableDic.
                        var tb = new UsedStringTableId();
                        tb.StringContentId = this.GetTextId(lang);
                        tb.StringDispersedId = entries[i].StringId;
                        items.Add(tb);
                        if (entries[i].StringId == stringId) {
                            item1 = tb.StringContentId;
                            item2 = tb.StringDispersedId;
                        }
                    }
                    // The key is recorded only when entries is non-null, so with a missing table
                    // the next call with the same key takes this branch again.
                    UsefulExtension.UsedStringTableDic.Add(key, items);
                } else {
                    item1 = 0;
                    item2 = 0;
                }
                return new TStr() {
                    _flag = 4,
                    _comboStr = new TComboStr() {
                        _flag = 1,
                        _strs = item1,
                        _iStr = variable,
                        _ids = item2,
                        _stringTableKey = key
                    }
                };
            }
        }

        /// <summary>
        /// Copies _flag and each reference's _flag, _str and _flag2 into new objects, so edits do
        /// not reach the original. Callers invoke it only after checking that _lang.References is
        /// non-null.
        /// </summary>
        private static TxtLibItm CopyTxtLibItm(TxtLibItm txtLibItm) {
            var copy = new TxtLibItm { _flag = txtLibItm._flag, _lang = new TLangStrOffsTab() };
            foreach (var reference in txtLibItm._lang.References)
                copy._lang.References.Add(new TLangStr { _flag = reference._flag, _str = reference._str, _flag2 = reference._flag2 });
            return copy;
        }

        /// <summary>
        /// Dedupes by content: a known key returns its stored index plus one, and a new key is
        /// appended and gets Count + 1. For example, with two items registered, a new text gets ID
        /// 3 at index 2, and registering it again returns 3.
        /// </summary>
        private uint GetTextId(TxtLibItm txtLibItm) {
            if (txtLibItm == null) {
                throw new ArgumentNullException("txtLibItm");
            }

            this.CheckIsFrozen();

            int index = -1;
            string key = this.GetTxtLibItmKey(txtLibItm);

            if (this.txtLibItemIndexes.ContainsKey(key)) {
                index = this.txtLibItemIndexes[key];
            }

            if (index >= 0) {
                return Convert.ToUInt32(index + 1);
            }

            int textId = this.txtLibItems.Count + 1;
            this.txtLibItems.Add(key, txtLibItm);
            this.txtLibItemIndexes.Add(key, this.txtLibItems.Count - 1);
            return Convert.ToUInt32(textId);
        }

        /// <summary>
        /// The key is the reference count followed by "#" and each string, so "On" and "Ein" give
        /// "2#On#Ein". Flags are not part of the key, so items that differ only in flags share one
        /// ID.
        /// </summary>
        private string GetTxtLibItmKey(TxtLibItm txtLibItm) {
            string key = string.Empty;

            if (txtLibItm._lang != null && txtLibItm._lang.References != null) {
                key = txtLibItm._lang.References.Count.ToString();

                foreach (TLangStr langStr in txtLibItm._lang.References) {
                    key = key + "#" + langStr._str;
                }
            }

            return key;
        }

        /// <summary>
        /// Runs once per application domain, before first use, so every instance shares one string
        /// table cache.
        /// </summary>
        static TextLibraryService()
        {
            stringTableCache = new Dictionary<string, List<StringTableEntry>>();
        }
    }
}
