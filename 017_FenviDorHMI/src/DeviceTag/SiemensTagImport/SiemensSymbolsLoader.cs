/*
 * Walks the symbol tree of a Siemens TIA project through the AGLink symbolic API and turns
 * accepted nodes into SiemensSymbolItem entries in the caller's list. ParseProject loads the tree,
 * and ParseNode recurses depth-first. For each node, ParseNodeInfos reads the name or array index,
 * schema, type, string size, data-block number and comment, and drops leaf types missing from the
 * address-type dictionary by clearing their Id. After the walk, HandleMultiDimArrayItems completes
 * the full names of array leaves. The tree is then saved to an AGLink symbol file and its handle
 * freed. Expandable nodes are expanded before their children are read and collapsed afterwards.
 */
using Accon.AGLink;
using FenviDor.DBModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

namespace FenviDor.Hmi.DeviceTag.SiemensTagImport
{
	public class SiemensSymbolsLoader
	{
		/// <summary>
		/// Sizes the output buffer passed to Symbolic_EscapeString in ParseNameInfo as twice this
		/// value plus one, which is 513.
		/// </summary>
		private const int MAX_NAME_SIZE = 256;

		private string mtiaProjectFile;

		/// <summary>
		/// Keyed by the upper-cased data type name with "S7_" removed. The value becomes an item's
		/// AddressType, and leaf types missing from it are not imported.
		/// </summary>
		private Dictionary<string, int> addrTypeNameIdDic;
		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="tiaProjectFile">Siemens TIA工程文件(.ap17),完整路径</param>
		/// <param name="addrTypeNameIdDic"></param>
		public SiemensSymbolsLoader(string tiaProjectFile, Dictionary<string, int> addrTypeNameIdDic)
		{
			AGL4.Activate("YOUR-AGLINK-LICENSE-KEY");
			this.mtiaProjectFile = tiaProjectFile;
			this.addrTypeNameIdDic = addrTypeNameIdDic;
		}

		/// <summary>
		/// 解析TIA工程PLC
		/// </summary>
		public int ParseProject(List<SiemensSymbolItem> items, string agFilePath)
		{
			//打开TIA工程,获取句柄
			IntPtr pRoot = IntPtr.Zero;
			// On failure nothing is parsed and the items list is left untouched.
			int ret = AGL4.Symbolic_LoadTIAProjectSymbols(mtiaProjectFile, ref pRoot);
			if (ret != 0)
			{
				ErrorHelper.ShowError(ret, "Symbolic_LoadTIAProjectSymbols");
				return ret;
			}
			string prePath = "";
			// The root is passed as both root and current node at depth 0. Depth 0 never receives
			// an Id, so the root itself is not added and depth-1 items get a null ParentId.
			ParseNode(pRoot, pRoot, 0, prePath, null, items);
			// Must run after the whole walk, because it groups leaves by ParentId across the
			// finished list.
			HandleMultiDimArrayItems(items);
			ret = AGL4.Symbolic_SaveAGLinkSymbolsToFile(pRoot, agFilePath);
			if (ret != 0)
			{
				// Items already parsed stay in the list, and a partially written file is deleted
				// if it exists.
				ErrorHelper.ShowError(ret, "Symbolic_SaveAGLinkSymbolsToFile");
				try
				{
					if (System.IO.File.Exists(agFilePath))
					{
						System.IO.File.Delete(agFilePath);
					}
				}
				catch {}
				return ret;
			}

			//释放句柄资源
			ret = AGL4.Symbolic_FreeHandle(pRoot);
			if (ret != 0) { ErrorHelper.ShowError(ret, "Symbolic_FreeHandle"); }

			// Zero on full success, otherwise the Symbolic_FreeHandle error code.
			return ret;
		}

