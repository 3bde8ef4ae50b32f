/*
 * Turns a deserialized PLC tag export into structure type definitions and into data variables
 * grouped under header nodes. ConvertToCustomTypesAndDataVariables sorts the exported data types
 * into three dictionaries: structures (types with sub-items), arrays, and simple types (aliases
 * and enums). It also gives each structure a unique generated name. ConvertToCustomTypes then
 * builds structure DTOs, and ConvertToDataVariables turns each symbol into variables under a
 * header taken from the first segment of its dotted name. Both lean on GetRealTypeAndArrProperty,
 * which resolves a type name through the dictionaries to a basic type or structure plus its array,
 * string and limit details.
 */
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.PrivalixTagImport.PrivalixHelp
{
    /// <summary>
    /// Keeps no state between calls apart from the two Guid fields, which are copied onto every
    /// data variable it creates.
    /// </summary>
    public class BeckoffTagConer
    {
        /// <summary>
        /// Prefix removed from a pointer's target type to get the name of the pointed-to type.
        /// </summary>
        private const string KeywordPointTo = "POINTER TO";
        private const string KeywordDot = ".";
        /// <summary>
        /// Range separator inside array bounds, as in "0..9". It is used both to parse those bounds
        /// and to format header array sizes.
        /// </summary>
        private const string KeywordDotDot = "..";
        /// <summary>
        /// Copied into the ApplicationId of every variable built in ConvertToDataVariables.
        /// </summary>
        private Guid _applicationId;
        /// <summary>
        /// Copied into the VariableGroupId of every variable built in ConvertToDataVariables.
        /// </summary>
        private Guid _defaultGroupId;
        /// <summary>
        /// Property names looked up on a simple type to read its engineering low and high limits.
        /// </summary>
        private const string KeywordLowerBorder = "LowerBorder";
        private const string KeywordUpperBorder = "UpperBorder";
        /// <summary>
        /// All four of these tokens must appear in a simple type's name before TryGetDataLimitValue
        /// parses array bounds from it.
        /// </summary>
        private const string KeywordArray = "ARRAY";
        private const string KeywordOf = "OF";
        private const string KeywordLeftBracket = "[";
        private const string KeywordRightBracket = "]";

        /// <summary>
        /// Reads the file with an XmlSerializer for T. Any exception, such as a missing file or
        /// malformed XML, is swallowed, and default(T) is returned instead, which is null for a
        /// class. Callers must check the result.
        /// </summary>
        public T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                using (var sr = new StreamReader(filePath))
                {
                    XmlSerializer xs = new XmlSerializer(typeof(T));
                    return (T)xs.Deserialize(sr);
                }
            }
            catch
            {
                return default(T);
            }
        }


        /// <summary>
        /// 根据Privalix xml文件解析生成自定义类型列表和变量列表
        /// </summary>
        /// <param name="privalixTagModel"></param>
        /// <returns></returns>
        public (List<DataVariableHeaderTypeInfo> dataVariableHeaderNames, List<CustomTypeDTO> CustomTypeDtos, List<DataVariableDTO> DataVariableDtos)
            ConvertToCustomTypesAndDataVariables(PrivalixTagModel privalixTagModel)
        {
            // Result collections and lookup tables for one conversion run. The dictionaries are
            // filled here and then shared read-only by the later steps, except for the name map,
            // which ConvertToCustomTypes also prunes.
            List<DataVariableHeaderTypeInfo> dataVariableHeaderNames = new List<DataVariableHeaderTypeInfo>();
            List<CustomTypeDTO> userCustomTypeList = new List<CustomTypeDTO>();
            List<DataVariableDTO> dataVariableList = new List<DataVariableDTO>();
            //用于存储<DataTypes>的子元素变量类型
            Dictionary<string, BeckoffDataType> typeUserDefDictionary = new Dictionary<string, BeckoffDataType>();
            // Aliases and enums, keyed by type name. An enum is stored reduced to its name and
            // underlying type.
            Dictionary<string, BeckoffDataType> typeSimpleDictionary = new Dictionary<string, BeckoffDataType>();
            Dictionary<string, BeckoffDataType> typeArrayDictionary = new Dictionary<string, BeckoffDataType>();
            // Counts how often each generated structure name has been handed out, so duplicates
            // get a numeric suffix.
            Dictionary<string, int> repeatName = new Dictionary<string, int>();
            // Maps each original structure name to its generated name. A structure name that is
            // absent from this map is treated as unusable everywhere downstream.
            Dictionary<string, string> typeNamePinyinNameDic = new Dictionary<string, string>();

            // A null type list makes the null-conditional comparison false, so the sorting step is
            // skipped and all three dictionaries stay empty.
            if (privalixTagModel.BeckoffDataTypes?.Count() > 0)
            {
                foreach (var item in privalixTagModel.BeckoffDataTypes)
                {
                    // Types without a name cannot be keyed and are skipped.
                    if (string.IsNullOrEmpty(item.NameInfo?.Value))
                    {
                        continue;
                    }

                    var typeName = item.NameInfo.Value;
                    //用户定义的数据类型
                    if (item.EnumInfos == null)
                    {
                        // Sub-items are tested before array info, so a type carrying both is
                        // classified as a structure.
                        if (item.SubItems?.Count() > 0)
                        {
                            //结构体类型
                            if (!typeUserDefDictionary.ContainsKey(typeName))
                            {
                                typeUserDefDictionary.Add(typeName, item);
                                string pinyinName = GetVariableNameByPinyinInitials(typeName);
                                // The counter starts at 0 and is incremented before use. Three
                                // types mapping to "Axis" therefore become "Axis", "Axis_1" and
                                // "Axis_2".
                                if (repeatName.ContainsKey(pinyinName))
                                {
                                    repeatName[pinyinName] += 1;
                                    pinyinName = pinyinName + "_" + repeatName[pinyinName];
                                }
                                else
                                {
                                    repeatName.Add(pinyinName, 0);
                                }

                                typeNamePinyinNameDic.Add(typeName, pinyinName);
                            }
                        }
                        else if (item.ArrayInfos?.Count() > 0)
                        {
                            if (!typeArrayDictionary.ContainsKey(typeName))
                            {
                                typeArrayDictionary.Add(typeName, item);
                            }
                        }
                        else if (item.TypeInfo != null)
                        {
                            //别名类型
                            if (!typeSimpleDictionary.ContainsKey(typeName))
                            {
                                typeSimpleDictionary.Add(typeName, item);
                            }
                        }
                    }
                    else//枚举
                    {
                        // An enum is registered as a fresh entry holding only its name and base
                        // type. It therefore resolves like an alias of that base type, and its
                        // values are not carried over.
                        if (!typeSimpleDictionary.ContainsKey(typeName))
                        {
                            var newBeckoffDataType = new BeckoffDataType
                            {
                                NameInfo = new BeckoffItemInfo() { Value = typeName },
                                TypeInfo = new BeckoffDataTypeInfo() { Value = item.TypeInfo.Value },
                            };

                            typeSimpleDictionary.Add(typeName, newBeckoffDataType);
                        }
                    }
                }
            }

            HandlePointerTypes(typeSimpleDictionary);

            // ConvertToCustomTypes must run before ConvertToDataVariables. It removes structures
            // with no usable members from typeNamePinyinNameDic, and ConvertToDataVariables then
            // skips variables of those structures.
            userCustomTypeList= ConvertToCustomTypes(typeUserDefDictionary, typeSimpleDictionary, typeArrayDictionary, typeNamePinyinNameDic);
            dataVariableHeaderNames = ConvertToDataVariables(privalixTagModel.BeckoffSymbols, typeUserDefDictionary, typeSimpleDictionary, typeArrayDictionary, typeNamePinyinNameDic);
            return (dataVariableHeaderNames, userCustomTypeList, dataVariableList);
        }

        /// <summary>
        /// Returns its input unchanged, so generated names equal the source names. Only the
        /// duplicate counters in the callers ever alter them.
        /// </summary>
        private string GetVariableNameByPinyinInitials(string text)
        {
            return text;
        }

        /// <summary>
        /// 处理Pointer类型，记录类型字典中真正用户自定义的的类型名称
        /// </summary>
        /// <param name="typeSimpleDictionary"></param>
        private Dictionary<string, string> HandlePointerTypes(Dictionary<string, BeckoffDataType> typeSimpleDictionary)
        {
            Dictionary<string, string> typePointerDictionary = new Dictionary<string, string>();

            foreach (var beckoffDataType in typeSimpleDictionary.Values)
            {
                GeneratePointerToRealTypeDictionary(beckoffDataType.NameInfo.Value, beckoffDataType, typeSimpleDictionary, typePointerDictionary);
            }

            return typePointerDictionary;
        }

        /// <summary>
        /// Follows a pointer alias through the simple-type dictionary, always keeping the original
        /// alias name as the key. When the target is not itself a simple type, it records that
        /// target with the pointer prefix stripped. For example, P of "POINTER TO INT" records P →
        /// "INT". If the chain reaches a non-pointer alias, nothing is recorded.
        /// </summary>
        private void GeneratePointerToRealTypeDictionary(string pointerTypeName, BeckoffDataType beckoffDataType, Dictionary<string, BeckoffDataType> typeSimpleDictionary, Dictionary<string, string> typePointerDictionary)
        {
            if (beckoffDataType.TypeInfo.Pointer)
            {
                if (typeSimpleDictionary.ContainsKey(beckoffDataType.TypeInfo.Value))
                {
                    GeneratePointerToRealTypeDictionary(pointerTypeName, typeSimpleDictionary[beckoffDataType.TypeInfo.Value], typeSimpleDictionary, typePointerDictionary);
                }
                else
                {
                    // Only the first resolution per alias name is kept.
                    if (!typePointerDictionary.ContainsKey(pointerTypeName))
                    {
                        var realTypeName = beckoffDataType.TypeInfo.Value.Replace(KeywordPointTo, string.Empty).TrimStart();
                        typePointerDictionary.Add(pointerTypeName, realTypeName);
                    }
                }
            }
        }

        /// <summary>
        /// 将已解析的类型转换为自定义类型
        /// </summary>
        /// <param name="typeUserDefDictionary">用户自定义类型</param>
        /// <param name="typeSimpleDictionary">简单数据类型</param>
        /// <param name="typeArrayDictionary">数组类型</param>
        /// <param name="typeNamePinyinNameDic">类型名称与拼音名称的对应关系</param>
        /// <returns></returns>
        private List<CustomTypeDTO> ConvertToCustomTypes(Dictionary<string, BeckoffDataType> typeUserDefDictionary, Dictionary<string, BeckoffDataType> typeSimpleDictionary, Dictionary<string, BeckoffDataType> typeArrayDictionary, Dictionary<string, string> typeNamePinyinNameDic)
        {
            List<CustomTypeDTO> customTypes = new List<CustomTypeDTO>();

            // Every structure gets a name-map entry when it is sorted, so the indexer below always
            // finds its key.
            foreach (var beckoffDataType in typeUserDefDictionary.Values)
            {

                var customType = new CustomTypeDTO
                {
                    Name = typeNamePinyinNameDic[beckoffDataType.NameInfo.Value],
                    DisplayName = beckoffDataType.NameInfo.Value,
                    CustomTypeCategory = CustomTypeCategory.Structure,
                    CustomTypeItems = new List<CustomTypeItemDTO>(),
                    CreatedTime=DateTime.Now, LastUpdatedTime=DateTime.Now,
                };

                int seq = 1;//属性排序序号
                Dictionary<string, int> repeatItemName = new Dictionary<string, int>();//属性重复命名

                // Each member is resolved to a basic type or structure and kept only if the result
                // is usable.
                foreach (var item in beckoffDataType.SubItems)
                {
                    var (realType, typeName, arrayDimInfoList, stringLength, isWString, lowerBorder, upperBorder)
                        = GetRealTypeAndArrProperty(item.Type.Value, typeUserDefDictionary, typeSimpleDictionary, typeArrayDictionary);

                    // A member is kept when it resolves to a structure still present in the name
                    // map, or to a type text that parses as a PLCBasicDataType. Enum.TryParse is
                    // case-sensitive here. Anything else, including unsupported types that come
                    // back as an empty string, is silently left out.
                    if ((!string.IsNullOrEmpty(typeName) && typeNamePinyinNameDic.ContainsKey(typeName)) || (!string.IsNullOrEmpty(realType) && Enum.TryParse(realType, out PLCBasicDataType dataType)))
                    {
                        //记录重复的名称
                        string name = GetVariableNameByPinyinInitials(item.Name);
                        // The duplicate counter is per structure, so the same member name in two
                        // different structures is left untouched.
                        if (repeatItemName.ContainsKey(name))
                        {
                            repeatItemName[name] += 1;
                            name = name + "_" + repeatItemName[name];
                        }
                        else
                        {
                            repeatItemName.Add(name, 0);
                        }

                        // Only the end index of the first array dimension is used, both for the
                        // item's bounds property and for ArrayIndex.
                        int? arrEnd = null;

                        if (arrayDimInfoList?.Count > 0)
                        {
                            arrEnd = arrayDimInfoList[0].ArrEnd;
                        }

                        var subItem = CreateCustomTypeItemDTO(name, item.Name, seq, arrEnd, stringLength, isWString, lowerBorder, upperBorder);

                        // For a one-dimensional array of a non-string type, ArrayIndex holds the
                        // upper index: ARRAY[0..9] OF INT gives 9. Otherwise it holds the string
                        // length. A STRING(20) member or an array of such strings gives 20, and a
                        // multi-dimensional non-string array gives null.
                        if (stringLength == null && arrayDimInfoList?.Count == 1 && arrEnd != null)
                        {
                            subItem.ArrayIndex = arrEnd;
                        }
                        else
                        {
                            subItem.ArrayIndex = stringLength;
                        }

                        subItem.Comment = item.Comment;
                        subItem.ArrayInfo = arrayDimInfoList;
                        // A non-empty typeName passed the check above only if the name map
                        // contains it, so this indexer cannot miss. Basic members carry their
                        // resolved type text instead.
                        if (!string.IsNullOrEmpty(typeName))
                        {
                            subItem.ItemCustomType = new CustomTypeDTO() { Name = typeNamePinyinNameDic[typeName] };
                        }
                        else
                        {
                            subItem.Type = realType;
                        }

                        customType.CustomTypeItems.Add(subItem);
                        seq++;
                    }
                }

                // A structure whose members were all dropped is not emitted. Removing it from the
                // name map makes every later member or variable of that type fail the usability
                // check.
                if (customType.CustomTypeItems.Count > 0)
                {
                    customTypes.Add(customType);
                }
                else
                {
                    typeNamePinyinNameDic.Remove(beckoffDataType.NameInfo.Value);
                }
            }

            return customTypes;
        }

        /// <summary>
        /// 获取最终类型（别名类型）
        /// </summary>
        /// <param name="dataType"></param>
        /// <param name="typeUserDefDictionary"></param>
        /// <param name="typeSimpleDictionary"></param>
        /// <returns></returns>
        private (string realType, string typeName, List<ArrayDimInfo> arrayDimInfoList, int? stringLength, bool isWString, double? lowerBorder, double? upperBorder) GetRealTypeAndArrProperty(string dataType, Dictionary<string, BeckoffDataType> typeUserDefDictionary, Dictionary<string, BeckoffDataType> typeSimpleDictionary, Dictionary<string, BeckoffDataType> typeArrayDictionary)
        {
            // Resolves a type name in this order: simple types, array types, structures, and
            // otherwise the name itself taken as a basic type. Only one level of aliasing is
            // followed. For example, alias "Speed" of "REAL" yields realType "REAL", but an alias
            // of an alias yields the intermediate alias name.
            string typeName = string.Empty;
            string realType = string.Empty;
            List<ArrayDimInfo> arrayDimInfoList = null;
            int? stringLength = null;
            bool isWString = false;
            double? lowerBorder = null;
            double? upperBorder = null;

            if (typeSimpleDictionary.ContainsKey(dataType))
            {
                realType = typeSimpleDictionary[dataType].TypeInfo.Value;

                (arrayDimInfoList, lowerBorder, upperBorder) = TryGetDataLimitValue(typeSimpleDictionary[dataType]);
            }
            else if (typeArrayDictionary.ContainsKey(dataType))
            {
                var data = typeArrayDictionary[dataType];
                //数组
                if (data.ArrayInfos?.Count() > 0)
                {
                    arrayDimInfoList = new List<ArrayDimInfo>();

                    foreach (var arrayInfo in data.ArrayInfos)
                    {
                        // Each dimension spans LBound to LBound + Elements - 1. For example,
                        // LBound 1 with 10 elements gives 1..10.
                        arrayDimInfoList.Add(new ArrayDimInfo() { ArrStart = arrayInfo.LBound, ArrEnd = arrayInfo.LBound + arrayInfo.Elements - 1 });
                    }

                    // The element type is resolved one level: an alias gives its base type, a
                    // structure gives its name, and anything else is taken literally.
                    if (typeSimpleDictionary.ContainsKey(data.TypeInfo.Value))
                    {
                        realType = typeSimpleDictionary[data.TypeInfo.Value].TypeInfo.Value;
                    }
                    else if (typeUserDefDictionary.ContainsKey(data.TypeInfo.Value))
                    {
                        typeName = typeUserDefDictionary[data.TypeInfo.Value].NameInfo.Value;
                    }
                    else
                    {
                        realType = data.TypeInfo.Value;
                    }
                }
            }
            else if (typeUserDefDictionary.ContainsKey(dataType))
            {
                typeName = typeUserDefDictionary[dataType].NameInfo.Value;
            }
            else
            {
                realType = dataType;
            }

            // Blanking an unsupported type makes both callers drop the member or variable.
            if (StructVariableTagUtility.NotSupportDataType.Contains(realType))
            {
                realType = string.Empty;
            }
            else if (realType.Contains(StructVariableTagUtility.KeywordString) || realType.Contains(StructVariableTagUtility.KeywordWString))
            {
                // When a length is given in brackets, the text before the last opening bracket
                // decides whether the string is wide. The text after it, with the closing bracket
                // removed, is the length.
                if (realType.Contains(StructVariableTagUtility.KeywordLeftBracket) && realType.Contains(StructVariableTagUtility.KeywordRightBracket))
                {
                    int bracketIndex = realType.LastIndexOf(StructVariableTagUtility.KeywordLeftBracket);
                    var chuzhi = realType.Substring(0, bracketIndex);
                    var wordLength = realType.Substring(bracketIndex + 1).Replace(StructVariableTagUtility.KeywordRightBracket, string.Empty);
                    isWString = chuzhi == StructVariableTagUtility.KeywordWString;
                    realType = StructVariableTagUtility.KeywordString;

                    if (int.TryParse(wordLength, out int length))
                    {
                        // The length is capped at 1000, and an unparsable length falls back to 80.
                        stringLength = length > 1000 ? 1000 : length;
                    }
                    else
                    {
                        stringLength = 80;
                    }
                }
                else
                {
                    // Without a bracketed length, the string length is taken as 1.
                    isWString = realType == StructVariableTagUtility.KeywordWString;
                    realType = StructVariableTagUtility.KeywordString;
                    stringLength = 1;
                }

                if (isWString)
                {
                    // Wide strings double the length after the cap is applied. A wide string of
                    // length 20 becomes 40, and the largest possible value is 2000.
                    stringLength = stringLength * 2;
                }
            }
            else if (realType == StructVariableTagUtility.KeywordDateAndTime)
            {
                // The date-and-time keyword is renamed to the date-time keyword so it can match
                // the basic type enum.
                realType = StructVariableTagUtility.KeywordDateTime;
            }

            return (realType, typeName, arrayDimInfoList, stringLength, isWString, lowerBorder, upperBorder);
        }

        /// <summary>
        /// 转换为数据变量
        /// </summary>
        /// <param name="beckoffSymbolInfos">符号表</param>
        /// <param name="typeUserDefDictionary">用户自定义类型</param>
        /// <param name="typeSimpleDictionary">简单数据类型</param>
        /// <param name="typeArrayDictionary">数组类型</param>
        /// <param name="typeNamePinyinNameDic">类型名称与拼音名称的对应关系</param>
        /// <returns></returns>
        private List<DataVariableHeaderTypeInfo> ConvertToDataVariables(BeckoffSymbolInfo[] beckoffSymbolInfos, Dictionary<string, BeckoffDataType> typeUserDefDictionary, Dictionary<string, BeckoffDataType> typeSimpleDictionary, Dictionary<string, BeckoffDataType> typeArrayDictionary, Dictionary<string, string> typeNamePinyinNameDic)
        {
            List<DataVariableHeaderTypeInfo> dataVariableHeaderNames = new List<DataVariableHeaderTypeInfo>();
            Dictionary<string, int> repeatName = new Dictionary<string, int>();

            // Symbols whose names contain no dot leave deviceTage empty and are skipped entirely.
            foreach (var item in beckoffSymbolInfos)
            {
                var dataVariableHeaderName = new DataVariableHeaderTypeInfo();

                string deviceTage = string.Empty;
                string key = string.Empty;

                if (item.Name.Contains(KeywordDot))
                {
                    string[] suffix = item.Name.Split(KeywordDot.ToCharArray());

                    // A leading dot makes the first split element empty. ".Motor.Speed" therefore
                    // gives header "Motor" shown with the symbol's type, while "MAIN.Speed" gives
                    // header "MAIN" shown as "MAIN".
                    if (item.Name.StartsWith(KeywordDot))
                    {
                        deviceTage = suffix[1];
                        key = item.Type.Value;
                    }
                    else
                    {
                        deviceTage =suffix[0];
                        key = deviceTage;
                    }
                }

                if (!string.IsNullOrWhiteSpace(deviceTage))
                {
                    // Headers are matched by name. The first symbol that creates a header alone
                    // decides its ShowType, ArraySize and Type.
                    var dataVariableHeaderTypeInfo = dataVariableHeaderNames?.FirstOrDefault(x => x.Name == deviceTage);

                    if (dataVariableHeaderTypeInfo == null)
                    {
                        dataVariableHeaderTypeInfo = new DataVariableHeaderTypeInfo();
                        dataVariableHeaderTypeInfo.Name = deviceTage;
                        dataVariableHeaderTypeInfo.ShowType = key;

                        if (typeArrayDictionary.ContainsKey(item.Type.Value))
                        {
                            var data = typeArrayDictionary[item.Type.Value];
                            //数组
                            if (data.ArrayInfos?.Count() > 0)
                            {
                                // Formats every dimension as start..end, giving text such as
                                // "[0..9,1..3]" for LBound 0 with 10 elements and LBound 1 with 3
                                // elements. The header then shows the element type instead of the
                                // symbol type.
                                var resultSb = "[";

                                foreach (var arrayInfo in data.ArrayInfos)
                                {
                                    resultSb += $"{arrayInfo.LBound}{KeywordDotDot}{arrayInfo.LBound + arrayInfo.Elements - 1},";
                                }

                                resultSb = resultSb.TrimEnd(',') + "]";

                                dataVariableHeaderTypeInfo.ArraySize = resultSb;
                                dataVariableHeaderTypeInfo.ShowType = data.TypeInfo.Value;
                            }
                        }

                        dataVariableHeaderTypeInfo.Type = item.Type;
                        dataVariableHeaderTypeInfo.DataVariables = new List<DataVariableDTO>();
                        dataVariableHeaderNames.Add(dataVariableHeaderTypeInfo);
                    }

                    // The header was either found or just added above, so the index is always
                    // found at this point.
                    var index = dataVariableHeaderNames.FindIndex(x => x.Name == deviceTage);

                    if (index != -1)
                    {
                        var currentNode = dataVariableHeaderNames[index];

                        var (realType, typeName, arrayDimInfoList, stringLength, isWString, lowerBorder, upperBorder)
                            = GetRealTypeAndArrProperty(item.Type.Value, typeUserDefDictionary, typeSimpleDictionary, typeArrayDictionary);

                        // When the structure test below succeeds, the parse is short-circuited and
                        // dataType stays customType.
                        PLCBasicDataType dataType = PLCBasicDataType.customType;

                        if ((!string.IsNullOrEmpty(typeName) && typeNamePinyinNameDic.ContainsKey(typeName)) || (!string.IsNullOrEmpty(realType) && Enum.TryParse(realType, out dataType)))
                        {
                            // The variable name is the last dot segment, so "MAIN.fb.Speed" gives
                            // "Speed". The duplicate counter is shared across all headers, so
                            // "Speed" under two headers becomes "Speed" and "Speed_1".
                            string suffixName = item.Name.Contains(KeywordDot) ? item.Name.Substring(item.Name.LastIndexOf(KeywordDot) + 1) : item.Name;

                            //记录重复的名称
                            string name = GetVariableNameByPinyinInitials(suffixName);
                            if (repeatName.ContainsKey(name))
                            {
                                repeatName[name] += 1;
                                name = name + "_" + repeatName[name];
                            }
                            else
                            {
                                repeatName.Add(name, 0);
                            }

                            int? arrEnd = null;

                            if (arrayDimInfoList?.Count > 0)
                            {
                                arrEnd = arrayDimInfoList[0].ArrEnd;
                            }

                            //当有拆分时，添加新的变量
                            if (arrEnd > 0 && stringLength > 0)
                            {
                                for (var i = arrayDimInfoList[0].ArrStart; i <= arrEnd; i++)
                                {
                                    var elementVariable = new DataVariableDTO()
                                    {
                                        Name = $"{name}[{i}]",
                                        DisplayName = $"{item.Name}[{i}]",
                                        DataType = dataType,
                                        Category = DataVariableCategory.BasicType,
                                        ApplicationId = this._applicationId,
                                        VariableGroupId = this._defaultGroupId,
                                    };

                                    elementVariable.ArrayLength = null;
                                    elementVariable.StringLength = stringLength;
                                    elementVariable.CreatedTime = DateTime.Now;
                                    elementVariable.LastUpdatedTime = DateTime.Now;

                                    if (isWString)
                                    {
                                        elementVariable.PLCDataType = StructVariableTagUtility.KeywordWString;
                                    }

                                    dataVariableHeaderNames[index].DataVariables.Add(elementVariable);
                                }

                                continue;
                            }

                            //创建数据变量
                            var dataVariable = new DataVariableDTO()
                            {
                                Name = name,
                                DisplayName = item.Name,
                                ApplicationId = this._applicationId,
                                VariableGroupId = this._defaultGroupId,
                                
                            };

                            // The length is derived from the first dimension's end index alone, so
                            // bounds 0..9 give 10. It is null when there is no array.
                            dataVariable.ArrayLength = arrEnd + 1;
                            dataVariable.StringLength = stringLength;

                            dataVariable.CreatedTime =DateTime.Now;
                            dataVariable.LastUpdatedTime = DateTime.Now;
                            dataVariable.Description = item.Comment;

                            // arrEnd, taken above from the first dimension, decides the array
                            // category below.
                            if (arrayDimInfoList != null)
                            {
                                dataVariable.ArrayInfo = arrayDimInfoList;
                            }

                            // Structure variables reference the generated structure name. Only
                            // basic-type variables receive the wide-string flag and the
                            // engineering limits.
                            if (!string.IsNullOrEmpty(typeName))
                            {
                                dataVariable.CustomTypeName = typeNamePinyinNameDic[typeName];
                                dataVariable.DataType = PLCBasicDataType.customType;
                                dataVariable.Category = arrEnd > 0 ? DataVariableCategory.CustomtypeArray : DataVariableCategory.Customtype;
                            }
                            else
                            {
                                dataVariable.DataType = dataType;
                                dataVariable.Category = arrEnd > 0 ? DataVariableCategory.BasicTypeArray : DataVariableCategory.BasicType;

                                if (isWString)
                                {
                                    dataVariable.PLCDataType = StructVariableTagUtility.KeywordWString;
                                }

                                dataVariable.EngineeringLowLimit = lowerBorder;
                                dataVariable.EngineeringHighLimit = upperBorder;
                            }

                            dataVariableHeaderNames[index].DataVariables.Add(dataVariable);
                        }
                    }
                }
            }

            return dataVariableHeaderNames;
        }

        /// <summary>
        /// Builds a structure member and its Properties list. An optional first dictionary holds
        /// bounds, with lower always "0" and upper set to arrEnd, and is added only when arrEnd is
        /// above 0. A second dictionary is always appended, even when it is empty.
        /// </summary>
        private CustomTypeItemDTO CreateCustomTypeItemDTO(string pinyinName, string displayName, int sequence, int? arrEnd, int? stringLength, bool isWString, double? lowerBorder, double? upperBorder)
        {
            var subItem = new CustomTypeItemDTO
            {
                Id = Guid.NewGuid(),
                Name = pinyinName,
                DisplayName = displayName,
                Sequence = sequence,
                CreatedTime = DateTime.Now,
                LastUpdatedTime = DateTime.Now
            };

            subItem.Properties = new List<SerializableDictionary<string, string>>();

            if (arrEnd>0)
            {
                var dic = new SerializableDictionary<string, string>() { { "lower", "0" }, { "upper", $"{arrEnd}" } };
                subItem.Properties.Add(dic);
            }

            var otherDic = new SerializableDictionary<string, string>();

            // A STRING(20) member yields {stringLength: 20, isStructField: true, displayName: ...}
            // in the second dictionary. A wide string additionally records plcDataType.
            if (stringLength>0)
            {
                otherDic.Add("stringLength", $"{stringLength}");

                if (isWString)
                {
                    otherDic.Add("plcDataType", StructVariableTagUtility.KeywordWString);
                }
            }

            // Limits are written only when both bounds are known.
            if (lowerBorder.HasValue && upperBorder.HasValue)
            {
                otherDic.Add("engineeringHighLimit", $"{upperBorder.Value}");
                otherDic.Add("engineeringLowLimit", $"{lowerBorder.Value}");
            }

            // The marker entries are added only when the dictionary already holds string or limit
            // data.
            if (otherDic.Count > 0)
            {
                otherDic.Add("isStructField", $"true");
                otherDic.Add("displayName", $"{subItem.DisplayName}");
            }

            subItem.Properties.Add(otherDic);

            return subItem;
        }

        /// <summary>
        /// 尝试获取声明了最大最小值和数组个数的数据
        /// </summary>
        /// <param name="beckoffDataType"></param>
        /// <returns></returns>
        private (List<ArrayDimInfo>, double? lowerBorder, double? upperBorder) TryGetDataLimitValue(BeckoffDataType beckoffDataType)
        {
            List<ArrayDimInfo> arrayDimInfoList = null;
            double? lowerBorder = null, upperBorder = null;

            if (beckoffDataType.Properties?.Count() > 0)
            {
                var lowerBorderProperty = beckoffDataType.Properties.FirstOrDefault(x => x.Name == KeywordLowerBorder);
                var upperBorderProperty = beckoffDataType.Properties.FirstOrDefault(x => x.Name == KeywordUpperBorder);

                // Both properties must exist. Each value is parsed on its own with the current
                // culture, so one bound can still stay null.
                if (lowerBorderProperty != null && upperBorderProperty != null)
                {
                    if (double.TryParse(lowerBorderProperty.Value, out double lowerValue))
                    {
                        lowerBorder = lowerValue;
                    }

                    if (double.TryParse(upperBorderProperty.Value, out double upperValue))
                    {
                        upperBorder = upperValue;
                    }
                }

                var show = beckoffDataType.NameInfo?.Value;

                //数组类型
                if (show.Contains(KeywordArray) && show.Contains(KeywordOf) && show.Contains(KeywordLeftBracket) && show.Contains(KeywordRightBracket))
                {
                    show = show.Substring(show.IndexOf(KeywordLeftBracket) + 1);
                    show = show.Substring(0, show.IndexOf(KeywordRightBracket));
                    string[] ss = show.Split(',');

                    if (ss.Length > 0)
                    {
                        arrayDimInfoList = new List<ArrayDimInfo>();

                        foreach (var s in ss)
                        {
                            // ".." becomes "." before splitting, so "-5..5" gives the parts "-5"
                            // and "5", and int.TryParse accepts the sign. Parts that do not parse
                            // as two integers are skipped, which can leave the list empty but not
                            // null.
                            string[] rangeParts = s.Trim().Replace(KeywordDotDot, KeywordDot).Split(KeywordDot.ToCharArray());

                            if (rangeParts.Length == 2
                                && int.TryParse(rangeParts[0], out int start)
                                && int.TryParse(rangeParts[1], out int end))
                            {
                                arrayDimInfoList.Add(new ArrayDimInfo() { ArrStart = start, ArrEnd = end });
                            }
                        }
                    }
                }
            }

            return (arrayDimInfoList, lowerBorder, upperBorder);
        }
    }
}
