/*
 * Turns an RSLogix controller export into Privalix custom types and data variables. The controller
 * is read first. A virtual STRING type and the controller's StringFamily types are registered,
 * then module I/O, controller tags and program tags become tag models. Every structured type met
 * inside tag data is added to one shared name-keyed type dictionary, and alias tags are collected
 * aside and resolved last, once every real tag exists. Types with members are then turned into
 * custom types, and a name map of the kept custom types lets variable conversion tell custom type
 * names apart from basic PLC type names.
 */
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel;
using FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport.PrivalixHelp;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Foundation.Service.Solution.Utilities.StructVariableTag
{
    /// <summary> RSLogicController解析器 </summary>
    public class RockwellABTagParser
    {
        /// <summary>
        /// Family value that marks a controller data type as a string type; only types with this
        /// family are read from the controller's own data type list.
        /// </summary>
        private const string KeywordStringFamily = "StringFamily";
        /// <summary>
        /// Decorated data carries a DataValue, Array or Structure node from which the tag's type is
        /// read.
        /// </summary>
        private const string KeywordFormatDecorated = "Decorated";
        /// <summary>
        /// String-formatted data maps to the shared string keyword and never yields dimensions.
        /// </summary>
        private const string KeywordFormatString = "String";
        /// <summary>
        /// Entries in this format are never chosen as the source of a tag's type.
        /// </summary>
        private const string KeywordFormatL5K = "L5K";
        /// <summary>
        /// TagType value that sends a tag to the alias list instead of the tag list, but only when
        /// the tag also names an AliasFor target.
        /// </summary>
        private const string TagTypeAlias = "Alias";
        /// <summary>
        /// Member names of string family types; DATA is the one whose dimension is read as the
        /// character length, while LEN keeps its declared type.
        /// </summary>
        private const string StringFamilyMemberLEN = "LEN";
        private const string StringFamilyMemberDATA = "DATA";
        /// <summary> STRING systemType类型，虚拟类型 </summary>
        private const string TypeUDTString = "udt_STRING";

        /// <summary>
        /// Atomic types for which no structure model is built; a tag whose DataType is in this list
        /// never triggers parsing of its data values.
        /// </summary>
        private readonly List<string> simpleDataTypes = new List<string> { "BOOL", "DINT", "INT", "LINT", "LREAL", "REAL", "SINT", "STRING", "UDINT", "UINT", "ULINT", "SINT" };

        /// <summary> 转化为CustomTypes，用于Privalix导入 </summary>
        private (List<CustomTypeDTO> customtypes, List<DataVariableDTO> dataVariables) ConvertToCustomTypesAndDataVariables(RSLogixTagModel rSLogixTagModel)
        {
            List<CustomTypeDTO> customTypes = new();
            List<DataVariableDTO> dataVariables = new();

            // Both lists come from one pass over the controller; the data types include the mocked
            // udt_STRING, which has members and so survives the filter below.
            var (rockwellABDataTypes, rockwellTags) = GetRockwellABDataTypesAndTagsFromController(rSLogixTagModel.Controller);

            // 名称与拼音名称对应字典
            var typeNamePinyinNameDic = new Dictionary<string, string>();
            var datatypes = new List<RockwellABDataTypeModel>();
            if (rockwellABDataTypes != null && rockwellABDataTypes.Count() > 0)
            {
                var excludeDatatypes = new Dictionary<string, int>();
                var hasDataTypeNames = new List<string>();
                foreach (var datatype in rockwellABDataTypes)
                {
                    // Types without a name or without members are dropped, since no custom type
                    // items could be built from them.
                    if (string.IsNullOrWhiteSpace(datatype.Name))
                    {
                        continue;
                    }
                    if (!(datatype.Members?.Count() > 0))
                    {
                        continue;
                    }
                    var name = datatype.Name;
                    if (hasDataTypeNames.Contains(name))
                    {
                        continue;
                    }
                    // Each kept type maps to itself at first; ConvertToCustomTypes reads this map
                    // for the custom type Name and removes the entries of types that end up with
                    // no items.
                    typeNamePinyinNameDic[name] = name;
                    datatypes.Add(datatype);
                }
            }
            // 转化为CustomTypes
            customTypes = ConvertToCustomTypes(datatypes, typeNamePinyinNameDic);
            // 构造typenamepinyinDic,由最后导出导出customType反查
            typeNamePinyinNameDic = customTypes.ToDictionary(x => x.DisplayName, x => x.Name);

            // Variables are checked against this rebuilt map, so a tag whose type is a kept custom
            // type is not parsed as a basic PLC type.
            dataVariables = ConvertToDataVariables(rockwellTags, typeNamePinyinNameDic);

            return (customTypes, dataVariables);

        }

        /// <summary> 产生STRING模拟Type </summary>
        private RockwellABDataTypeModel MockTypeUDTString()
        {
            // Virtual type that string tags point to once GetRealTypeAndArrProperty maps the
            // string keyword to udt_STRING; the string family flag makes ConvertToCustomTypes read
            // its DATA member through GetStringFamilyMemberRealType.
            var udtStringModel = new RockwellABDataTypeModel(TypeUDTString)
            {
                IsStringFamily = true
            };

            var len = new RockwellABDataTypeMemberModel(StringFamilyMemberLEN, PLCBasicDataType.DINT.ToString());
            udtStringModel.Members.Add(len);

            // The dimension "82" matches the length GetStringFamilyMemberRealType falls back to
            // when a DATA dimension is not an integer.
            var data = new RockwellABDataTypeMemberModel(StringFamilyMemberDATA, PLCBasicDataType.SINT.ToString(), "82");

            udtStringModel.Members.Add(data);

            return udtStringModel;
        }

        /// <summary> 从RSLogixController中解析处RockwellABDataTypeModel和RockwellABTagModel对象 </summary>
        private (List<RockwellABDataTypeModel> rockwellABDataTypeModels, List<RockwellABTagModel> rockwellABTagModels) GetRockwellABDataTypesAndTagsFromController(RSLogixController controller)
        {
            // 数据类型数组
            var rockwellABDataTypeDic = new Dictionary<string, RockwellABDataTypeModel>();
            // 标签数组
            var rockwellABTagModels = new List<RockwellABTagModel>();

            #region 获取模拟STRING类型
            // Registered before any other type, so a controller type with the same name cannot
            // replace it: the later additions all check ContainsKey first.
            var udtString = this.MockTypeUDTString();
            rockwellABDataTypeDic.Add(udtString.Name, udtString);
            #endregion

            #region 获取StringFamily类型
            // Only StringFamily types are taken from the controller's type list; other structured
            // types are rebuilt from the values inside tag data by
            // GenerateDataTypeModelsFromStructure.
            if (controller.RSLogixDataTypes?.Count() > 0)
            {
                // 自定义数据类型
                var stringDataTypes = controller.RSLogixDataTypes.Where(x => x.Family == KeywordStringFamily);
                if (stringDataTypes.Any())
                {
                    foreach (var stringDataType in stringDataTypes)
                    {
                        if (string.IsNullOrWhiteSpace(stringDataType.Name))
                        {
                            continue;
                        }
                        if (!(stringDataType.Members?.Count() > 0))
                        {
                            continue;
                        }
                        var udtModel = new RockwellABDataTypeModel(stringDataType.Name);
                        udtModel.IsStringFamily = true;
                        foreach (var stringDataTypeMember in stringDataType.Members)
                        {
                            // A member missing its name or type is skipped, but the type is still
                            // registered with the members that remain, even if none do.
                            if (string.IsNullOrWhiteSpace(stringDataTypeMember.Name) || string.IsNullOrWhiteSpace(stringDataTypeMember.DataType))
                            {
                                continue;
                            }
                            var udtModelmember = new RockwellABDataTypeMemberModel(stringDataTypeMember.Name, stringDataTypeMember.DataType, stringDataTypeMember.Dimension);
                            udtModel.Members.Add(udtModelmember);
                        }
                        // The first type with a given name wins, including the mocked udt_STRING;
                        // a later one with the same name is ignored.
                        if (!rockwellABDataTypeDic.ContainsKey(udtModel.Name))
                        {
                            rockwellABDataTypeDic.Add(udtModel.Name, udtModel);
                        }
                    }
                }
            }
            #endregion

            // 别名集合
            var rockwellABTagAlias = new List<RockwellABTagAlias>();

            // 解析通道IO
            ParseRSLogixModules(controller.RSLogixModules, rockwellABDataTypeDic, rockwellABTagModels);

            // 解析全局变量，并提取出类型DataType，数据DataValueMembers,StructureMembers,Dimensions作为数组
            ParseRSLogixTags(controller.RSLogixTags, rockwellABDataTypeDic, rockwellABTagModels, rockwellABTagAlias);

            // 解析RSLogixProgram局部变量集合
            ParseRSLogixProgramTags(controller.RSLogixPrograms, rockwellABDataTypeDic, rockwellABTagModels, rockwellABTagAlias);

            // Runs after both tag passes so that alias targets from modules, controller tags and
            // program tags are all present in the list.
            HandleRockwellABTagAlias(rockwellABTagModels, rockwellABTagAlias);

            // The type list holds every registered type, including those without members, which
            // the caller filters out.
            return (rockwellABDataTypeDic.Values.ToList(), rockwellABTagModels);
        }

        #region 从RSLogicController中读取标签和数据类型相关操作
        /// <summary> 解析RSLogixModule </summary>
        private void ParseRSLogixModules(RSLogixModule[] rSLogixModules, Dictionary<string, RockwellABDataTypeModel> rockwellABDataTypeDic, List<RockwellABTagModel> rockwellABTagModels)
        {
            // Requires at least two modules; a lone module produces no I/O tags.
            if (rSLogixModules?.Count() > 1)
            {
                for (int i = 0; i < rSLogixModules.Length; i++)
                {
                    var rSLogixModule = rSLogixModules[i];
                    // 只有包含Port的才是PLC通道
                    if (rSLogixModule.Ports?.Count() > 0 && rSLogixModule.Communication != null)
                    {
                        // Each module tag is named prefix plus ":C", ":I" or ":O", for
                        // configuration, input and output data.
                        var moduleTagPrefix = GetModuleTagPrefix(rSLogixModule);
                        var communication = rSLogixModule.Communication;
                        // The second returned value is the array dimensions string, passed to the
                        // tag model in the position where other callers pass Dimensions.
                        var (configTagType, configDataType) = GetTagTypeAndDataTypesFromData(communication.ConfigTagDatas, rockwellABDataTypeDic);
                        // A tag is added only when its data yields a type; null data, data with
                        // only L5K entries, or Decorated data without a usable node gives an empty
                        // type and is skipped.
                        if (!string.IsNullOrWhiteSpace(configTagType))
                        {
                            var configTagModel = new RockwellABTagModel($"{moduleTagPrefix}:C", configTagType, configDataType);
                            rockwellABTagModels.Add(configTagModel);
                        }
                        if (communication.Connections?.Count() > 0)
                        {
                            // Only the first connection is read, so further connections produce no
                            // input or output tags.
                            var communicationInfo = communication.Connections[0];
                            var (inputTagType, inputDataType) = GetTagTypeAndDataTypesFromData(communicationInfo.InputTagDatas, rockwellABDataTypeDic);
                            if (!string.IsNullOrWhiteSpace(inputTagType))
                            {
                                var inputTagModel = new RockwellABTagModel($"{moduleTagPrefix}:I", inputTagType, inputDataType);
                                rockwellABTagModels.Add(inputTagModel);
                            }
                            var (outputTagType, outputDataType) = GetTagTypeAndDataTypesFromData(communicationInfo.OutputTagDatas, rockwellABDataTypeDic);
                            if (!string.IsNullOrWhiteSpace(outputTagType))
                            {
                                var outputTagModel = new RockwellABTagModel($"{moduleTagPrefix}:O", outputTagType, outputDataType);
                                rockwellABTagModels.Add(outputTagModel);
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 获取RSLogixModule当前Module下的Tag前缀，在Rockwell中为导出的Tag名称 </summary>
        private string GetModuleTagPrefix(RSLogixModule rSLogixModule)
        {
            // If any port address contains a dot, the prefix is the module's own name, or an empty
            // string when the name is null.
            if (rSLogixModule.Ports.FirstOrDefault(x => !string.IsNullOrEmpty(x.Address) && x.Address.Contains(".")) != null)
            {
                return rSLogixModule.Name ?? "";
            }
            else
            {
                // Otherwise the prefix is the parent module plus the last port's address, e.g.
                // parent "Local" and last address "3" give "Local:3", so the input tag becomes
                // "Local:3:I". The caller has already checked that Ports is non-empty.
                var lastPortId = rSLogixModule.Ports.Last().Address;
                return rSLogixModule.ParentModule + ":" + lastPortId;
            }
        }

        /// <summary> 解析RSLogixTag </summary>
        private void ParseRSLogixTags(RSLogixTagInfo[] rSLogixTags, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic, List<RockwellABTagModel> rockwellABTagModels, List<RockwellABTagAlias> rockwellABTagAlias)
        {
            if (rSLogixTags != null && rSLogixTags.Count() > 0)
            {
                // 全局变量
                foreach (var rSLogixTag in rSLogixTags)
                {
                    // 非法数据，没有名称的普通变量
                    if (string.IsNullOrWhiteSpace(rSLogixTag.Name))
                    {
                        continue;
                    }

                    // Alias tags are only recorded here; their type is copied from the target
                    // later, in HandleRockwellABTagAlias. An Alias tag with an empty AliasFor
                    // falls through to the next branch and is kept as an ordinary tag if it has a
                    // DataType.
                    if (rSLogixTag.TagType == TagTypeAlias && !string.IsNullOrWhiteSpace(rSLogixTag.AliasFor))
                    {
                        var aliasItem = new RockwellABTagAlias(rSLogixTag.Name, rSLogixTag.AliasFor);
                        rockwellABTagAlias.Add(aliasItem);
                    }
                    else if (!string.IsNullOrWhiteSpace(rSLogixTag.DataType))
                    {
                        // 使用核心成员组成Model
                        var rockwellModel = new RockwellABTagModel(rSLogixTag.Name, rSLogixTag.DataType, rSLogixTag.Dimensions);

                        // The model keeps the declared DataType and Dimensions; the data parsing
                        // below only adds type definitions.
                        rockwellABTagModels.Add(rockwellModel);

                        // 若系统类型，不再解析store如/CommunicationLedInterface，其类型为复杂类型，但其DataValueMember为空
                        if (!this.simpleDataTypes.Contains(rSLogixTag.DataType) && !rockwellDataTypeDic.ContainsKey(rSLogixTag.DataType))
                        {
                            // The returned type and dimensions are discarded; the call is made
                            // only for its side effect of registering the structure types found in
                            // the tag's data.
                            GetTagTypeAndDataTypesFromData(rSLogixTag.Datas, rockwellDataTypeDic);
                        }
                    }
                }
            }
        }

        /// <summary> 解析RSLogixProgramTag </summary>
        private void ParseRSLogixProgramTags(RSLogixProgram[] rSLogixPrograms, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic, List<RockwellABTagModel> rockwellABTagModels, List<RockwellABTagAlias> rockwellABTagAlias)
        {
            if (rSLogixPrograms != null && rSLogixPrograms.Count() > 0)
            {
                foreach (var rSLogixProgram in rSLogixPrograms)
                {
                    var programName = rSLogixProgram.Name;
                    if (string.IsNullOrWhiteSpace(programName) || rSLogixProgram == null)
                    {
                        continue;
                    }

                    // 提取出RSLogixProgram中的所有成员，存入distinct的rockwellDataTypes
                    if (rSLogixProgram.RSLogixProgramTags?.Count() > 0)
                    {
                        foreach (var rSLogixProgramTag in rSLogixProgram?.RSLogixProgramTags)
                        {
                            if (string.IsNullOrWhiteSpace(rSLogixProgramTag.Name))
                            {
                                continue;
                            }
                            // Program tags are named Program:<program>.<tag>, e.g. tag Count in
                            // program Main becomes Program:Main.Count, so they do not collide with
                            // each other or with controller tags.
                            string tagName = "Program:" + programName + "." + rSLogixProgramTag.Name;
                            if (rSLogixProgramTag.TagType == TagTypeAlias && !string.IsNullOrWhiteSpace(rSLogixProgramTag.AliasFor))
                            {
                                // AliasFor is stored as written, without the program prefix, so
                                // the alias resolves only if that text exactly equals a tag model
                                // name, such as a controller tag or a full Program: path.
                                var aliasItem = new RockwellABTagAlias(tagName, rSLogixProgramTag.AliasFor);
                                rockwellABTagAlias.Add(aliasItem);
                            }
                            else if (!string.IsNullOrWhiteSpace(rSLogixProgramTag.DataType))
                            {
                                var dataType = rSLogixProgramTag.DataType;
                                var dimensions = rSLogixProgramTag.Dimensions;
                                // 使用核心成员组成Model
                                var rockwellModel = new RockwellABTagModel(tagName, dataType, dimensions);
                                rockwellABTagModels.Add(rockwellModel);

                                // 若系统类型，不再解析store如/CommunicationLedInterface，其类型为复杂类型，但其DataValueMember为空
                                if (!this.simpleDataTypes.Contains(dataType) && !rockwellDataTypeDic.ContainsKey(dataType))
                                {
                                    // As with controller tags, only the type registration side
                                    // effect of this call is used.
                                    GetTagTypeAndDataTypesFromData(rSLogixProgramTag.Datas, rockwellDataTypeDic);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary> 提取标签中的类型值，若为结构体，生成RockwellABDataTypeModel写入rockwellDataTypeDic中 </summary>
        /// <param name="rSLogicTagDatas"> 传入单个RSLogicTagdata值，引用类型，方便后续读取 </param>
        /// <param name="rockwellDataTypeDic"> 传入rockwellDataType的集合，引用类型，方便后续Add值 </param>
        /// <returns></returns>
        private (string, string) GetTagTypeAndDataTypesFromData(RSLogixTagData[] rSLogicTagDatas, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic)
        {
            // 解析结果所属的systemType
            string systemType = string.Empty;
            // 解析结果所属的数组展开类型：Dim0 Dim1 Dim2
            string systemArrayDims = string.Empty;
            if (rSLogicTagDatas != null)
            {
                // 目前支持3种类型的rSLogicTagdata提取systemType和systemArray,Decorate->Array,Decorate->DataValue,String无Label
                var rSLogicTagData = rSLogicTagDatas != null ? rSLogicTagDatas.FirstOrDefault(x => x.Format != KeywordFormatL5K) : null;
                if (rSLogicTagData != null)
                {
                    // The string keyword is later turned into udt_STRING by
                    // GetRealTypeAndArrProperty.
                    if (rSLogicTagData.Format == KeywordFormatString)
                    {
                        // 默认系统定义的String类型，未来适应各种PLC可能改为模板化名称
                        systemType = StructVariableTagUtility.KeywordString;
                    }
                    else if (rSLogicTagData.Format == KeywordFormatDecorated)
                    {
                        // Within Decorated data, DataValue is checked before Array and Array
                        // before Structure, and only the first node present is read.
                        if (rSLogicTagData.DataValue != null)
                        {
                            systemType = rSLogicTagData.DataValue.DataType;
                        }
                        else if (rSLogicTagData.Array != null)
                        {
                            var rSLogicArray = rSLogicTagData.Array;
                            systemType = rSLogicArray.DataType;
                            systemArrayDims = rSLogicArray.Dimensions;
                            // 拆分新的类型，如同时存在这两个分支显示，则取DataValue分支
                            if (!this.simpleDataTypes.Contains(systemType) && !rockwellDataTypeDic.ContainsKey(systemType))
                            {
                                // Only the first element's structure is used to build the element
                                // type. An empty array registers no type, but the type name and
                                // dimensions are still returned.
                                if (rSLogicArray.Elements?.Count() > 0)
                                {
                                    if (rSLogicArray.Elements[0].Structure != null)
                                    {
                                        var rSLogicStructure = rSLogicArray.Elements[0].Structure;
                                        GenerateDataTypeModelsFromStructure(rSLogicStructure, rockwellDataTypeDic);
                                    }
                                }
                            }
                        }
                        else if (rSLogicTagData.Structure != null)
                        {
                            // A single structure returns no dimensions and registers its type
                            // together with all nested types.
                            systemType = rSLogicTagData.Structure.DataType;
                            GenerateDataTypeModelsFromStructure(rSLogicTagData.Structure, rockwellDataTypeDic);
                        }
                    }

                }
            }
            // Both values stay empty when nothing matched.
            return (systemType, systemArrayDims);
        }

        /// <summary> 从RSLogicTagData中获取rockwellDataTypeDic列表，使接下来添加进customType中 </summary>
        /// <param name="rsLogicStructure"> 传入RSLogicTagData中support DataValueMember & StructureMembers & ArrayMember分支，return多个DataTypeModel </param>
        private void GenerateDataTypeModelsFromStructure(RSLogixTagDataStructure rsLogicStructure, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic)
        {
            // A null structure, one without a DataType, or a type already in the dictionary adds
            // nothing.
            var dataTypeName = rsLogicStructure?.DataType;
            if (!string.IsNullOrWhiteSpace(dataTypeName) && !rockwellDataTypeDic.ContainsKey(dataTypeName))
            {
                // The type is added before its members are walked, so a nested structure with the
                // same type name stops at the ContainsKey check instead of recursing again.
                var rockwellDataType = new RockwellABDataTypeModel(dataTypeName);
                rockwellDataTypeDic.Add(rockwellDataType.Name, rockwellDataType);

                // 取DataValueMembers和StructureMembers的所有name和DataType节点，塞入DataTypeModel内Members属性
                if (rsLogicStructure.DataValueMembers?.Count() > 0)
                {
                    // Members are appended grouped by node kind: data values first, then arrays,
                    // then structures. This is not necessarily their order in the source.
                    foreach (var dataValueMember in rsLogicStructure.DataValueMembers)
                    {
                        var rockwellDataTypeMember = new RockwellABDataTypeMemberModel(dataValueMember.Name, dataValueMember.DataType);
                        rockwellDataType.Members.Add(rockwellDataTypeMember);
                    }
                }

                if (rsLogicStructure.ArrayMembers?.Count() > 0)
                {
                    foreach (var rsLogicArrayMember in rsLogicStructure.ArrayMembers)
                    {
                        // Array members keep their Dimensions string, which
                        // GetRealTypeAndArrProperty later splits into ArrayDimInfo entries.
                        var rockwellDataTypeMember = new RockwellABDataTypeMemberModel(rsLogicArrayMember.Name, rsLogicArrayMember.DataType, rsLogicArrayMember.Dimensions);
                        rockwellDataType.Members.Add(rockwellDataTypeMember);

                        // 拆分新的类型，如同时存在这两个分支显示，则取DataValue分支
                        if (!this.simpleDataTypes.Contains(rockwellDataTypeMember.DataType) && !rockwellDataTypeDic.ContainsKey(rockwellDataTypeMember.DataType))
                        {
                            // As for array tags, only the first element's structure defines the
                            // element type.
                            if (rsLogicArrayMember.Elements?.Count() > 0)
                            {
                                if (rsLogicArrayMember.Elements[0].Structure != null)
                                {
                                    var rSLogicStructure = rsLogicArrayMember.Elements[0].Structure;
                                    GenerateDataTypeModelsFromStructure(rSLogicStructure, rockwellDataTypeDic);
                                }
                            }

                        }

                    }
                }
                // 再来拆分其他嵌套的结构体，并且其类型尚未在typedic中，才生成rockwellDataTypeModel
                if (rsLogicStructure.StructureMembers?.Count() > 0)
                {
                    foreach (var rsLogicStructureMember in rsLogicStructure.StructureMembers)
                    {
                        var rockwellDataTypeMember = new RockwellABDataTypeMemberModel(rsLogicStructureMember.Name, rsLogicStructureMember.DataType);
                        rockwellDataType.Members.Add(rockwellDataTypeMember);
                        // Members of the string keyword type are not expanded, because string tags
                        // point to the virtual udt_STRING type. Any other unseen type is built
                        // from the member's own nested structure.
                        if (rsLogicStructureMember.DataType != StructVariableTagUtility.KeywordString && !rockwellDataTypeDic.ContainsKey(rsLogicStructureMember.DataType))
                        {
                            GenerateDataTypeModelsFromStructure(rsLogicStructureMember, rockwellDataTypeDic);
                        }
                    }
                }
            }
        }

        /// <summary> 转化为CustomTypes，用于Privalix导入 </summary>
        private List<CustomTypeDTO> ConvertToCustomTypes(List<RockwellABDataTypeModel> rockwellABDataTypes, Dictionary<string, string> typeNamePinyinNameDic)
        {
            List<CustomTypeDTO> customTypes = new();
            foreach (var rockwellABDataType in rockwellABDataTypes)
            {
                // Name is read from the identity map the caller built, so every type passed in
                // must have an entry there or the indexer throws KeyNotFoundException.
                var customType = new CustomTypeDTO()
                {
                    Name = typeNamePinyinNameDic[rockwellABDataType.Name],
                    DisplayName = rockwellABDataType.Name,
                    CustomTypeCategory = CustomTypeCategory.Struct,
                    CustomTypeItems = new List<CustomTypeItemDTO>(),
                    CreatedTime = DateTime.UtcNow,
                    LastUpdatedTime = DateTime.UtcNow,
                };

                var adjustNameDic = new Dictionary<string, int>();

                foreach (var rockwellABDataTypeMember in rockwellABDataType.Members)
                {
                    var needHandleDataType = false;
                    var dataType = string.Empty;
                    var memberValue = string.Empty;
                    // In string family types, the DATA member is reported as the string keyword
                    // type; other members, such as LEN, keep their declared type.
                    if (rockwellABDataType.IsStringFamily)
                    {
                        needHandleDataType = true;
                        (dataType, _) = GetStringFamilyMemberRealType(rockwellABDataTypeMember.Name, rockwellABDataTypeMember.DataType, rockwellABDataTypeMember.Dimensions);
                    }
                    else
                    {
                        (needHandleDataType, dataType, var arrayDimInfos, _, memberValue) = GetRealTypeAndArrProperty(rockwellABDataTypeMember.Name, rockwellABDataTypeMember.DataType, rockwellABDataTypeMember.Dimensions);
                    }

                    var globalEnumTypeIsBit = PLCBasicDataType.Unknown;
                    // 数据类型不是自定义类型则尝试解析为基本类型
                    if (needHandleDataType && !string.IsNullOrEmpty(dataType) && !typeNamePinyinNameDic.TryGetValue(dataType, out _))
                    {
                        Enum.TryParse<PLCBasicDataType>(dataType, out globalEnumTypeIsBit);
                    }
                }
                // A type with no items is not exported, and its name is removed from the caller's
                // map.
                if (customType.CustomTypeItems.Count > 0)
                {
                    customTypes.Add(customType);
                }
                else
                {
                    typeNamePinyinNameDic.Remove(rockwellABDataType.Name);
                }
            }
            return customTypes;
        }

        /// <summary> 转化为DataVariable </summary>
        private List<DataVariableDTO> ConvertToDataVariables(List<RockwellABTagModel> rockwellABTagModels, Dictionary<string, string> typeNamePinyinNameDic)
        {
            List<DataVariableDTO> dataVariables = new();
            var adjustNameDic = new Dictionary<string, int>();
            if (rockwellABTagModels != null && rockwellABTagModels.Count() > 0)
            {
                foreach (var rockwellABTagModel in rockwellABTagModels)
                {
                    // Each tag goes through the same type and dimension mapping as custom type
                    // members; only the tag name's non-blankness is checked.
                    var (needHandleDataType, dataType, arrayDimInfos, arrayLength, varValue) = GetRealTypeAndArrProperty(rockwellABTagModel.Name, rockwellABTagModel.DataType, rockwellABTagModel.Dimensions);
                    var globalEnumTypeIsBit = PLCBasicDataType.Unknown;
                    // 数据类型不是自定义类型则尝试解析为基本类型
                    if (needHandleDataType && !string.IsNullOrEmpty(dataType) && !typeNamePinyinNameDic.TryGetValue(dataType, out _))
                    {
                        Enum.TryParse<PLCBasicDataType>(dataType, out globalEnumTypeIsBit);
                    }
                }
            }
            return dataVariables;
        }

        /// <summary> 处理RSLogixTagInfo的Alias操作 </summary>
        private void HandleRockwellABTagAlias(List<RockwellABTagModel> rockwellABTagModels, List<RockwellABTagAlias> rockwellABTagAlias)
        {
            // Tag names must be unique: ToDictionary throws ArgumentException on a duplicate. The
            // Add below also throws when an alias name equals an existing tag name.
            var rockwellABTagModelDic = rockwellABTagModels.ToDictionary(x => x.Name);

            // Aliases are resolved in a single pass in collection order, and each resolved alias
            // joins the dictionary. So an alias of an alias resolves only if its target alias came
            // earlier. An alias whose target is not a whole tag name, such as a member path, is
            // dropped.
            foreach (var aliasItem in rockwellABTagAlias)
            {
                if (rockwellABTagModelDic.ContainsKey(aliasItem.AliasFor))
                {
                    var aliasForTagModel = rockwellABTagModelDic[aliasItem.AliasFor];
                    // The alias copies the target's DataType and Dimensions, so it converts
                    // exactly like the target.
                    var newAliasTagModel = new RockwellABTagModel(aliasItem.Name, aliasForTagModel.DataType, aliasForTagModel.Dimensions);
                    rockwellABTagModels.Add(newAliasTagModel);
                    rockwellABTagModelDic.Add(newAliasTagModel.Name, newAliasTagModel);
                }
            }
        }

        /// <summary> 获取RockwellStringFamily的数据类型（即实际数据类型，非系统类型）和数组展开信息 </summary>
        private (string tagType, int? arrayLength) GetStringFamilyMemberRealType(string name, string dataType, string dimension)
        {
            // Only the DATA member is given a length; every other member keeps its type and
            // returns no length.
            if (name == StringFamilyMemberDATA)
            {
                // The length is 82 when the dimension is not an integer. An integer from 1 to 256
                // is used as is, and any other integer becomes 256: e.g. "40" gives 40, "0" or
                // "300" gives 256, and "abc" gives 82.
                var udtArray = 82;
                if (int.TryParse(dimension, out var dimensionValue))
                {
                    if (dimensionValue > 0 && dimensionValue <= 256)
                    {
                        udtArray = dimensionValue;
                    }
                    else
                    {
                        udtArray = 256;
                    }
                }
                return (StructVariableTagUtility.KeywordString, udtArray);
            }
            else
            {
                // 非string数组，正常处理
                return (dataType, null);
            }
        }

        /// <summary> 获取[Privalix]生成的Tag对应的类型名称和数组属性 </summary>
        private (bool needHandleDataType, string dataType, List<ArrayDimInfo> arrayDimInfos, int? arrayLength, string varValue) GetRealTypeAndArrProperty(string name, string dataType, string dimension)
        {
            List<ArrayDimInfo> arrayDimInfos = null;
            int? arrayLength = null;
            var varValue = string.Empty;

            var needHandleDataType = true;
            // 如果名称和数据类型为空，该Tag不处理
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(dataType) || StructVariableTagUtility.NotSupportDataType.Contains(dataType))
            {
                needHandleDataType = false;
            }
            else
            {
                // 如果数据类型为DateAndTime，替换为时间类型
                if (StructVariableTagUtility.KeywordDateAndTime.Equals(dataType))
                {
                    // The original DateAndTime keyword is also returned in varValue.
                    varValue = StructVariableTagUtility.KeywordDateAndTime;
                    dataType = StructVariableTagUtility.KeywordDateTime;
                }
                // 如果数据类型为string，替换为udt_STRING
                else if (dataType == StructVariableTagUtility.KeywordString)
                {
                    dataType = TypeUDTString;
                }
                // 如果数据类型为bit，替换为UInt32
                else if (dataType == StructVariableTagUtility.KeywordBit)
                {
                    dataType = PLCBasicDataType.UInt32.ToString();
                }

                // 数组不为空则实例化数组信息
                if (!string.IsNullOrWhiteSpace(dimension) && dimension != "0")
                {
                    arrayDimInfos = new List<ArrayDimInfo>();

                    dimension = dimension.Trim();
                    // Commas are used as the separator when present, otherwise single spaces:
                    // "2,3" and "2 3" both give two dimensions with ArrEnd 1 and 2. Spaces around
                    // a piece, as in "2, 3", still parse, since int.TryParse accepts leading and
                    // trailing white space.
                    var separator = dimension.Contains(",") ? ',' : ' ';
                    var dimensions = dimension.Split(separator);
                    foreach (var dim in dimensions)
                    {
                        var isParseOk = int.TryParse(dim, out int length);
                        if (isParseOk && length > 0)
                        {
                            var arrayDimInfo = new ArrayDimInfo
                            {
                                ArrStart = 0,
                                ArrEnd = length - 1
                            };
                            arrayDimInfos.Add(arrayDimInfo);
                        }
                        else
                        {
                            // A piece that is not a positive integer, such as "0" or the empty
                            // piece between two spaces, marks the tag as unhandled but leaves the
                            // other dimensions in the list.
                            needHandleDataType = false;
                        }
                    }
                }
            }

            // 参数赋值后返回
            return (needHandleDataType, dataType, arrayDimInfos, arrayLength, varValue);
        }

        #endregion
    }
}
