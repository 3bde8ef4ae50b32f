/*
 * Gives each distinct set of language strings in a text library a numeric offset and returns those
 * offsets as TStr values for a build. Each distinct set is stored once under a token made from its
 * strings, and TxtLibItmOffset assigns its offset, starting at 1. Call Initialize first: it
 * creates the item/status offset map, fills it from the configuration model, and then creates the
 * map for the newline-free "word" variants that GetTStr adds later. String tables are read from
 * the data layer and cached per table name in a static map. MergeDatas turns them into combined
 * TStr values and records the entries it used in UsefulExtension.UsedStringTableDic.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using App.TextLibrary.Export;
using AddressCompiler;
using BuildContexts;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Encoding.Conversion;
using FenviDor.Build;
using FenviDor.Build.Services;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.TextLibrary;
using MirrorText;
using TextBuilding;

namespace TextLibraryService
{
	internal class TextLibraryService2 : FreezableService, global::TextLibrary.ITextLibraryAccess, IReadonlyTextLibraryService
	{
		#region Fields
		
		/// <summary>
		/// Set by LoadTextLibConfig and cast back to TextLibConfigModel at every use.
		/// </summary>
		object _textLibConfigModel;
		/// <summary>
	  	/// 每条textLibItm为一个32b额offset，0为指向空String。
	  	/// </summary>
		private Dictionary<ItemStatusKey, uint> _textLibItmOffsets;
		/// <summary>
		/// Maps an original (item, status) key to a generated Guid. The newline-free variant's
		/// offset is stored under that Guid in _textLibItmOffsets. Initialize creates this map
		/// after loading the configuration.
		/// </summary>
		private Dictionary<ItemStatusKey, Guid> _textLibItmGuids;
		/// <summary>
		/// Distinct items keyed by SearchToken. The matching entry in _uniqueTextLibItmIndexs is
		/// the insertion position, and offset = position + 1, so offset 0 stays free.
		/// </summary>
		private readonly Dictionary<string, TxtLibItm> _uniqueTextLibItms = new Dictionary<string, TxtLibItm>();
	    private readonly Dictionary<string, int> _uniqueTextLibItmIndexs = new Dictionary<string, int>();
        
        /// <summary>
        /// Static, so all instances share it. Only the IWritableAddress overload of
        /// GetStringTableTStr fills it, and it also caches a table that produced null.
        /// </summary>
        public static Dictionary<string, List<StringTableEntry>> stringTablesByName = new Dictionary<string, List<StringTableEntry>>();
        #endregion

        public IKeyBasedReadonlyCollection<Guid, ITextLibraryItem> Items { get; private set; }

        /// <summary>
        /// Looks up status 0 of the item.
        /// </summary>
        public TStr GetTStr(Guid id)
		{
			return GetTStr(id, 0);
		}
		
		/// <summary>
		/// Returns the offset stored for (id, statusId), or offset 0 when the key is unknown. With
		/// IsWord, it may first register a copy of the item with line breaks replaced by two spaces
		/// and return that copy's offset.
		/// </summary>
		public TStr GetTStr(Guid id, int statusId, bool IsWord = false)
		{
			IdentifierConstraint.TextLibrary.CheckIdArgument(id, "itemId");
			IdentifierConstraint.TextLibrary.CheckStatusIdArgument(statusId, "statusId");
			CheckIsFrozen();

            var key = new ItemStatusKey(id, statusId);

            if (IsWord)
            {
                // A later call with the same key reuses the generated Guid, so each variant is
                // registered only once.
                if (_textLibItmGuids.ContainsKey(key))
                {
                    key = new ItemStatusKey(_textLibItmGuids[key], statusId);
                }
                else
                {
                    var textLibItm = ((TextLibConfigModel)_textLibConfigModel).Items.FirstOrDefault(t => t.Id == id);

                    // 创建了文字库中无法找到存储项的TStr
                    if (textLibItm == null)
                    {
                        // An id missing from the configuration returns a default TStr and leaves
                        // both maps unchanged.
                        return new TStr();
                    }

                    var result = new TxtLibItm() { _lang = new TLangStrOffsTab() };

                    var statusItem = textLibItm.StatusTexts.FirstOrDefault(t => t.StatusId == statusId);
                    var hasNewLine = false;

                    if (statusItem != null)
                    {
                        // Ordered by LanguageId so the reference order, and so the token, does not
                        // depend on the order of the configuration.
                        foreach (var langTextItem in statusItem.LanguageTexts.OrderBy(t => t.LanguageId))
                        {
                            string str = langTextItem?.Text;

                            if (str == null)
                            {
                                continue;
                            }

                            // "\r\n" is tested before a bare "\n". Example: "Start\r\nStop"
                            // becomes "Start  Stop".
                            if (str.Contains(System.Environment.NewLine))
                            {
                                hasNewLine = true;
                                str = str.Replace(System.Environment.NewLine, "  ");
                            }
                            else if (str.Contains("\n"))
                            {
                                hasNewLine = true;
                                str = str.Replace("\n", "  ");
                            }

                            result._lang.References.Add(TextStructBuilder.ToLangStr(str, BuildService.Instance.GetHmiContext().Services.TextLibraryContext()));
                        }
                    }

                    // With no line break in any language, nothing is registered here and the
                    // normal lookup below runs with the original key.
                    if (hasNewLine)
                    {
                        var wordId = Guid.NewGuid();
                        _textLibItmGuids.Add(key, wordId);

                        var itemOffset = TxtLibItmOffset(result);
                        // Stored under the new Guid, so the next IsWord call maps the key through
                        // _textLibItmGuids and finds this offset at the lookup below.
                        _textLibItmOffsets.Add(new ItemStatusKey(wordId, statusId), itemOffset);

                        return new TStr() { _txtId = itemOffset };
                    }
                }
            }
	
			if (_textLibItmOffsets.ContainsKey(key))
			{
				return new TStr() { _txtId = _textLibItmOffsets[key] };
			}

			// Offset 0 stands for the empty string, as the field comment on _textLibItmOffsets
			// says.
			return new TStr() { _txtId = 0u };
		}
		
		public TStr GetTStr(TxtLibItm txtLibItm)
		{
			// Registers the item if its token is new, otherwise returns the existing offset.
			return new TStr() { _txtId = TxtLibItmOffset(txtLibItm) };
		}

		public IEnumerable<TxtLibItm> GetTxtLibItms()
		{
			CheckIsFrozen();
			return _uniqueTextLibItms.Values.ToList();
		}

		/// <summary>
		/// With a list, rebuilds the distinct-item tables in list order, keeping the first item for
		/// each token. With null, it only makes sure the offset map exists.
		/// </summary>
		public void SetTxtLibItms(List<TxtLibItm> txtLibItms)
		{
			if (txtLibItms != null)
			{
				_uniqueTextLibItms.Clear();
				_uniqueTextLibItmIndexs.Clear();

				foreach (var txtLibItm in txtLibItms)
				{
					var token = SearchToken(txtLibItm);

					if (!_uniqueTextLibItms.ContainsKey(token))
					{
						_uniqueTextLibItms.Add(token, txtLibItm);
						// Index is Count - 1 after the add, so the first item gets index 0 and
						// later offset 1.
						_uniqueTextLibItmIndexs.Add(token, _uniqueTextLibItms.Count - 1);
					}
				}
			}
			else if (_textLibItmOffsets == null)
			{
				_textLibItmOffsets = new Dictionary<ItemStatusKey, uint>();
			}
		}

		/// <summary>
		/// Needs _textLibItmOffsets to exist already, which Initialize or SetTxtLibItms(null)
		/// ensures. Loading again overwrites offsets for keys present in the new configuration and
		/// keeps all other keys.
		/// </summary>
		public void LoadTextLibConfig(TextLibConfigModel textLibConfig, MirrorCharMap textReCoderService)
		{
			if (textLibConfig == null)
			{
				throw new ArgumentNullException(nameof(textLibConfig));
			}

			if (textReCoderService == null)
			{
				throw new ArgumentNullException(nameof(textReCoderService));
			}

			_textLibConfigModel = textLibConfig;
			Items = ((TextLibConfigModel)_textLibConfigModel).Items;

			foreach (var textLibItm in ((TextLibConfigModel)_textLibConfigModel).Items)
			{
				foreach (var statusItem in textLibItm.StatusTexts)
				{
					// Each status text is exported through TextLibraryExporter with the recoder,
					// then deduplicated by token.
					var offset = TxtLibItmOffset(TextLibraryExporter.BuildTextLibraryItem(statusItem, textReCoderService));
					var key = new ItemStatusKey(textLibItm.Id, statusItem.StatusId);

					if (_textLibItmOffsets.ContainsKey(key))
					{
						_textLibItmOffsets[key] = offset;
					}
					else
					{
						_textLibItmOffsets.Add(key, offset);
					}
				}
			}
		}

		/// <summary>
		/// Builds an item that repeats the language-1 text once for each language text of the
		/// status, then registers it and returns its offset.
		/// </summary>
		public TStr GetLanguageIndependentTStr(Guid id, int statusId, IBuildContext module, bool IsWord = false)
		{
			var textLibItm = ((TextLibConfigModel)_textLibConfigModel).Items.FirstOrDefault(t => t.Id == id);
			
			// 创建了文字库中无法找到存储项的TStr
			if (textLibItm == null)
			{
				return new TStr();
			}
			
			var result = new TxtLibItm { _lang = new TLangStrOffsTab() };
			var statusItem = textLibItm.StatusTexts.FirstOrDefault(t => t.StatusId == statusId);
			if (statusItem != null)
			{

				// SingleOrDefault throws if the status has more than one text with LanguageId 1.
				var languageText = statusItem.LanguageTexts.SingleOrDefault(t => t.LanguageId == 1);

				string str;
				if (languageText == null)
				{
					str = null;
				}
				else
				{
					str = languageText.Text;
				}

				if (str != null)
				{
					// Example: three language texts where language 1 is "OK" give references "OK",
					// "OK", "OK" and the token "3#OK#OK#OK".
					foreach (var text in statusItem.LanguageTexts)
					{
						if (IsWord)
						{
							// The replacement changes str on the first pass, so later passes find
							// no line break and add the same text.
							if (str.Contains("\n"))
							{
								if (str.Contains(Environment.NewLine))
								{
									str = str.Replace(Environment.NewLine, "  ");
								}
								else
								{
									str = str.Replace("\n", "  ");
								}

							}
						}
						result._lang.References.Add(TextStructBuilder.ToLangStr(str, module.Services.TextLibraryContext()));
					}

				}
			}
			
			// If the status or its language-1 text is missing, the item has no references. Its
			// token is then "0", and it still receives an offset.
			return GetTStr(result);
		}
		
		public void Initialize([NotNull] TextLibConfigModel textLibConfig, [NotNull] MirrorCharMap textReCoderService)
		{
			_textLibItmOffsets = new Dictionary<ItemStatusKey, uint>();

			LoadTextLibConfig(textLibConfig, textReCoderService);

			_textLibItmGuids = new Dictionary<ItemStatusKey, Guid>();
		}
		
		public TStr GetStringTableTStr(IBuildContext module, string tableId, VariableType varType, int dispersedId, IWritableAddress Address, bool IsWord = false)
		{
            List<StringTableEntry> stringTableItem;
		    
		    if (!stringTablesByName.ContainsKey(tableId))
			{
				// The table is read only the first time tableId is seen; later calls reuse the
				// cached list.
				stringTableItem = CollectionStringTable(module, tableId);
                stringTablesByName.Add(tableId, stringTableItem);
            }
			else
			{
			    stringTableItem = stringTablesByName[tableId];
			}

			// The default VariableType means dispersedId is used as a constant value. Otherwise
			// the address is compiled into a value using the module's services.
			var itemInfo = varType == default(VariableType) ? VarFactory.IntToVar(dispersedId) : RegisterCompiler.BuildAddressValue(Address, module.Services.RegisterTableService(), module.Services.HmiProjectService(), module.Services.AddressLabelService(), module.Services.DeviceTagLibraryService(), module.Services.SessionCache());

            return MergeDatas(stringTableItem, itemInfo, IsWord, tableId, varType, dispersedId);
        }

		/// <summary>
		/// This overload reads the table on every call, bypasses the static cache and never applies
		/// the IsWord replacement.
		/// </summary>
		public TStr GetStringTableTStr(IBuildContext module, string tableId, VariableType varType, int dispersedId, AddressData Address)
		{
			List<StringTableEntry> stringTableItem = CollectionStringTable(module, tableId);

		    var itemInfo = varType == default(VariableType) ? VarFactory.IntToVar(dispersedId) : RegisterCompiler.BuildAddressValue(Address, module.Services.RegisterTableService(), module.Services.HmiProjectService(), module.Services.AddressLabelService(), module.Services.DeviceTagLibraryService(), module.Services.SessionCache());
            return MergeDatas(stringTableItem, itemInfo, false, tableId, varType, dispersedId);
        }

        /// <summary>
        /// Groups the table rows by StringId and builds one entry per id, with one language string
        /// per language configured in the module. Returns null when the data layer gives no table
        /// or the table has no rows.
        /// </summary>
        List<StringTableEntry> CollectionStringTable(IBuildContext module, string tableId)
        {
            List<StringTableEntry> stringTableItem = null;
            var dataTable = FenviDor.DAL.StringTableDAL.GetStringTableContentByTableName(tableId);
		    if (dataTable != null)
		    {
                Dictionary<int, List<KeyValuePair<int, string>>> wholeSets = new Dictionary<int, List<KeyValuePair<int, string>>>();
		        foreach (DataRow item in dataTable.Rows)
		        {
		            // A null StringId or LanguageSN counts as 0. A non-numeric value makes
		            // int.Parse throw.
		            var tempId = item.IsNull("StringId") ? 0 : int.Parse(item["StringId"].ToString());
		            var tempSn = item.IsNull("LanguageSN") ? 0 : int.Parse(item["LanguageSN"].ToString());
		            var tempText = item["LanguageText"]?.ToString();
		            KeyValuePair<int, string> oneItem = new KeyValuePair<int, string>(tempSn, tempText);

		            if (wholeSets.ContainsKey(tempId))
		            {
		                wholeSets[tempId].Add(oneItem);
		            }
		            else
		            {
		                wholeSets.Add(tempId, new List<KeyValuePair<int, string>>() {oneItem});
		            }
                }

		        if (wholeSets.Count > 0)
		        {
                    stringTableItem = new List<StringTableEntry>();
                    foreach (var stringId in wholeSets.Keys)
                    {
                        var itemSets = wholeSets[stringId];
                        
                        TxtLibItm stElement = new TxtLibItm { _lang = new TLangStrOffsTab() };
		                // Every entry gets one reference per configured language, in the order of
		                // the language service. Example: languages 1 and 2 with a single row (SN
		                // 1, "Hi") give "Hi" and "".
		                foreach (var language in module.Services.LanguageService().Languages)
		                {
		                    // LanguageSN is matched against the language Id. If several rows
		                    // match, the first one is used.
		                    string langText = itemSets.Where(t => t.Key == language.Id).Select(t => t.Value).FirstOrDefault();
		                    langText = langText ?? string.Empty;


		                    stElement._lang.References.Add(TextStructBuilder.ToLangStr(langText, module.Services.TextLibraryContext()));
                        }

		                var entry = new StringTableEntry() { StringId = (uint)stringId };
		                entry.SetTxtLibItm(stElement);
		                stringTableItem.Add(entry);
		            }
                }          
            }

		    return stringTableItem;
        }

        /// <summary>
        /// Picks the entry whose StringId equals dispersedId and returns a combined TStr. It holds
        /// that entry's offset and id, the value Var and the key, or 0 for both when nothing
        /// matches or the table is null.
        /// </summary>
        TStr MergeDatas(List<StringTableEntry> dialectionDatas, Var initialValueAddress, bool IsWord, string stringtableKey, VariableType varType, int dispersedId)
        {
            // Example: table "Alarms" with IsWord true gives the key "Alarms#True", so the word
            // and plain forms are recorded separately.
            string StringtabId = stringtableKey + "#" + IsWord.ToString();
            // The table has already been recorded under this key, so only the matching entry is
            // registered here.
            if (UsefulExtension.UsedStringTableDic.ContainsKey(StringtabId))
            {
                uint strs;
                uint ids;
                if (dialectionDatas != null)
                {
                    strs = 0;
                    ids = 0;

                    for (int i = 0; i < dialectionDatas.Count; i++)
                    {
                        // The uint and int are compared as long, so a negative dispersedId never
                        // matches. If several entries match, the last one wins.
                        if (dialectionDatas[i].StringId == dispersedId)
                        {
                            var tempTxtLibItm = dialectionDatas[i].GetTxtLibItm();
                            if (IsWord)
                            {
                                if (tempTxtLibItm._lang?.References != null && tempTxtLibItm._lang.References.Count > 0)
                                {
                                    tempTxtLibItm = CopyTxtLibItm(tempTxtLibItm);
                                    foreach (var langItem in tempTxtLibItm._lang.References)
                                    {
                                        // Replacement is done on a copy, so the cached table in
                                        // stringTablesByName keeps the original text for later
                                        // callers.
                                        if (langItem._str.Contains(Environment.NewLine))
                                        {
                                            langItem._str = langItem._str.Replace(Environment.NewLine, "  ");
                                        }
                                        else if (langItem._str.Contains("\n"))
                                        {
                                            langItem._str = langItem._str.Replace("\n", "  ");
                                        }
                                    }
                                }
                            }
                            strs = TxtLibItmOffset(tempTxtLibItm);
                            ids = dialectionDatas[i].StringId;
                        }
                    }
                }
                else
                {
                    strs = 0;
                    ids = 0;
                }
                return new TStr() { _flag = 4, _comboStr = new TComboStr() { _flag = 1, _strs = strs, _iStr = initialValueAddress, _ids = ids, _stringTableKey = StringtabId } };               
            }
            else
            {
                uint strs;
                uint ids;
                if (dialectionDatas != null)
                {
                    strs = 0;
                    ids = 0;
                    // First use of this key: every entry is registered so all offsets exist, and
                    // the list of offsets and ids is recorded.
                    List<UsedStringTableId> usedStringDatas = new List<UsedStringTableId>();
                    for (int i = 0; i < dialectionDatas.Count; i++)
                    {
                        var tempTxtLibItm = dialectionDatas[i].GetTxtLibItm();
                        if (IsWord)
                        {
                            if (tempTxtLibItm._lang?.References != null && tempTxtLibItm._lang.References.Count > 0)
                            {
                                tempTxtLibItm = CopyTxtLibItm(tempTxtLibItm);
                                foreach (var langItem in tempTxtLibItm._lang.References)
                                {
                                    if (langItem._str.Contains(Environment.NewLine))
                                    {
                                        langItem._str = langItem._str.Replace(Environment.NewLine, "  ");
                                    }
                                    else if (langItem._str.Contains("\n"))
                                    {
                                        langItem._str = langItem._str.Replace("\n", "  ");
                                    }
                                }
                            }
                        }
                        var tempStringitem = new UsedStringTableId();
                        tempStringitem.StringContentId = TxtLibItmOffset(tempTxtLibItm);
                        tempStringitem.StringDispersedId = dialectionDatas[i].StringId;
                        
                        usedStringDatas.Add(tempStringitem);

                        if (dialectionDatas[i].StringId == dispersedId)
                        {
                            strs = tempStringitem.StringContentId;
                            ids = tempStringitem.StringDispersedId;
                        }
                    }
                    // Recorded only when table data exists, so a null table leads back to this
                    // branch on every call.
                    UsefulExtension.UsedStringTableDic.Add(StringtabId, usedStringDatas);
                }
                else
                {
                    strs = 0;
                    ids = 0;
                }
                return new TStr() { _flag = 4, _comboStr = new TComboStr() { _flag = 1, _strs = strs, _iStr = initialValueAddress, _ids = ids, _stringTableKey = StringtabId } };
            }
        }

		/// <summary>
		/// Returns the 1-based offset of the item's token and registers a new token at the end.
		/// Example: a first item gets offset 1, a different second item gets 2, and an item with
		/// the first one's strings gets 1 again.
		/// </summary>
		uint TxtLibItmOffset(TxtLibItm txtLibItm)
		{
		    if (txtLibItm == null)
		    {
		        throw new ArgumentNullException(nameof(txtLibItm));
		    }

			CheckIsFrozen();

		    int offset;

		    var token = SearchToken(txtLibItm);

		    // the string already has a offset and checking completes.
		    if (_uniqueTextLibItmIndexs.ContainsKey(token))
		    {
		        offset = _uniqueTextLibItmIndexs[token] + 1;
            }
		    else
		    {
		        offset = _uniqueTextLibItms.Count + 1;
		        _uniqueTextLibItms.Add(token, txtLibItm);
		        _uniqueTextLibItmIndexs.Add(token, _uniqueTextLibItms.Count - 1);
		    }

		    return Convert.ToUInt32(offset);
        }

		/// <summary>
		/// Creates a new TLangStr for each reference, so edits to the copy leave the cached source
		/// item unchanged. Callers only pass items whose _lang is not null.
		/// </summary>
		private static TxtLibItm CopyTxtLibItm(TxtLibItm txtLibItm)
		{
			var copy = new TxtLibItm { _flag = txtLibItm._flag, _lang = new TLangStrOffsTab() };
			foreach (var langItem in txtLibItm._lang.References)
			{
				copy._lang.References.Add(new TLangStr { _flag = langItem._flag, _str = langItem._str, _flag2 = langItem._flag2 });
			}
			return copy;
		}

		/// <summary>
		/// To search token created by string in certain languages associated with the TxtLibItm.
		/// </summary>
		/// <param name="txtLibItm"></param>
		/// <returns></returns>
		private string SearchToken(TxtLibItm txtLibItm)
		{
			// Example: references "A" and "B" give "2#A#B". An item without a _lang table gets the
			// empty string.
			var result = string.Empty;
            var references = txtLibItm._lang?.References;
            if (references == null)
            {
                return result;
            }

            result = references.Count.ToString();
            foreach (var item in references)
            {
			    result += "#" + item._str;
		    }

		    return result;
        }

		/// <summary>
		/// Compares by value on item Guid and status id, so a newly built key finds the dictionary
		/// entries made with another instance.
		/// </summary>
		private class ItemStatusKey : IEquatable<ItemStatusKey>
		{
			private readonly Guid _itemId;
			private readonly int _statusId;

			public ItemStatusKey(Guid itemId, int statusId)
			{
				_itemId = itemId;
				_statusId = statusId;
			}

			public Guid GetItemId()
			{
				return _itemId;
			}

			public int GetStatusId()
			{
				return _statusId;
			}

			public bool Equals(ItemStatusKey other)
			{
				if (ReferenceEquals(null, other))
				{
					return false;
				}

				if (ReferenceEquals(this, other))
				{
					return true;
				}

				return GetItemId().Equals(other.GetItemId()) && GetStatusId() == other.GetStatusId();
			}

			public override bool Equals(object obj)
			{
				if (ReferenceEquals(null, obj))
				{
					return false;
				}

				if (ReferenceEquals(this, obj))
				{
					return true;
				}

				if (obj.GetType() != GetType())
				{
					return false;
				}

				return Equals((ItemStatusKey)obj);
			}

			public override int GetHashCode()
			{
				// Multiplying by 397 before the XOR spreads the Guid hash, so keys with the same
				// item but different status ids hash apart.
				return (GetItemId().GetHashCode() * 397) ^ GetStatusId();
			}

			public static bool operator ==(ItemStatusKey left, ItemStatusKey right)
			{
				return Equals(left, right);
			}

			public static bool operator !=(ItemStatusKey left, ItemStatusKey right)
			{
				return !Equals(left, right);
			}
		}

		/// <summary>
		/// Pairs a string-table id with the language strings built for it by CollectionStringTable.
		/// </summary>
		public class StringTableEntry
		{
			private TxtLibItm _txtLibItm;

			public uint StringId { get; set; }

			public TxtLibItm GetTxtLibItm()
			{
				return _txtLibItm;
			}

			public void SetTxtLibItm(TxtLibItm txtLibItm)
			{
				_txtLibItm = txtLibItm;
			}
		}
    }
}