		private void HandleMultiDimArrayItems(List<SiemensSymbolItem> allItems)
		{
			if (allItems?.Count > 0)
			{
				// The multi-dimension flag is set on both a leaf and its array parent, so the
				// non-leaf entries in this set are the parents.
				List<SiemensSymbolItem> multiDimArrItems = allItems.FindAll(x => x.IsMultiDimArrayLeafNode);
				if (multiDimArrItems?.Count > 0)
				{
					foreach (var parentItem in multiDimArrItems.FindAll(x => !x.IsLeafNode))
					{
						List<SiemensSymbolItem> multiDimArrLeafNodes = multiDimArrItems.FindAll(x => x.ParentId == parentItem.Id);
						// Bounds come from the smallest and largest element index among the
						// parent's leaves. For example, leaves with indices 3, 4 and 5 give
						// ArrStart 3 and ArrEnd 5, replacing the bounds copied from the parent.
						int arrStart = multiDimArrLeafNodes.Min(x => x.ArrIndex);
						int arrEnd = multiDimArrLeafNodes.Max(x => x.ArrIndex);
						foreach (var item in multiDimArrLeafNodes)
						{
							// Leaf FullName already equals the parent's path, so this appends the
							// element's own name. For non-string types the name is cut at its last
							// colon and closed with "]", which requires the name to contain a
							// colon.
							string name = IsStringDataType(item.DataType) ? item.Name : item.Name.Substring(0, item.Name.LastIndexOf(":")) + "]";
							item.FullName = item.FullName + name;
							item.ArrStart = arrStart;
							item.ArrEnd = arrEnd;
						}
					}
				}

				// Single-dimension string array leaves also get their element name appended. Other
				// single-dimension array leaves keep the parent's FullName.
				IEnumerable<SiemensSymbolItem> stringItems = allItems.FindAll(x => !x.IsMultiDimArrayLeafNode && IsStringDataType(x.DataType) && x.IsArray && x.IsLeafNode);
				foreach (var item in stringItems)
				{
					item.FullName = item.FullName + item.Name;
				}
			}
		}

		//Parse一个Node的所有需要的(Name,Comments)
		//p_node:当前解析的节点
		//p_depth:该节点的字符串深度值
		//p_path:该节点的路径("Group01.SampleCount")
		private void ParseNode(IntPtr p_root_node, IntPtr p_node, Int32 p_depth, String p_path, SiemensSymbolItem parentItem, List<SiemensSymbolItem> items)
		{
			// Receives this node's full path, which becomes the base path for its children.
			String l_symbol_path = "";
			AGL4.HierarchyType l_hierarchy_type = (AGL4.HierarchyType)(-1);
			var item = ParseNodeInfos(p_root_node, p_node, p_depth, p_path, ref l_symbol_path, ref l_hierarchy_type, parentItem);

			// Skips a null item (segment type unreadable), the root (no Id at depth 0), and leaves
			// whose type is not in the dictionary.
			if (!string.IsNullOrEmpty(item?.Id))
			{
				items.Add(item);
			}

			//如果HierarchyType = 1(任意分支节点),或者HierarchyType = 2(支持展开的节点)
			if ((l_hierarchy_type == AGL4.HierarchyType.Node) || (l_hierarchy_type == AGL4.HierarchyType.ExpandableNode))
			{
				//同一子树的所有子节点
				Int32 l_child_count = new Int32();
				IntPtr l_temp_node;
				l_temp_node = new IntPtr();
				//获取子节点数量
				Int32 l_status = AGL4.Symbolic_GetChildCount(p_node, ref l_child_count);
				if (l_status != 0)
				{
					ErrorHelper.ShowError(l_status, "Symbolic_GetChildCount");
					return;
				}

				//递归解析每个子节点
				for (Int32 i_child = 0; i_child < l_child_count; i_child++)
				{
					//获取子节点的句柄
					l_temp_node = default(IntPtr);
					// A child that cannot be fetched is skipped, and the remaining children are
					// still walked.
					l_status = AGL4.Symbolic_GetChild(p_node, i_child, ref l_temp_node);
					if (l_status != 0)
					{
						ErrorHelper.ShowError(l_status, "Symbolic_GetChildCount");
						continue;
					}

					ParseNode(p_root_node, l_temp_node, (p_depth + 1), l_symbol_path, item, items);
				}

				//如果之前展开了此分支,在解析所有的子节点之后,要Collapse之前展开的分支
				if (l_hierarchy_type == AGL4.HierarchyType.ExpandableNode)
				{
					// Pairs with the Symbolic_Expand call in ParseNodeInfos, after every child has
					// been parsed.
					l_status = AGL4.Symbolic_Collapse(p_node);
					if (l_status != 0)
					{
						ErrorHelper.ShowError(l_status, "Symbolic_Collapse");
					}
				}
			}
		}

