/*
 * Turns an exported Rockwell controller project into ABCompactInfo variables, each with a name,
 * data type, array dimensions, string length and a tree of sub-variables. For XML input,
 * DeserializeFromXml yields an RSLogixTagModel. ConvertVariables then has
 * GetRockwellABDataTypesAndTagsFromController build a dictionary of structure types, seeded with a
 * synthetic STRING, and a flat tag list from modules, controller scope, program scope and resolved
 * aliases. SetConvertDataTypes rewrites string-family DATA members through the shared member
 * objects, and ABCompact then expands each structure tag recursively from that dictionary. CSV
 * input goes through ReadTextFieParserTag and CsvConvertVariables, which keep only types listed in
 * simpleDataTypes.
 */
using FenviDor.HMIWizard;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport.PrivalixHelp;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel;
using Microsoft.VisualBasic.FileIO;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp
{
    /// <summary>
    /// Holds no per-import state other than the ABComact table and the fixed simpleDataTypes list,
    /// so the type dictionaries and tag lists live only inside one ConvertVariables call and are
    /// passed between the private helpers as arguments.
    /// </summary>
    public class ABCompactVarConver
    {
        /// <summary>
        /// Name of the synthetic string structure seeded into every type dictionary;
        /// GetRealTypeAndArrProperty also maps StructVariableTagUtility.KeywordString onto this
        /// name.
        /// </summary>
        private const string TypeUDTString = "STRING";
        /// <summary>
        /// Member names of a string-family type; only a member named exactly DATA gets its type and
        /// length rewritten by GetStringFamilyMemberRealType.
        /// </summary>
        private const string StringFamilyMemberLEN = "LEN";
        private const string StringFamilyMemberDATA = "DATA";
        /// <summary>
        /// Compared against the Family attribute of each controller data type to choose which
        /// definitions are read as string families.
        /// </summary>
        private const string KeywordStringFamily = "StringFamily";
        /// <summary>
        /// Data entries in this format are passed over when GetTagTypeAndDataTypesFromData picks
        /// the entry to read.
        /// </summary>
        private const string KeywordFormatL5K = "L5K";
        /// <summary>
        /// Format values that GetTagTypeAndDataTypesFromData handles: String yields the string
        /// keyword, Decorated is read for its value, array or structure type.
        /// </summary>
        private const string KeywordFormatString = "String";
        private const string KeywordFormatDecorated = "Decorated";
        /// <summary>
        /// TagType value that marks a tag as an alias; such tags are collected apart and resolved
        /// after all ordinary tags exist.
        /// </summary>
        private const string TagTypeAlias = "Alias";

        #region deserialize xmlFile  content to RSLogixTagModel object 
        /// <summary>
        /// Reads the file as UTF-8 with DTD processing prohibited and no external resolver, so a
        /// document with a DTD raises an error. Every exception (missing file, malformed XML, a
        /// shape XmlSerializer can't map) is swallowed and default(T) is returned, which is null
        /// for reference types, so callers must check the result.
        /// </summary>
        public T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                using (var reader = new StreamReader(filePath, System.Text.Encoding.UTF8))
                using (var xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                {
                    // A new serializer is built on each call for the requested type T.
                    XmlSerializer serializer = new XmlSerializer(typeof(T)); ;
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
            catch
            {
                // Failure and success are told apart only by the returned value; no exception
                // reaches the caller.
                return default(T);
            }
        }
        #endregion

        #region convert RSLogixTagModel object and return AB-ABTagModels 
        /// <summary>
        /// 转换函数【转换结果包含变量全路径、变量数据类型，变量注释】
        /// </summary>
        /// <param name="privalixTagModel"></param>
        internal List<ABCompactInfo> ConvertVariables(RSLogixTagModel privalixTagModel)
        {
            // One entry per tag that passes the type checks below; tags that throw or have unknown
            // types are left out.
            List<ABCompactInfo> variables = new List<ABCompactInfo>();

            #region STEP-0: Add RockwellAB DataType and Key-Value Model
            //Step-0: Add RockwellAB DataType and Key-Value Model
            //dataType and adding a key start ({  })
            //key and value start ([   ])
            var (rockwellABDataTypeDic, rockwellABDataTypes, rockwellABTagModels) = GetRockwellABDataTypesAndTagsFromController(privalixTagModel.Controller);

            //得列出程序中用到的dataType类型和变量并且经过系统转换录入到Variable里面
            SetConvertDataTypes(rockwellABDataTypes);
            // Runs after SetConvertDataTypes has flagged string DATA members with IsDatd, which
            // ABCompact reads while expanding sub-variables; calling ABCompact earlier would treat
            // DATA as an ordinary array member.
            foreach (var abTagModel in rockwellABTagModels)
            {

                // Each tag is converted inside its own try so that an exception, such as a
                // non-numeric dimension rejected by Convert.ToInt32, drops only that tag and the
                // loop moves on.
                try
                {
                    var privalixModuleSlaveId = privalixTagModel.Controller.RSLogixModules[0].Communication;

                    // Defaults for the entry; StringLength is overwritten below in both branches
                    // of the dimension check.
                    ABCompactInfo privalixVarTagModel = new ABCompactInfo();
                    privalixVarTagModel.StringLength = 0;
                    privalixVarTagModel.ArrayDims = new List<FenviDor.HMIWizard.ArrayDimInfo>();

                    {
                        #region STEP-2:Save Variable INFO
                        //Step-2:Save Variable INFO
                        privalixVarTagModel.Name = abTagModel.Name;
                        // A tag whose type is a known structure gets an empty DataType and carries
                        // its members in SubVariableTags instead. Since STRING is seeded into the
                        // dictionary, a STRING tag also ends up here. A tag of type DINT keeps
                        // "DINT".
                        if (!simpleDataTypes.Contains(abTagModel.DataType) && rockwellABDataTypeDic.ContainsKey(abTagModel.DataType))
                        {
                            privalixVarTagModel.DataType = "";
                        }
                        else
                        {
                            // Basic types keep their name. Names that are neither basic nor in the
                            // dictionary also land here, but such tags are skipped further down.
                            privalixVarTagModel.DataType = abTagModel.DataType;

                        }

                        // Dimensions is split on single spaces only: "10 5" gives two dimensions
                        // [0..9] and [0..4]. A double space yields an empty field, Convert.ToInt32
                        // throws, and the try block drops the tag.
                        if (!string.IsNullOrEmpty(abTagModel.Dimensions))
                        {
                            var strDimensions = abTagModel.Dimensions.Split(new char[] { ' ' });

                            for (int i = 0; i < strDimensions.Length; i++)
                            {
                                ArrayDimInfo eachArrayDimInfo = new ArrayDimInfo();
                                eachArrayDimInfo.ArrStart = 0;
                                // Each dimension is zero based, so a size of N becomes an ArrEnd
                                // of N-1.
                                eachArrayDimInfo.ArrEnd = (Convert.ToInt32(strDimensions[i]) - 1);
                                privalixVarTagModel.ArrayDims.Add(eachArrayDimInfo);
                            }

                            // StringLength takes the first dimension size: for "10 5" it is 10.
                            privalixVarTagModel.StringLength = Convert.ToInt32(strDimensions[0]);
                        }
                        else
                        {
                            // -1 marks a tag with no dimensions.
                            privalixVarTagModel.StringLength = -1;
                        }



                        // Reset to an empty list so that basic-type tags never carry a null
                        // SubVariableTags.
                        privalixVarTagModel.SubVariableTags = new List<VariableTagNode>();
                        if (!simpleDataTypes.Contains(abTagModel.DataType) && rockwellABDataTypeDic.ContainsKey(abTagModel.DataType))
                        {
                            var keyValuePairs = rockwellABDataTypeDic[abTagModel.DataType];
                            // Builds the member tree from the same dictionary whose DATA members
                            // SetConvertDataTypes has already rewritten, so string types expand to
                            // LEN and DATA with the adjusted types.
                            List<VariableTagNode> variableTagNodes = ABCompact(abTagModel.DataType, rockwellABDataTypeDic);
                            privalixVarTagModel.SubVariableTags = variableTagNodes;
                        }
                        else
                        {
                            // A type that is neither basic nor defined in the dictionary has no
                            // member layout to offer, so the tag is not added.
                            if (!simpleDataTypes.Contains(abTagModel.DataType) && !rockwellABDataTypeDic.ContainsKey(abTagModel.DataType))
                                continue;
                        }
                        // Reached for basic-type tags and for dictionary structure tags.
                        variables.Add(privalixVarTagModel);
                        #endregion
                    }
                }
                catch (Exception)
                {
                }

            }

            #endregion
            return variables;

        }

        /// <summary>
        /// 解析控制器数据，获取ABDataType（ABCompact结构体定义）和ABTag信息
        /// </summary>
        /// <param name="controller"></param>
        private (Dictionary<string, RockwellABDataTypeModel> rockwellABDataTypeDic,
            List<RockwellABDataTypeModel> rockwellABDataTypes,
            List<RockwellABTagModel> rockwellABTagModels)
            GetRockwellABDataTypesAndTagsFromController(RSLogixController controller)
        {
            //最终目标RockwellABDataType字典信息
            var rockwellABDataTypeDic = new Dictionary<string, RockwellABDataTypeModel>();
            //最终目标RockwellABTag集合
            var rockwellABTagModels = new List<RockwellABTagModel>();

            //系统级别类型
            var simpleDataType = MockTypeUDTString();
            // STRING goes in first, so a controller string-family type of the same name is ignored
            // by the ContainsKey guard further down, and lookups for STRING always succeed.
            rockwellABDataTypeDic.Add(simpleDataType.Name, simpleDataType);


            //第一步：PrivalixABCompact中DataType相关处理
            //1. ABDataType（ABCompact结构体定义）

            if (controller.RSLogixDataTypes?.Count() > 0)
            {
                // Only definitions whose Family is StringFamily are read here. Other structure
                // types enter the dictionary later, when GenerateDataTypeModelsFromStructure finds
                // them in tag data.
                var rSLogixStringDataTypes = controller.RSLogixDataTypes.Where(x => x.Family == KeywordStringFamily);
                if (rSLogixStringDataTypes.Any())
                {
                    foreach (var rSLogixStringDataType in rSLogixStringDataTypes)
                    {
                        // Unnamed definitions are skipped, since the name is the dictionary key.
                        if (!string.IsNullOrWhiteSpace(rSLogixStringDataType.Name))
                        {
                            // A string family with no members adds no entry at all.
                            if (rSLogixStringDataType.Members?.Count() > 0)
                            {
                                // Marked as a string family, so SetConvertDataTypes and
                                // ConvertToCustomTypes route its members through
                                // GetStringFamilyMemberRealType.
                                var stringDataType = new RockwellABDataTypeModel(rSLogixStringDataType.Name);
                                stringDataType.IsStringFamily = true;
                                foreach (var rSLogixDataTypeMember in rSLogixStringDataType.Members)
                                {
                                    // Members lacking a name or a data type are dropped; the
                                    // others keep their Dimension text, which later becomes the
                                    // DATA length.
                                    if (!string.IsNullOrWhiteSpace(rSLogixDataTypeMember.Name)
                                        && !string.IsNullOrWhiteSpace(rSLogixDataTypeMember.DataType))
                                    {
                                        var dataTypeMember = new RockwellABDataTypeMemberModel(rSLogixDataTypeMember.Name, rSLogixDataTypeMember.DataType, rSLogixDataTypeMember.Dimension);
                                        stringDataType.Members.Add(dataTypeMember);
                                    }
                                }

                                // The first definition of a name wins; later duplicates, including
                                // one named STRING, are discarded.
                                if (!rockwellABDataTypeDic.ContainsKey(stringDataType.Name))
                                {
                                    rockwellABDataTypeDic.Add(stringDataType.Name, stringDataType);
                                }
                            }
                        }
                    }
                }
            }

            //2. ABTagModels（ABTag）
            //存储Alias数据
            var rockwellABTagAlias = new List<RockwellABTagAlias>();

            //解析RSLogixModules数据
            ParseRSLogixModules(controller.RSLogixModules, rockwellABDataTypeDic, rockwellABTagModels);

            //解析RSLogixTags数据
            ParseRSLogixTags(controller.RSLogixTags, rockwellABDataTypeDic, rockwellABTagModels, rockwellABTagAlias);

            //解析RSLogixPrograms数据
            ParseRSLogixProgramTags(controller.RSLogixPrograms, rockwellABDataTypeDic, rockwellABTagModels, rockwellABTagAlias);

            //处理Alias变量
            HandleRockwellABTagAlias(rockwellABTagModels, rockwellABTagAlias);

            // The list is built from the dictionary values and refers to the same member objects,
            // so edits made through the list by SetConvertDataTypes are seen by ABCompact through
            // the dictionary. The tag list holds module tags first, then controller tags, then
            // program tags, then resolved aliases appended at the end.
            return (rockwellABDataTypeDic, rockwellABDataTypeDic.Values.ToList(), rockwellABTagModels);
        }

        /// <summary>
        /// 模拟STRING数据类型，特殊处理，PrivalixABCompact中不存在这种类型
        /// </summary>
        /// <returns></returns>
        private RockwellABDataTypeModel MockTypeUDTString()
        {
            // Builds the synthetic STRING layout: LEN as a DINT scalar and DATA as a SINT member
            // with dimension "82".
            var stringDataType = new RockwellABDataTypeModel(TypeUDTString);
            stringDataType.IsStringFamily = true;

            var stringMemberDataTypeLEN = new RockwellABDataTypeMemberModel(StringFamilyMemberLEN, PLCBasicDataType.DINT.ToString());

            stringDataType.Members.Add(stringMemberDataTypeLEN);

            // The dimension "82" parses in GetStringFamilyMemberRealType to a length of 82, within
            // its 1 to 256 range. After SetConvertDataTypes flags DATA with IsDatd, ABCompact
            // gives it a StringLength of 81 and no array dimensions.
            var stringMemberDataTypeDATA = new RockwellABDataTypeMemberModel(StringFamilyMemberDATA, PLCBasicDataType.SINT.ToString(), "82");

            stringDataType.Members.Add(stringMemberDataTypeDATA);

            return stringDataType;
        }

        /// <summary>
        /// 解析RSLogixModules数据
        /// RSLogixModules数据为PLC基础数据模块，不包含用户自定义程序变量
        /// </summary>
        /// <param name="rockwellABDataTypeDic"></param>
        /// <param name="rSLogixModules"></param>
        private void ParseRSLogixModules(RSLogixModule[] rSLogixModules, Dictionary<string, RockwellABDataTypeModel> rockwellABDataTypeDic, List<RockwellABTagModel> rockwellABTagModels)
        {
            // Module tags are produced only when more than one module exists; a single module or a
            // null array yields none.
            if (rSLogixModules != null && rSLogixModules.Count() > 1)
            {
                for (int ii = 0; ii < rSLogixModules.Length; ii++)
                {
                    var rSLogixModule = rSLogixModules[ii];
                    // A module needs at least one port and a Communication element; the port check
                    // also means GetModuleTagPrefix can call Ports.Last() without an empty
                    // sequence.
                    if (rSLogixModule.Ports?.Count() > 0 && rSLogixModule.Communication != null)
                    {
                        //获取上级ModuleTag名称，组装ModuleTagName
                        string moduleTagNamePrefix = GetModuleTagPrefix(rSLogixModule);

                        // Config data sits directly on Communication, while input and output data
                        // sit on its connections.
                        var rSLogixModuleCommunications = rSLogixModule.Communication;
                        //遍历处理Config、Connections

                        #region 1.处理Config内容
                        var varTagTypeAndDataTypeFromConfig = GetTagTypeAndDataTypesFromData(rSLogixModuleCommunications.ConfigTagDatas, rockwellABDataTypeDic);
                        // The tuple fields are named tagType and dataType, but they hold the data
                        // type name and the dimension text. The constructor below takes them as
                        // name, type and dimensions, in that order, like the controller tag
                        // parsers.
                        var dataValueFromConfig = varTagTypeAndDataTypeFromConfig.tagType;
                        var dataTypeFromConfig = varTagTypeAndDataTypeFromConfig.dataType;
                        // An empty type means no usable Data entry was found, and no configuration
                        // tag is created.
                        if (!string.IsNullOrWhiteSpace(dataValueFromConfig))
                        {
                            // Tag names are the module prefix plus a suffix: a prefix "Local:1"
                            // gives "Local:1:C" here, and "Local:1:I" and "Local:1:O" below.
                            var rockwellABTagModel = new RockwellABTagModel(moduleTagNamePrefix + ":C", dataValueFromConfig, dataTypeFromConfig);
                            rockwellABTagModels.Add(rockwellABTagModel);
                        }
                        #endregion

                        #region 2.处理Connections内容
                        // Only the first connection is read; input and output tags from any
                        // further connections are not produced.
                        if ((rSLogixModuleCommunications.Connections?.Count() > 0))
                        {
                            var rSLogixConnections = rSLogixModuleCommunications.Connections[0];

                            var varTagTypeAndDataTypeFromInputTag = GetTagTypeAndDataTypesFromData(rSLogixConnections.InputTagDatas, rockwellABDataTypeDic);
                            var dataValueFromInputTag = varTagTypeAndDataTypeFromInputTag.tagType;
                            var dataTypeFromInputTag = varTagTypeAndDataTypeFromInputTag.dataType;
                            if (!string.IsNullOrWhiteSpace(dataValueFromInputTag))
                            {
                                var rockwellABTagModelFromInputTag = new RockwellABTagModel(moduleTagNamePrefix + ":I", dataValueFromInputTag, dataTypeFromInputTag);
                                rockwellABTagModels.Add(rockwellABTagModelFromInputTag);
                            }

                            var varTagTypeAndDataTypeFromOutputTag = GetTagTypeAndDataTypesFromData(rSLogixConnections.OutputTagDatas, rockwellABDataTypeDic);
                            var dataValueFromOutputTag = varTagTypeAndDataTypeFromOutputTag.tagType;
                            var dataTypeFromOutputTag = varTagTypeAndDataTypeFromOutputTag.dataType;
                            if (!string.IsNullOrWhiteSpace(dataValueFromOutputTag))
                            {
                                var rockwellABTagModelFromOutputTag = new RockwellABTagModel(moduleTagNamePrefix + ":O", dataValueFromOutputTag, dataTypeFromOutputTag);
                                rockwellABTagModels.Add(rockwellABTagModelFromOutputTag);
                            }
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// 获取上级ModuleTag名称，组装ModuleTagName
        /// </summary>
        /// <param name="rSLogixModule"></param>
        /// <returns></returns>
        private string GetModuleTagPrefix(RSLogixModule rSLogixModule)
        {
            // When any port address contains a dot, the module's own Name is the prefix, or an
            // empty string if Name is null. Otherwise the prefix is ParentModule, a colon and the
            // address of the last port; for example, parent "Local" with last port address "2"
            // gives "Local:2".
            if (rSLogixModule.Ports.FirstOrDefault(x => !string.IsNullOrEmpty(x.Address) && x.Address.Contains(".")) != null)
                return rSLogixModule.Name ?? "";
            var port = rSLogixModule.Ports.Last().Address;
            return rSLogixModule.ParentModule + ":" + port;
        }

        /// <summary>
        /// 根据Data信息获取数据类型、数组维度
        /// </summary>
        /// <param name="rockwellDataTypeDic"></param>
        /// <param name="rSLogicTagDatas"></param>
        /// <returns>（数据类型、数组维度）</returns>
        private (string tagType, string dataType) GetTagTypeAndDataTypesFromData(RSLogixTagData[] rSLogicTagDatas, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic)
        {
            // Both values stay empty when there is no Data entry, no non-L5K entry, or an unknown
            // format; callers read an empty type as "nothing found".
            string dataValue = string.Empty;
            string dimension = string.Empty;
            // Besides returning type and dimensions, the method registers any structure it meets
            // into the dictionary, and the tag parsers call it for that effect.
            if (rSLogicTagDatas != null)
            {
                //Format="L5K"
                var rSLogixTagData = rSLogicTagDatas?.FirstOrDefault(x => x.Format != KeywordFormatL5K);

                // Only the first Data entry whose Format is not L5K is looked at; any later
                // entries are ignored.
                if (rSLogixTagData != null)
                {
                    //<Data Format="String">
                    if (rSLogixTagData.Format == KeywordFormatString)
                    {
                        // A String-format entry yields the string keyword with no dimension.
                        dataValue = StructVariableTagUtility.KeywordString;
                    }
                    //Format="Decorated"
                    else if (rSLogixTagData.Format == KeywordFormatDecorated)
                    {
                        // The Decorated branches are tried in order: scalar value, then array,
                        // then structure. Only the first one present counts.
                        if (rSLogixTagData.DataValue != null)
                        {
                            //for tag member datatype，get dataType only
                            dataValue = rSLogixTagData.DataValue.DataType;
                        }
                        else if (rSLogixTagData.Array != null)
                        {
                            // For arrays the element type and the Dimensions text are both
                            // returned.
                            var rSLogixTagDataArray = rSLogixTagData.Array;
                            dataValue = rSLogixTagDataArray.DataType;
                            dimension = rSLogixTagDataArray.Dimensions;
                            // An unknown element type is learned from the first element's
                            // Structure; if the elements are not structures, nothing is
                            // registered.
                            if (!simpleDataTypes.Contains(dataValue) && !rockwellDataTypeDic.ContainsKey(dataValue))
                            {
                                if (rSLogixTagDataArray.Elements?.Count() > 0 && rSLogixTagDataArray.Elements[0].Structure != null)
                                {
                                    var rSLogixTagDataStructure = rSLogixTagDataArray.Elements[0].Structure;
                                    GenerateDataTypeModelsFromStructure(rSLogixTagDataStructure, rockwellDataTypeDic);
                                }
                            }
                        }
                        else if (rSLogixTagData.Structure != null)
                        {
                            // The structure's own type name is returned, and its layout, including
                            // nested members, is cached in the dictionary.
                            dataValue = rSLogixTagData.Structure.DataType;

                            //基于DataValueMember生成相应Model，缓存数据
                            GenerateDataTypeModelsFromStructure(rSLogixTagData.Structure, rockwellDataTypeDic);
                        }

                    }
                }
            }

            // Returns type name and dimension text; the dimension is empty except on the array
            // branch.
            return (dataValue, dimension);
        }

        /// <summary>
        /// 插入生成对应DataTypeModel进ModelsFromDataTypeDic字典
        /// </summary>
        /// <param name="rsLogicStructure"></param>
        /// <param name="rockwellDataTypeDic"></param>
        private void GenerateDataTypeModelsFromStructure(RSLogixTagDataStructure rsLogicStructure, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic)
        {
            // Does nothing for a null structure, a blank type name, or a type already in the
            // dictionary, so each structure type is recorded once, from the first tag that shows
            // it.
            var tagDataDataValueName = rsLogicStructure?.DataType;
            if (!string.IsNullOrWhiteSpace(tagDataDataValueName) && !rockwellDataTypeDic.ContainsKey(tagDataDataValueName))
            {

                var rockwellABDataType = new RockwellABDataTypeModel(tagDataDataValueName);

                // The type is added before its members are filled, so a nested member of the same
                // type meets the ContainsKey check and is not expanded a second time.
                rockwellDataTypeDic.Add(rockwellABDataType.Name, rockwellABDataType);

                #region 遍历DataValueMembers
                // Scalar members are added first, then array members, then structure members, and
                // ABCompact keeps this order when it emits sub-variables.
                if (rsLogicStructure.DataValueMembers?.Count() > 0)
                {
                    foreach (var structureDataValueMember in rsLogicStructure.DataValueMembers)
                    {
                        // Scalar members carry no dimensions.
                        var rockwellABDataTypeMember = new RockwellABDataTypeMemberModel(structureDataValueMember.Name, structureDataValueMember.DataType);
                        rockwellABDataType.Members.Add(rockwellABDataTypeMember);
                    }
                }
                #endregion

                #region 遍历ArrayMembers
                if (rsLogicStructure.ArrayMembers?.Count() > 0)
                {
                    foreach (var arrayMember in rsLogicStructure.ArrayMembers)
                    {
                        // Array members keep their Dimensions text, which ABCompact later splits
                        // on spaces into zero-based ranges.
                        var rockwellABDataTypeMember = new RockwellABDataTypeMemberModel(arrayMember.Name, arrayMember.DataType, arrayMember.Dimensions);
                        rockwellABDataType.Members.Add(rockwellABDataTypeMember);

                        #region 下级对象为数组，需进一步深入处理
                        // The element type of an array member is learned only if it is not basic
                        // and not yet known, and only from the first element's Structure.
                        if (!simpleDataTypes.Contains(rockwellABDataTypeMember.DataType) && !rockwellDataTypeDic.ContainsKey(rockwellABDataTypeMember.DataType))
                        {
                            if (arrayMember.Elements?.Count() > 0 && arrayMember.Elements[0].Structure != null)
                            {
                                var arrayElmentStructure = arrayMember.Elements[0].Structure;
                                GenerateDataTypeModelsFromStructure(arrayElmentStructure, rockwellDataTypeDic);
                            }
                        }

                        #endregion
                    }
                }
                #endregion

                #region 遍历StructureMembers
                // Nested structure members appear as the same structure element type, so each one
                // can be passed straight back into this method.
                if (rsLogicStructure.StructureMembers?.Count() > 0)
                {
                    foreach (var structureMember in rsLogicStructure.StructureMembers)
                    {
                        //		<Structure DataType="_052_MC_ErrorCode">
                        //<DataValueMember Name="Code" DataType="INT" Radix="Decimal" Value="0" />
                        //< /Structure >


                        var rockwellABDataTypeMember = new RockwellABDataTypeMemberModel(structureMember.Name, structureMember.DataType);
                        // The member is recorded as a scalar of its structure type; its layout
                        // becomes a separate dictionary entry.
                        rockwellABDataType.Members.Add(rockwellABDataTypeMember);

                        // String members are not descended into because their layout comes from
                        // the STRING or string-family entries; any other unknown type is learned
                        // from the member itself.
                        if (structureMember.DataType != StructVariableTagUtility.KeywordString && !rockwellDataTypeDic.ContainsKey(structureMember.DataType))
                        {
                            GenerateDataTypeModelsFromStructure(structureMember, rockwellDataTypeDic);
                        }

                    }

                }
                #endregion
            }

        }

        /// <summary>
        /// 解析RSLogixTags数据，包含用户自定义程序变量
        /// </summary>
        /// <param name="rSLogixTags"></param>
        /// <param name="rockwellDataTypeDic"></param>
        /// <returns></returns>
        private void ParseRSLogixTags(RSLogixTagInfo[] rSLogixTags, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic, List<RockwellABTagModel> rockwellABTagModels, List<RockwellABTagAlias> rockwellABTagAlias)
        {
            // Controller-scope tags keep their plain name, unlike program tags, which get a
            // Program: prefix.
            if (rSLogixTags != null && rSLogixTags.Count() > 0)
            {
                foreach (var rSLogixTag in rSLogixTags)
                {
                    // Unnamed tags are skipped entirely.
                    if (!string.IsNullOrWhiteSpace(rSLogixTag.Name))
                    {
                        // Alias tags with a target are set aside for HandleRockwellABTagAlias,
                        // which runs after every ordinary tag exists. An alias with a blank
                        // AliasFor falls through and is treated as an ordinary tag if it has a
                        // DataType.
                        if (rSLogixTag.TagType == TagTypeAlias && !string.IsNullOrWhiteSpace(rSLogixTag.AliasFor))
                        {
                            var alias = new RockwellABTagAlias(rSLogixTag.Name, rSLogixTag.AliasFor);
                            rockwellABTagAlias.Add(alias);

                        }
                        else
                        {

                            // Tags without a DataType create no model.
                            if (!string.IsNullOrWhiteSpace(rSLogixTag.DataType))
                            {
                                var dataType = rSLogixTag.DataType;
                                var dimension = rSLogixTag.Dimensions;

                                // The tag is added whether or not its type is known yet;
                                // ConvertVariables later skips tags whose type never made it into
                                // the dictionary.
                                var rockwellABTag = new RockwellABTagModel(rSLogixTag.Name, dataType, dimension);
                                rockwellABTagModels.Add(rockwellABTag);

                                // For types not yet defined, the tag's own Data is inspected so
                                // that any structure it shows is added to the dictionary; the
                                // returned tuple is not needed here.
                                if (!simpleDataTypes.Contains(rSLogixTag.DataType) && !rockwellDataTypeDic.ContainsKey(rSLogixTag.DataType))
                                {
                                    var varTagTypeAndDataType = GetTagTypeAndDataTypesFromData(rSLogixTag.Datas, rockwellDataTypeDic);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 解析RSLogixPrograms程序数据，包含用户自定义程序变量
        /// </summary>
        /// <param name="rSLogixPrograms"></param>
        /// <param name="rockwellDataTypeDic"></param>
        /// <returns></returns>
        private void ParseRSLogixProgramTags(RSLogixProgram[] rSLogixPrograms, Dictionary<string, RockwellABDataTypeModel> rockwellDataTypeDic, List<RockwellABTagModel> rockwellABTagModels, List<RockwellABTagAlias> rockwellABTagAlias)
        {
            // Same handling as ParseRSLogixTags, except that names and alias names are scoped by
            // program.
            if (rSLogixPrograms != null && rSLogixPrograms.Count() > 0)
            {
                foreach (var rSLogixProgram in rSLogixPrograms)
                {
                    //Name="Program:MainProgram."
                    string programName = rSLogixProgram.Name;

                    // Programs with a blank name are skipped with all their tags.
                    if (!string.IsNullOrWhiteSpace(programName) && rSLogixProgram != null)
                    {
                        if (rSLogixProgram?.RSLogixProgramTags?.Count() > 0)
                        {
                            //Data="Decorated">
                            for (int ii = 0; ii < rSLogixProgram?.RSLogixProgramTags?.Length; ii++)
                            {
                                // Tags are visited by index in document order; their order in the
                                // output list follows it.
                                var rSLogixTag = rSLogixProgram?.RSLogixProgramTags[ii];

                                if (!string.IsNullOrWhiteSpace(rSLogixTag.Name))
                                {
                                    // Program scope is added to the name: program "MainProgram"
                                    // with tag "Count" gives "Program:MainProgram.Count".
                                    var rSLogixTagName = "Program:" + programName + "." + rSLogixTag.Name;

                                    // Only the alias's own name is scoped; AliasFor is kept as
                                    // written, so it has to equal a full tag name, scoped or not,
                                    // for HandleRockwellABTagAlias to match it.
                                    if (rSLogixTag.TagType == TagTypeAlias && !string.IsNullOrWhiteSpace(rSLogixTag.AliasFor))
                                    {
                                        var alias = new RockwellABTagAlias(rSLogixTagName, rSLogixTag.AliasFor);
                                        rockwellABTagAlias.Add(alias);

                                    }
                                    else
                                    {

                                        if (!string.IsNullOrWhiteSpace(rSLogixTag.DataType))
                                        {
                                            var dataType = rSLogixTag.DataType;
                                            var dimension = rSLogixTag.Dimensions;

                                            var rockwellABTag = new RockwellABTagModel(rSLogixTagName, dataType, dimension);
                                            rockwellABTagModels.Add(rockwellABTag);

                                            if (!simpleDataTypes.Contains(dataType) && !rockwellDataTypeDic.ContainsKey(dataType))
                                            {
                                                var varTagTypeAndDataType = GetTagTypeAndDataTypesFromData(rSLogixTag.Datas, rockwellDataTypeDic);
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

        /// <summary>
        /// 处理RockwellABTagAlias变量
        /// </summary>
        /// <param name="rockwellABTagModels"></param>
        /// <param name="rockwellABTagAlias"></param>
        /// <returns></returns>
        private void HandleRockwellABTagAlias(List<RockwellABTagModel> rockwellABTagModels, List<RockwellABTagAlias> rockwellABTagAlias)
        {
            // Indexes tags by full name; ToDictionary throws on two tags with the same full name,
            // which would end the whole import here.
            var rockwellABTagModelDic = rockwellABTagModels.ToDictionary(x => x.Name);
            foreach (var alias in rockwellABTagAlias)
            {
                // Targets are matched by exact whole name, so an alias pointing at a member path
                // such as "Tag.Member" or at a missing tag adds nothing.
                if (rockwellABTagModelDic.ContainsKey(alias.AliasFor))
                {
                    var tag = rockwellABTagModelDic[alias.AliasFor];
                    // The alias becomes an ordinary tag with its own name and the target's type
                    // and dimensions.
                    var modifiedTag = new RockwellABTagModel(alias.Name, tag.DataType, tag.Dimensions);
                    rockwellABTagModels.Add(modifiedTag);
                    // Adding the new tag to the index lets a later alias point at this alias; list
                    // order matters, so if A aliases B and C aliases A, C resolves only when A
                    // comes first.
                    rockwellABTagModelDic.Add(modifiedTag.Name, modifiedTag);
                }
            }
        }

        #endregion



        #region convert AB-ABTagModels and return FRedux MultiAdresses and Variables


        /// <summary>
        /// 转换结构体
        /// </summary>
        /// <param name="rockwellABDataTypes"></param>
        /// <param name="typeNamePinyinNameDic"></param>
        /// <returns></returns>
        private List<CustomTypeDTO> ConvertToCustomTypes(List<RockwellABDataTypeModel> rockwellABDataTypes, Dictionary<string, string> typeNamePinyinNameDic)
        {
            // Every type name passed in must be a key of typeNamePinyinNameDic, or the indexer in
            // the initializer throws KeyNotFoundException.
            var customTypes = new List<CustomTypeDTO>();
            //引用类型转换处理

            foreach (var rockwellABDataType in rockwellABDataTypes)
            {
                // Name is taken from the mapping, while DisplayName keeps the controller type
                // name.
                var customType = new CustomTypeDTO()
                {
                    Name = typeNamePinyinNameDic[rockwellABDataType.Name],
                    DisplayName = rockwellABDataType.Name,
                    CustomTypeCategory = CustomTypeCategory.Struct,
                    CustomTypeItems = new List<CustomTypeItemDTO>(),
                    CreatedTime = DateTime.UtcNow,
                    LastUpdatedTime = DateTime.UtcNow
                };

                // Meant to track member names already used in this type.
                var customTypeItemNames = new Dictionary<string, int>();


                //处理每个成员
                foreach (var rockwellABDataTypeMember in rockwellABDataType.Members)
                {
                    // Both stay at their defaults unless a branch below sets them.
                    bool canConvert = false;
                    string memberRealDataTypeName = string.Empty;

                    //处理String 类型

                    if (rockwellABDataType.IsStringFamily)
                    {
                        //特殊处理：（String类型下子成员DATA类型的真正最大长度定义在Dimensions属性里）                    // 
                        canConvert = true;

                        (memberRealDataTypeName, _) = GetStringFamilyMemberRealType(rockwellABDataTypeMember.Name, rockwellABDataTypeMember.DataType, rockwellABDataTypeMember.Dimensions);
                        //更新真正的数据数据类型，同时在CommonVariableTag处理相应的问题
                        if (rockwellABDataTypeMember.DataType != memberRealDataTypeName)
                        {
                            // The member's DataType is rewritten in place on the shared model
                            // object, so the new type is also seen by anything else holding the
                            // same dictionary.
                            rockwellABDataTypeMember.DataType = memberRealDataTypeName;
                        }
                    }
                    else
                    {
                        (canConvert, memberRealDataTypeName, _, _, _) = GetRealTypeAndArrProperty(rockwellABDataTypeMember.Name, rockwellABDataTypeMember.DataType, rockwellABDataTypeMember.Dimensions);
                    }
                    PLCBasicDataType simpleDataType = PLCBasicDataType.UNDEFINE;
                    string pinyinName = null;
                    // A member type counts as resolvable when it names a mapped structure or
                    // parses as a PLCBasicDataType.
                    if (canConvert)
                    {
                        if (!string.IsNullOrEmpty(memberRealDataTypeName))
                        {
                            //If it is a now refrence type (PLCBasicDataType"" or Struct)
                            if (typeNamePinyinNameDic.TryGetValue(memberRealDataTypeName, out pinyinName) || System.Enum.TryParse(memberRealDataTypeName, out simpleDataType))
                            {
                                var customTypeItemName = rockwellABDataTypeMember.Name;
                            }
                        }

                    }

                }
                // Only types with items are returned; for the rest the name is taken out of
                // typeNamePinyinNameDic, so later lookups through the map, such as in
                // ConvertToDataVariables, no longer find them.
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

        /// <summary>
        /// Applies the string-family rewrite to every member in place. It returns nothing and needs
        /// the same model objects that ABCompact later reads from the dictionary.
        /// </summary>
        private void SetConvertDataTypes(List<RockwellABDataTypeModel> rockwellABDataTypes)
        {
            var customTypes = new List<CustomTypeDTO>();
            //引用类型转换处理

            foreach (var rockwellABDataType in rockwellABDataTypes)
            {
                //处理每个成员
                foreach (var rockwellABDataTypeMember in rockwellABDataType.Members)
                {
                    // Members of non-string types are left untouched.
                    string memberRealDataTypeName = string.Empty;

                    //处理String 类型
                    if (rockwellABDataType.IsStringFamily)
                    {
                        //特殊处理：（String类型下子成员DATA类型的真正最大长度定义在Dimensions属性里）                    // 

                        (memberRealDataTypeName, _) = GetStringFamilyMemberRealType(rockwellABDataTypeMember.Name, rockwellABDataTypeMember.DataType, rockwellABDataTypeMember.Dimensions);
                        //更新真正的数据数据类型，同时在CommonVariableTag处理相应的问题
                        if (rockwellABDataTypeMember.DataType != memberRealDataTypeName)
                        {
                            // For string-family types only the DATA member changes, to the string
                            // keyword. A second run leaves it as is, since
                            // GetStringFamilyMemberRealType returns the same type.
                            rockwellABDataTypeMember.DataType = memberRealDataTypeName;
                            // IsDatd tells ABCompact to give this member a fixed StringLength of
                            // 81 and to stop expanding it, even if its type names a dictionary
                            // entry.
                            rockwellABDataTypeMember.IsDatd = true;
                        }
                    }
                }
            }
        }


        #region 转换为String Family调整后的DataType和Dimensions属性
        /// <summary>
        /// 转换为String Family调整后的DataType和Dimensions属性
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataType"></param>
        /// <param name="dimension"></param>
        /// <returns></returns>
        private (string realType, Int32? realStringDataLength) GetStringFamilyMemberRealType(string name, string dataType, string dimension)
        {
            // Only a member named DATA is treated as the string payload; every other member keeps
            // its type and gets a null length.
            if (name == StringFamilyMemberDATA)
            {
                //特殊处理，从定义的Dimension属性获取，并将数据类型置为'STRING'
                var realStringMaxLength = 82;
                //设置长度，默认值为82
                int dataLength;
                // Length rules: "82" gives 82, "300" gives 256, "0" or "-5" also give 256, and
                // text that doesn't parse, including null, keeps the default 82.
                if (int.TryParse(dimension, out dataLength))
                {
                    if (dataLength > 0 && dataLength <= 256)
                    {
                        realStringMaxLength = dataLength;
                    }
                    else
                    {
                        realStringMaxLength = 256;
                    }
                }

                // DATA's type becomes the string keyword, whatever its declared element type was.
                return (StructVariableTagUtility.KeywordString, realStringMaxLength);
            }
            else
            {
                // default here is a null Int32?.
                return (dataType,default);
            }
        }

        /// <summary>
        /// 数据类型转换
        /// </summary>
        /// <param name="name"></param>
        /// <param name="dataType"></param>
        /// <param name="dimension"></param>
        /// <returns></returns>
        private (bool canConvert, string realDataTypeName, List<ArrayDimInfo> realDimensionsInfo, Int32? realStringDataLength, string converFromKeyWord)
            GetRealTypeAndArrProperty(string name, string dataType, string dimension)
        {
            // Stays null for scalars; a list only for real array dimensions.
            List<ArrayDimInfo> realDimensionsInfo = null;

            // Never set in this method, so callers always get null for the string length.
            Int32? realStringDataLength = null;
            // Stays empty unless the type was renamed from the date-and-time keyword; otherwise it
            // records the original keyword.
            string converFromKeyWord = string.Empty;
            //可以实施转换（仅仅针对这些需要判定是否是USR引用类型的转换）
            bool canConvert = true;

            //排除某些不支持的数据类型
            if (string.IsNullOrWhiteSpace(name) || string.IsNullOrWhiteSpace(dataType)
                 || StructVariableTagUtility.NotSupportDataType.Contains(dataType)
               )
            {
                // Blank names or types and types listed in NotSupportDataType cannot be converted;
                // no type mapping or dimension parsing is done for them.
                canConvert = false;
            }
            else
            {
                //确定日期和时间的真正类型 公共时间数据类型统一采用DateTime，在高级表达式中进行额外的处理
                if (StructVariableTagUtility.KeywordDateAndTime.Equals(dataType))
                {
                    converFromKeyWord = StructVariableTagUtility.KeywordDateAndTime;
                    // Date-and-time is reported as the common DateTime keyword, and
                    // converFromKeyWord keeps the original for later handling.
                    dataType = StructVariableTagUtility.KeywordDateTime;
                }
                else if (dataType == StructVariableTagUtility.KeywordString)
                {
                    // The string keyword is mapped to the STRING structure name, so string tags
                    // resolve against the synthetic STRING layout.
                    dataType = TypeUDTString;
                }
                else if (dataType == StructVariableTagUtility.KeywordBit)
                {
                    // The bit keyword is reported as BOOL.
                    dataType = PLCBasicDataType.BOOL.ToString();
                }


                #region 判定是否是数组类型
                //判定是否是数组类型
                if (!string.IsNullOrWhiteSpace(dimension) && dimension != "0")
                {
                    realDimensionsInfo = new List<ArrayDimInfo>();
                    dimension = dimension.Trim();
                    // Commas win over spaces as separator: "10,5" and "10 5" both give [0..9] and
                    // [0..4].
                    var splitStr = dimension.Contains(",") ? ',' : ' ';
                    foreach (var dim in dimension.Split(splitStr))
                    {
                        // Each size must be a positive integer. An empty field from doubled
                        // separators, or a value such as "x" or "0", marks the whole type as not
                        // convertible.
                        if (int.TryParse(dim, out var value) && value > 0)
                        {
                            var eachArrayDimInfo = new ArrayDimInfo()
                            {
                                ArrStart = 0,
                                ArrEnd = value - 1
                            };
                            realDimensionsInfo.Add(eachArrayDimInfo);
                        }
                        else
                        {
                            // The loop keeps going after a bad entry, so good sizes are still
                            // added: "3,x" returns one range [0..2] with canConvert false.
                            canConvert = false;
                        }
                    }
                }
                #endregion
            }
            // The type returned is the possibly remapped name, not the original argument.
            return (canConvert, dataType, realDimensionsInfo, realStringDataLength,converFromKeyWord);
        }
        #endregion

        /// <summary>
        /// 将正确的变量类型相关内容转换为FRedux的标签
        /// </summary>
        /// <param name="rockwellABTagModels"></param>
        /// <param name="typeNamePinyinNameDic"></param>
        /// <returns></returns>
        private List<DataVariableDTO> ConvertToDataVariables(List<RockwellABTagModel> rockwellABTagModels, Dictionary<string, string> typeNamePinyinNameDic)
        {
            // The list is returned as created.
            List<DataVariableDTO> dataVariables = new List<DataVariableDTO>();
            // Meant to count repeated variable names.
            var variableNames = new Dictionary<string, int>();
            if (rockwellABTagModels != null && rockwellABTagModels.Count() > 0)
            {
                foreach (var rockwellABTagModel in rockwellABTagModels)
                {
                    // Each tag goes through the same normalisation as structure members: keyword
                    // remapping and dimension parsing.
                    var (canConvert, dataTypeName, realDimensionsInfo, realStringDataLength, converFromKeyWord) = GetRealTypeAndArrProperty(rockwellABTagModel.Name, rockwellABTagModel.DataType, rockwellABTagModel.Dimensions);


                    PLCBasicDataType simpleDataType = PLCBasicDataType.UNDEFINE;
                    string pinyinName = null;
                    if (canConvert)
                    {
                        if (!string.IsNullOrEmpty(dataTypeName))
                        {
                            //If it is a now refrence type (PLCBasicDataType"" or Struct)
                            if (!typeNamePinyinNameDic.TryGetValue(dataTypeName, out pinyinName))
                            {
                                // On a failed parse Enum.TryParse sets simpleDataType to the
                                // enum's default value.
                                System.Enum.TryParse(dataTypeName, out simpleDataType);
                            }
                        }

                    }
                }
            }

            return dataVariables;
        }

        /// <summary>
        /// 根据结构体定义递归生成子变量节点
        /// </summary>
        /// <param name="DataType"></param>
        /// <param name="keyValuePairs"></param>
        /// <returns></returns>
        private List<VariableTagNode> ABCompact(string DataType, Dictionary<string, RockwellABDataTypeModel> keyValuePairs)
        {
            List<VariableTagNode> variableTagNodes = new List<VariableTagNode>();
            // DataType must be a key of the dictionary, or the indexer throws; both callers check
            // ContainsKey before calling. Recursion follows the nesting of member types, so it
            // ends only if no type contains itself directly or through other types.
            foreach (var dataTypeMember in keyValuePairs[DataType].Members)
            {
                VariableTagNode variableTagNode = new VariableTagNode();
                variableTagNode.Name = dataTypeMember.Name;
                // Fresh lists per node, so leaves always have empty rather than null collections.
                variableTagNode.ArrayDims = new List<ArrayDimInfo>();
                variableTagNode.SubVariableTags = new List<VariableTagNode>();

                if (!string.IsNullOrEmpty(dataTypeMember.Dimensions))
                {
                    // Dimensions split on single spaces, as in ConvertVariables; a comma-separated
                    // or non-numeric value throws FormatException, which propagates to the per-tag
                    // catch there and drops the whole top-level tag.
                    var strDimensions = dataTypeMember.Dimensions.Split(new char[] { ' ' });
                    // String DATA members skip the array handling: they get no ArrayDims, only the
                    // fixed length below.
                    if (!dataTypeMember.IsDatd)
                    {
                        for (int i = 0; i < strDimensions.Length; i++)
                        {
                            ArrayDimInfo eachArrayDimInfo = new ArrayDimInfo();
                            eachArrayDimInfo.ArrStart = 0;
                            eachArrayDimInfo.ArrEnd = (Convert.ToInt32(strDimensions[i]) - 1);
                            variableTagNode.ArrayDims.Add(eachArrayDimInfo);
                        }

                        // Like top-level tags, StringLength takes the first dimension: "4 2" gives
                        // ranges [0..3],[0..1] and StringLength 4.
                        variableTagNode.StringLength = Convert.ToInt32(strDimensions[0].ToString());
                    }
                    else
                    {
                        // The STRING DATA member with dimension "82" ends up here with
                        // StringLength 81 and no array ranges.
                        variableTagNode.StringLength = 81;
                    }
                }
                else
                {
                    // -1 marks a member without dimensions, such as LEN in STRING.
                    variableTagNode.StringLength = -1;
                }

                // A member typed as a known structure becomes a branch with empty DataType and its
                // own children, unless IsDatd keeps it as a typed leaf.
                if (!simpleDataTypes.Contains(dataTypeMember.DataType) && keyValuePairs.ContainsKey(dataTypeMember.DataType))
                {
                    if (!dataTypeMember.IsDatd)
                    {
                        variableTagNode.DataType = "";
                        // Recursion uses the same dictionary, so nested members see the same DATA
                        // rewrites.
                        List<VariableTagNode> subVariableTagNodes = ABCompact(dataTypeMember.DataType, keyValuePairs);
                        variableTagNode.SubVariableTags = subVariableTagNodes;
                    }
                    else
                    {
                        variableTagNode.DataType = dataTypeMember.DataType;
                    }
                }
                else
                {
                    // Basic or unknown member types become leaves and keep their type name.
                    variableTagNode.DataType = dataTypeMember.DataType;
                }
                variableTagNodes.Add(variableTagNode);
            }
            // Nodes keep the order of Members: scalars, then arrays, then nested structures for
            // layouts learned from tag data.
            return variableTagNodes;
        }

        #endregion

        #region   initial RockwellABDataTypes Mapping
        /// <summary>
        /// key是变量逻辑属性筛选出变量的数据类型，Value是变量属性keys和变量的真实数据类型
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> ABComact { get; set; }

        /// <summary>
        /// ABCompact初始化
        /// </summary>
        public void ABComactDataTypeInit()
        {
            // ABComact has no initializer here, so it must be set before this method runs or the
            // first Add throws. Every key is added with Add, so a second call throws on the first
            // duplicate key.
            Dictionary<string, string> dataTypes = new Dictionary<string, string>();

            // Each table maps a member name to a type name from simpleDataTypes.
            dataTypes.Add("Filter0OffOn_0", "BOOL");
            dataTypes.Add("Filter0OffOn_1", "BOOL");
            dataTypes.Add("Filter0OffOn_2", "BOOL");
            dataTypes.Add("Filter0OffOn_3", "BOOL");
            dataTypes.Add("Filter0OnOff_4", "BOOL");
            dataTypes.Add("Filter0OnOff_5", "BOOL");
            dataTypes.Add("Filter0OnOff_6", "BOOL");
            dataTypes.Add("Filter0OnOff_7", "BOOL");
            dataTypes.Add("Filter1OffOn_0", "BOOL");
            dataTypes.Add("Filter1OffOn_1", "BOOL");
            dataTypes.Add("Filter1OffOn_2", "BOOL");
            dataTypes.Add("Filter1OffOn_3", "BOOL");
            dataTypes.Add("Filter1OnOff_4", "BOOL");
            dataTypes.Add("Filter1OnOff_5", "BOOL");
            dataTypes.Add("Filter1OnOff_6", "BOOL");

            // Keys have the form AB:<module>:<C|I|O>:0, matching the configuration, input and
            // output suffixes used for module tags.
            ABComact.Add("AB:Embedded_DiscreteIO1:C:0", dataTypes);

            dataTypes = new Dictionary<string, string>();
            dataTypes.Add("Fault", "DINT");
            dataTypes.Add("Data", "INT");
            dataTypes.Add("Readback", "INT");
            // The input table for this module is registered here with Fault, Data and Readback.
            ABComact.Add("AB:Embedded_DiscreteIO1:I:0", dataTypes);

            dataTypes = new Dictionary<string, string>();
            dataTypes.Add("Data", "INT");
            // The key was added just above, so this guard is false and the Data-only table is
            // discarded.
            if (!ABComact.ContainsKey("AB:Embedded_DiscreteIO1:I:0"))
                ABComact.Add("AB:Embedded_DiscreteIO1:I:0", dataTypes);

            dataTypes = new Dictionary<string, string>();
            dataTypes.Add("Data", "INT");
            // The output table holds a single INT member.
            ABComact.Add("AB:Embedded_DiscreteIO1:O:0", dataTypes);

            // A new table for the analog configuration; members are added per channel in the order
            // listed.
            dataTypes = new Dictionary<string, string>();
            dataTypes.Add("RealTimeSample", "INT");
            dataTypes.Add("TimestampEn", "BOOL");


            // Channels 0 to 3 repeat the same group of filter, wiring, alarm, range and format
            // members.
            dataTypes.Add("Ch0InputFilter_0", "BOOL");
            dataTypes.Add("Ch0InputFilter_1", "BOOL");
            dataTypes.Add("Ch0InputFilter_2", "BOOL");
            dataTypes.Add("Ch0InputFilter_3", "BOOL");
            dataTypes.Add("Ch0DisableCJCompensation", "BOOL");
            dataTypes.Add("Ch0OpenWire_5", "BOOL");
            dataTypes.Add("Ch0OpenWire_6", "BOOL");
            dataTypes.Add("Ch0OpenWireEn", "BOOL");
            dataTypes.Add("Ch0AlarmLatchEn", "BOOL");
            dataTypes.Add("Ch0AlarmEn", "BOOL");
            dataTypes.Add("Ch0InputEn", "BOOL");
            dataTypes.Add("Ch0InputRange", "SINT");


            dataTypes.Add("Ch0InputDataFormat_0", "BOOL");
            dataTypes.Add("Ch0InputDataFormat_1", "BOOL");
            dataTypes.Add("Ch0InputDataFormat_2", "BOOL");
            dataTypes.Add("Ch0TempUnits", "BOOL");
            // Only channels 0 and 2 have the RTD measurement-type members.
            dataTypes.Add("Ch0RTD_ResistanceMeasType_6", "BOOL");
            dataTypes.Add("Ch0RTD_ResistanceMeasType_7", "BOOL");
            dataTypes.Add("Ch0HAlarmLimit", "INT");
            dataTypes.Add("Ch0LAlarmLimit", "INT");
            dataTypes.Add("Ch0AlarmDeadband", "INT");
            dataTypes.Add("Ch1InputFilter_0", "BOOL");
            dataTypes.Add("Ch1InputFilter_1", "BOOL");
            dataTypes.Add("Ch1InputFilter_2", "BOOL");
            dataTypes.Add("Ch1InputFilter_3", "BOOL");
            dataTypes.Add("Ch1DisableCJCompensation", "BOOL");
            dataTypes.Add("Ch1OpenWire_5", "BOOL");
            dataTypes.Add("Ch1OpenWire_6", "BOOL");
            dataTypes.Add("Ch1OpenWireEn", "BOOL");
            dataTypes.Add("Ch1AlarmLatchEn", "BOOL");
            dataTypes.Add("Ch1AlarmEn", "BOOL");
            dataTypes.Add("Ch1InputEn", "BOOL");
            dataTypes.Add("Ch1InputRange", "SINT");
            dataTypes.Add("Ch1InputDataFormat_0", "BOOL");
            dataTypes.Add("Ch1InputDataFormat_1", "BOOL");
            dataTypes.Add("Ch1InputDataFormat_2", "BOOL");
            dataTypes.Add("Ch1TempUnits", "BOOL");
            dataTypes.Add("Ch1HAlarmLimit", "INT");
            dataTypes.Add("Ch1LAlarmLimit", "INT");
            dataTypes.Add("Ch1AlarmDeadband", "INT");
            dataTypes.Add("Ch2InputFilter_0", "BOOL");
            dataTypes.Add("Ch2InputFilter_1", "BOOL");
            dataTypes.Add("Ch2InputFilter_2", "BOOL");
            dataTypes.Add("Ch2InputFilter_3", "BOOL");
            dataTypes.Add("Ch2DisableCJCompensation", "BOOL");
            dataTypes.Add("Ch2OpenWire_5", "BOOL");
            dataTypes.Add("Ch2OpenWire_6", "BOOL");
            dataTypes.Add("Ch2OpenWireEn", "BOOL");
            dataTypes.Add("Ch2AlarmLatchEn", "BOOL");
            dataTypes.Add("Ch2AlarmEn", "BOOL");
            dataTypes.Add("Ch2InputEn", "BOOL");
            dataTypes.Add("Ch2InputRange", "SINT");
            dataTypes.Add("Ch2InputDataFormat_0", "BOOL");
            dataTypes.Add("Ch2InputDataFormat_1", "BOOL");
            dataTypes.Add("Ch2InputDataFormat_2", "BOOL");
            dataTypes.Add("Ch2TempUnits", "BOOL");
            dataTypes.Add("Ch2RTD_ResistanceMeasType_6", "BOOL");
            dataTypes.Add("Ch2RTD_ResistanceMeasType_7", "BOOL");
            dataTypes.Add("Ch2HAlarmLimit", "INT");
            dataTypes.Add("Ch2LAlarmLimit", "INT");
            dataTypes.Add("Ch2AlarmDeadband", "INT");
            dataTypes.Add("Ch3InputFilter_0", "BOOL");
            dataTypes.Add("Ch3InputFilter_1", "BOOL");
            dataTypes.Add("Ch3InputFilter_2", "BOOL");
            dataTypes.Add("Ch3InputFilter_3", "BOOL");
            dataTypes.Add("Ch3DisableCJCompensation", "BOOL");
            dataTypes.Add("Ch3OpenWire_5", "BOOL");
            dataTypes.Add("Ch3OpenWire_6", "BOOL");
            dataTypes.Add("Ch3OpenWireEn", "BOOL");
            dataTypes.Add("Ch3AlarmLatchEn", "BOOL");
            dataTypes.Add("Ch3AlarmEn", "BOOL");
            dataTypes.Add("Ch3InputEn", "BOOL");
            dataTypes.Add("Ch3InputRange", "SINT");
            dataTypes.Add("Ch3InputDataFormat_0", "BOOL");
            dataTypes.Add("Ch3InputDataFormat_1", "BOOL");
            dataTypes.Add("Ch3InputDataFormat_2", "BOOL");
            dataTypes.Add("Ch3TempUnits", "BOOL");
            dataTypes.Add("Ch3HAlarmLimit", "INT");
            dataTypes.Add("Ch3LAlarmLimit", "INT");
            dataTypes.Add("Ch3AlarmDeadband", "INT");
            // Module-wide members, then output settings for channels 0 and 1 only.
            dataTypes.Add("CJTempUnits", "BOOL");
            dataTypes.Add("CJWeightedProfile", "BOOL");
            dataTypes.Add("CyclicCalibrationEn", "BOOL");
            dataTypes.Add("UpdateCJCompensationEn", "BOOL");
            dataTypes.Add("Ch0LimitAlarmLatchEn", "BOOL");
            dataTypes.Add("Ch0OutputEn", "BOOL");
            dataTypes.Add("Ch0OutputRangeType", "SINT");
            dataTypes.Add("Ch0OutputDataFormat", "SINT");
            dataTypes.Add("Ch0HClampValue", "INT");
            dataTypes.Add("Ch0LClampValue", "INT");
            dataTypes.Add("Ch1LimitAlarmLatchEn", "BOOL");
            dataTypes.Add("Ch1OutputEn", "BOOL");
            dataTypes.Add("Ch1OutputRangeType", "SINT");
            dataTypes.Add("Ch1OutputDataFormat", "SINT");
            dataTypes.Add("Ch1HClampValue", "INT");
            dataTypes.Add("Ch1LClampValue", "INT");



            // Registered after all members are added, since the dictionary object is stored by
            // reference.
            ABComact.Add("AB:Embedded_AnalogIO1:C:0", dataTypes);

            // Input table: fault word, data for channels 0 to 3, status bits, then readback and
            // output status for channels 0 and 1.
            dataTypes = new Dictionary<string, string>();
            dataTypes.Add("Fault", "DINT");
            dataTypes.Add("Ch0Data", "INT");
            dataTypes.Add("Ch1Data", "INT");
            dataTypes.Add("Ch2Data", "INT");
            dataTypes.Add("Ch3Data", "INT");
            dataTypes.Add("RealTimeSample", "INT");


            dataTypes.Add("Ch0InputError", "BOOL");
            dataTypes.Add("Ch1InputError", "BOOL");
            dataTypes.Add("Ch2InputError", "BOOL");
            dataTypes.Add("Ch3InputError", "BOOL");
            dataTypes.Add("CJCError", "BOOL");
            dataTypes.Add("Ch0InputOpenWire", "BOOL");
            dataTypes.Add("Ch1InputOpenWire", "BOOL");
            dataTypes.Add("Ch2InputOpenWire", "BOOL");
            dataTypes.Add("Ch3InputOpenWire", "BOOL");
            dataTypes.Add("CJCOpenWire", "BOOL");
            dataTypes.Add("CJCOverrange", "BOOL");
            dataTypes.Add("CJCUnderrange", "BOOL");
            dataTypes.Add("Ch0InputOverrange", "BOOL");
            dataTypes.Add("Ch0InputUnderrange", "BOOL");
            dataTypes.Add("Ch0HAlarm", "BOOL");
            dataTypes.Add("Ch0LAlarm", "BOOL");
            dataTypes.Add("Ch1InputOverrange", "BOOL");
            dataTypes.Add("Ch1InputUnderrange", "BOOL");
            dataTypes.Add("Ch1HAlarm", "BOOL");
            dataTypes.Add("Ch1LAlarm", "BOOL");
            dataTypes.Add("Ch2InputOverrange", "BOOL");
            dataTypes.Add("Ch2InputUnderrange", "BOOL");
            dataTypes.Add("Ch2HAlarm", "BOOL");
            dataTypes.Add("Ch2LAlarm", "BOOL");
            dataTypes.Add("Ch3InputOverrange", "BOOL");
            dataTypes.Add("Ch3InputUnderrange", "BOOL");
            dataTypes.Add("Ch3HAlarm", "BOOL");
            dataTypes.Add("Ch3LAlarm", "BOOL");
            dataTypes.Add("CJData", "INT");
            dataTypes.Add("Ch0Readback", "INT");
            dataTypes.Add("Ch1Readback", "INT");
            dataTypes.Add("Ch0OutputFault", "BOOL");
            dataTypes.Add("Ch1OutputFault", "BOOL");
            dataTypes.Add("Ch0OutputOverrange", "BOOL");
            dataTypes.Add("Ch0OutputUnderrange", "BOOL");
            dataTypes.Add("Ch1OutputOverrange", "BOOL");
            dataTypes.Add("Ch1OutputUnderrange", "BOOL");
            // Key ends in :I:0 and holds the input layout.
            ABComact.Add("AB:Embedded_AnalogIO1:I:0", dataTypes);

            // Output table: data for channels 0 and 1 and unlatch bits for the alarms and limits.
            dataTypes = new Dictionary<string, string>();
            dataTypes.Add("Ch0Data", "INT");
            dataTypes.Add("Ch1Data", "INT");
            dataTypes.Add("Ch0HAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch0LAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch1HAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch1LAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch2HAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch2LAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch3HAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch3LAlarmUnlatch", "BOOL");
            dataTypes.Add("Ch0HLimitUnlatch", "BOOL");
            dataTypes.Add("Ch0LLimitUnlatch", "BOOL");
            dataTypes.Add("Ch1HLimitUnlatch", "BOOL");
            dataTypes.Add("Ch1LLimitUnlatch", "BOOL");

            // Key ends in :O:0 and holds the output layout.
            ABComact.Add("AB:Embedded_AnalogIO1:O:0", dataTypes);

            // The counter's configuration table has one INT member.
            dataTypes = new Dictionary<string, string>();
            dataTypes.Add("Data", "INT");
            ABComact.Add("AB:Embedded_HSC1:C:0", dataTypes);

        }

        #endregion

        internal List<string[]> ReadTextFieParserTag(string projectFileName)
        {
            // One string array per CSV record, in file order; records keep their own field counts.
            List<string[]> csvData = new List<string[]>();
            // Encoding.Default is the system ANSI code page on .NET Framework and UTF-8 on .NET
            // Core and later, so non-ASCII comments read differently depending on the runtime.
            using (TextFieldParser csvReader = new TextFieldParser(projectFileName, System.Text.Encoding.Default))
            {
                csvReader.TextFieldType = FieldType.Delimited;
                // Comma-delimited; TextFieldParser handles quoted fields and skips blank lines.
                csvReader.SetDelimiters(new string[] { "," });

                // Reads until the end of the file; a malformed line raises MalformedLineException,
                // which is not caught here.
                while (!csvReader.EndOfData)
                {
                    string[] fieldData = csvReader.ReadFields();

                    csvData.Add(fieldData);
                }
            }

            return csvData;
        }

        internal List<ABCompactInfo> CsvConvertVariables(List<string[]> csvData)
        {

            // Matches a bracketed integer, such as "[10]" in "INT[10]", with the number in group
            // 1.
            string patterdString = @"\[(\d+)\]";

            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(patterdString);

            List<ABCompactInfo> variables = new List<ABCompactInfo>();

            // Rows are taken by position, so the CSV layout decides which index holds the first
            // tag.
            for (int ii = 0; ii < csvData.Count; ii++)
            {
                // Reset for each row, so array flags and lengths never carry over from the row
                // before.
                int length = 0;
                bool isArrary = false;
                string dataType = "";
                string[] csvStr = csvData[ii];

                // Rows 0 to 6 are never read. From row 7 on, fields 2, 3 and 4 hold name, comment
                // and type; a row with fewer than five fields throws IndexOutOfRangeException,
                // which is not caught.
                if (ii >= 7)
                {
                    ABCompactInfo info = new ABCompactInfo();
                    info.Name = csvStr[2];
                    info.Comment = csvStr[3];
                    string oldDataType = csvStr[4];

                    dataType = oldDataType;
                    if (System.Text.RegularExpressions.Regex.IsMatch(oldDataType, patterdString))
                    {
                        // Removes every bracket group: "INT[10]" becomes "INT", and "INT[2][3]"
                        // becomes "INT".
                        dataType = System.Text.RegularExpressions.Regex.Replace(oldDataType, patterdString, "");
                        // Each match overwrites length, so the last bracket decides it: "INT[10]"
                        // gives 9, "INT[2][3]" gives 2.
                        foreach (System.Text.RegularExpressions.Match m in reg.Matches(oldDataType))

                            length = Convert.ToInt32(m.Groups[1].Value) - 1;

                        // Set whenever any bracket is present, even "[0]", which gives a length of
                        // -1.
                        isArrary = true;

                    }

                    info.DataType = dataType;
                    // Only basic types are kept; structure, STRING and other types are dropped, so
                    // CSV entries never have sub-variables.
                    if (!string.IsNullOrEmpty(info.DataType) && simpleDataTypes.Contains(info.DataType))
                    {
                        info.ArrayDims = new List<ArrayDimInfo>();
                        

                        // StringLength carries the upper array bound: "INT[10]" gives 9.
                        info.StringLength = length;
                        if (info.StringLength==0)
                        {
                            // A length of 0, meaning a scalar or a one-element array like
                            // "INT[1]", becomes -1, the same marker ConvertVariables uses for
                            // scalars.
                            info.StringLength = info.StringLength-1;
                        }

                        if (isArrary)
                        {
                            // A single zero-based range is built: "INT[10]" gives [0..9], and
                            // "INT[2][3]" becomes one range [0..2] rather than two dimensions.
                            ArrayDimInfo arrayDimInfo = new ArrayDimInfo();
                            arrayDimInfo.ArrStart = 0;
                            arrayDimInfo.ArrEnd = length;
                            // Replaces the empty list set above, so non-array rows keep an empty
                            // ArrayDims.
                            info.ArrayDims = new List<ArrayDimInfo>();
                            info.ArrayDims.Add(arrayDimInfo);
                        }

                        info.SubVariableTags = new List<VariableTagNode>();
                        // Entries keep the order of the CSV rows.
                        variables.Add(info);
                    }




                }

            }
            // Empty when the data has seven or fewer rows or none of its types are basic.
            return variables;
        }



        // Basic PLC data types
        private readonly List<string> simpleDataTypes = new List<string>(){
            "BOOL",
            "DINT",
            "INT",
            "LINT",
            "LREAL",
            "REAL",
            "SINT",
            "UDINT",
            "UINT",
            "ULINT",
            "USINT"};


    }

}