		//Item 可能为空
		private SiemensSymbolItem ParseNodeInfos(IntPtr p_root_node, IntPtr p_node, Int32 p_depth, String p_base_path, ref String symbolPath, ref AGL4.HierarchyType hierarchy_type, SiemensSymbolItem parentItem)
		{

			//获取该节点的段类型:STRUCTURE_TAG,INDEX,PATH,NONE
			AGL4.SegmentType l_segment_type = (AGL4.SegmentType)(-1);
			Int32 l_status = AGL4.Symbolic_GetSegmentType(p_node, ref l_segment_type);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetSegmentType");
				// Returning null here makes ParseNode skip this node, and its children are not
				// walked.
				return null;
			}

			string l_node_name = "";
			SiemensSymbolItem item = new SiemensSymbolItem();

			bool isMultiDimArray = false;

			if (l_segment_type == AGL4.SegmentType.StructureTag)
			{
				// Depth-1 names start the path without a separator. Deeper names get a dot, as in
				// "Group01" + ".SampleCount".
				if (p_depth > 1)
				{
					l_node_name += ".";
				}
				string name = ParseNameInfo(p_node).Trim('"');
				// Existing quotes are stripped first, then names containing parentheses are
				// wrapped in quotes again.
				if (name.Contains("(") || name.Contains(")"))
				{
					name = $"\"{name}\"";
				}

				item.Name = name;
				l_node_name += name;
			}
			else if (l_segment_type == AGL4.SegmentType.Index)
			{
				uint l_index_value = 0;
				l_status = AGL4.Symbolic_GetLinearIndex(p_node, ref l_index_value);
				if (l_status != 0)
				{
					ErrorHelper.ShowError(l_status, "Symbolic_GetLinearIndex");
				}
				int index = 0;
				// Supplies the display name, the element index and whether the element belongs to
				// a multi-dimensional array.
				string arrName = ArrayHelper.ParseIndex(p_node, ref index, ref isMultiDimArray);
				item.ArrIndex = index;
				item.Name = arrName;
				l_node_name += arrName;
			}

			//如果不是根节点
			if (p_depth > 0)
			{
				// Only non-root nodes get an Id and path. AddressType 3 is the value kept by
				// non-leaf items. Leaves overwrite it, and array parents take their element's
				// type.
				symbolPath = p_base_path + l_node_name;//node path
				item.Id = Guid.NewGuid().ToString();
				item.ParentId = parentItem?.Id;
				item.Level = p_depth;
				item.FullName = symbolPath;
				item.AddressType = 3;
			}

			//变量系统类型范围(TAG,UDT,DATABLOCK)
			AGL4.SystemType l_system_scope_type = ((AGL4.SystemType)(-1));
			//变量系统类型状态(INPUT,OUTPUT,INOUT,OTHER_UDT_TAG)
			AGL4.SystemTypeState l_system_type_state = (AGL4.SystemTypeState)(-1);
			//变量的类型状态(TEMP,CONSTANT)
			AGL4.TypeState l_type_state = (AGL4.TypeState)(-1);
			// hierarchy_type is also returned to ParseNode, where it decides whether to recurse
			// and collapse.
			ParseNodeSchemaInfos(p_node, out l_system_scope_type, out l_system_type_state, out l_type_state, out hierarchy_type);
			if (hierarchy_type == AGL4.HierarchyType.ExpandableNode)
			{
				// Expansion must happen here, before array information is read and before
				// ParseNode counts the children.
				l_status = AGL4.Symbolic_Expand(p_node, 0);
				if (l_status != 0)
				{
					ErrorHelper.ShowError(l_status, "Symbolic_Expand");
				}

				ParseArrayInformations(p_node, item);
			}

			AGL4.SystemType systemType = (AGL4.SystemType)(-1);
			l_status = AGL4.Symbolic_GetSystemType(p_node, ref systemType);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetSystemType");
			}
			else
			{
				// For tag-scope nodes, ParseTagInfos then replaces this with the system type of
				// the node's type node.
				item.SiemensDataType = systemType.ToString();
				if (systemType == AGL4.SystemType.PROGRAM)
				{
					item.IsPLCRoot = true;
				}
			}


			//DataTag
			if (l_system_scope_type == AGL4.SystemType.TAGS)
			{
				ParseTagInfos(p_node, item);
			}

			//由DataTag产生的S7String和S7WString类型需要特殊处理
			if (systemType == AGL4.SystemType.S7STRING || systemType == AGL4.SystemType.S7WSTRING)
			{
				ParseStringInfos(p_node, item);
			}

			//DataBlock
			if (systemType == AGL4.SystemType.DB)
			{
				ParseDataBlockNumber(p_node, item);
			}

			ParseComments(p_node, item);

			if (hierarchy_type == AGL4.HierarchyType.Item)
			{
				// Normalizes the name used as the dictionary key. For example, "s7_int" becomes
				// "S7_INT" and then "INT".
				item.SiemensDataType = item.SiemensDataType.ToUpper().Replace("S7_", "");
				item.DataType = item.SiemensDataType;
				if (addrTypeNameIdDic.ContainsKey(item.DataType))
				{
					// An array element takes its parent's path and bounds, and the parent takes
					// the element's address type, so the array node carries the element type.
					if (parentItem?.IsArray == true)
					{
						item.FullName = parentItem.FullName;
						item.IsArray = true;
						item.ArrStart = parentItem.ArrStart;
						item.ArrEnd = parentItem.ArrEnd;
						parentItem.AddressType = addrTypeNameIdDic[item.DataType];
						if (isMultiDimArray)
						{
							item.IsMultiDimArrayLeafNode = true;
							parentItem.IsMultiDimArrayLeafNode = true;
						}
					}
					item.AddressType = addrTypeNameIdDic[item.DataType];
					item.IsLeafNode = true;
				}
				else
				{
					//不在字段库中的则跳过
					item.Id = null;
				}
			}

			return item;
		}

		private void ParseDataBlockNumber(IntPtr p_node, SiemensSymbolItem item)
		{
			Int32 dataBlockNumber = 0;
			// On failure DataBlockNumber keeps its previous value.
			Int32 l_status = AGL4.Symbolic_DatablockGetNumber(p_node, out dataBlockNumber);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetLocalOffset");
				return;
			}
			item.DataBlockNumber = dataBlockNumber;
		}

		//解析注释信息
		private void ParseComments(IntPtr p_node, SiemensSymbolItem item)
		{
			// Requests the comment in the language of the current culture.
			int lcid = CultureInfo.CurrentCulture.LCID;
			String tmpComment = "";
			Int32 l_status = AGL4.Symbolic_GetComment(p_node, lcid, ref tmpComment);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetComment");
				return;
			}
			item.Comments = tmpComment;
		}

		//解析字符串类型信息
		private void ParseStringInfos(IntPtr p_node, SiemensSymbolItem item)
		{
			Int32 maxStrSize = 0;
			Int32 l_status = AGL4.Symbolic_GetMaxStringSize(p_node, ref maxStrSize);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetMaxStringSize");
				return;
			}
			item.StringLength = maxStrSize;
		}

		//解析tag类型的附加值
		private void ParseTagInfos(IntPtr p_node, SiemensSymbolItem item)
		{
			//Get the pointer to the Type node of the node.
			IntPtr temp_node = new IntPtr();
			// Tags are typed by their separate type node, so the system type is read from that
			// node rather than from the tag itself.
			Int32 l_status = AGL4.Symbolic_GetType(p_node, ref temp_node);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_GetType"); }

			AGL4.SystemType l_system_type = (AGL4.SystemType)(-1);
			l_status = AGL4.Symbolic_GetSystemType(temp_node, ref l_system_type);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetSystemType");
				return;
			}
			item.SiemensDataType = l_system_type.ToString();
		}

		//获取p_node的Name
		private String ParseNameInfo(IntPtr p_node)
		{
			String l_symbol_path = "";
			//获取Name
			Int32 l_status = AGL4.Symbolic_GetName(p_node, ref l_symbol_path);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_GetName"); }

			/*获取Symbol保存在内存中的 UNICODE格式的字符串并转化成 
			ISO_15434_3(Format10)(ASCII) 格式的字符串(Name or Path)*/
			string l_symbol_path_out = "";
			Int32 l_out_length = 0;
			// If escaping fails, the out string keeps whatever it holds after the call and that is
			// returned.
			l_status = AGL4.Symbolic_EscapeString(l_symbol_path, ref l_symbol_path_out, MAX_NAME_SIZE * 2 + 1, ref l_out_length);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_EscapeString"); }
			return l_symbol_path_out;
		}

		private void ParseArrayInformations(IntPtr p_node, SiemensSymbolItem item)
		{
			IntPtr temp_node = new IntPtr();
			Int32 l_status = AGL4.Symbolic_GetType(p_node, ref temp_node);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_GetType"); }

			AGL4.SystemType l_system_type = ((AGL4.SystemType)(-1));
			l_status = AGL4.Symbolic_GetSystemType(temp_node, ref l_system_type);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetSystemType");
			}
			else
			{
				// IsArray is set only when the element type could be read.
				item.IsArray = true;
				item.SiemensDataType = l_system_type.ToString();
			}

			int arrDimensionCount = 0;
			l_status = AGL4.Symbolic_GetArrayDimensionCount(p_node, ref arrDimensionCount);
			if (l_status != 0)
			{
				ErrorHelper.ShowError(l_status, "Symbolic_GetArrayDimensionCount");
			}
			int l_lower_bound = 0;
			int l_upper_bound = 0;
			// Reads the bounds of the last dimension. If there are zero dimensions or the count
			// read failed, dimension 0 is used.
			int last_dim = (arrDimensionCount > 0) ? (arrDimensionCount - 1) : 0;
			l_status = AGL4.Symbolic_GetArrayDimension(p_node, last_dim, ref l_lower_bound, ref l_upper_bound);
			if (l_status != 0)
			{
				int elemCount = 0;
				l_status = AGL4.Symbolic_GetArrayElementCount(p_node, ref elemCount);
				if (l_status != 0)
				{
					ErrorHelper.ShowError(l_status, "Symbolic_GetArrayElementCount");
					return;
				}
				else
				{
					// Fallback when the bounds are unavailable: ten elements give ArrEnd 9, and
					// ArrStart is left unchanged.
					item.ArrEnd = elemCount - 1;
				}
			}
			else
			{
				item.ArrStart = l_lower_bound;
				item.ArrEnd = l_upper_bound;
			}
		}

		private void ParseNodeSchemaInfos(IntPtr p_node, out AGL4.SystemType system_scope_type, out AGL4.SystemTypeState system_type_state, out AGL4.TypeState type_state, out AGL4.HierarchyType hierarchy_type)
		{
			//获取该节点的schema_type,一共有三个:系统变量类型范围(项目级别TAGS,UDT,DATABLOCK),变量状态类型(INPUT,OUTPUT,INOUT,OTHER_UDT_TAG),变量是否为临时变量或者常量
			system_scope_type = ((AGL4.SystemType)(-1));
			// Each failed read leaves its out value at the -1 cast. ParseNodeInfos uses only the
			// scope and the hierarchy type.
			Int32 l_status = AGL4.Symbolic_GetSystemScope(p_node, ref system_scope_type);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_GetSystemScope"); }
			system_type_state = ((AGL4.SystemTypeState)(-1));
			l_status = AGL4.Symbolic_GetSystemTypeState(p_node, ref system_type_state);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_GetSystemTypeState"); }
			type_state = (AGL4.TypeState)(-1);
			l_status = AGL4.Symbolic_GetTypeState(p_node, ref type_state);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_GetTypeState"); }

			//判断该节点的类型(Item节点,每个Item由InstancePath创建而来,Node节点那么,子节点可能是item或者Node,依次递归)
			hierarchy_type = (AGL4.HierarchyType)(-1);
			l_status = AGL4.Symbolic_GetHierarchyType(p_node, ref hierarchy_type);
			if (l_status != 0) { ErrorHelper.ShowError(l_status, "Symbolic_GetHierarchyType"); }
		}

		private bool IsStringDataType(string dataType)
		{
			bool ret = false;
			if (!string.IsNullOrEmpty(dataType))
			{
				// Case-insensitive, so the upper-cased "STRING" and "WSTRING" set in
				// ParseNodeInfos match. Null or empty input gives false.
				ret = dataType.Equals("string", StringComparison.OrdinalIgnoreCase) ||
					  dataType.Equals("wstring", StringComparison.OrdinalIgnoreCase);
			}
			return ret;
		}
	}
}
