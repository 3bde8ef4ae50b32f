/*
 * Converts an exported controller tag file into a tree of groups and variable nodes for importing
 * tags. DeserializeFromXml reads the XML into an IconCipTagModel. ConvertVariables then passes
 * over the model four times: it creates controller groups, places controller variables in them,
 * creates "Program:" groups, and places program variables. Every placed variable becomes a
 * VariableTagNode. ParseDataTypeMembers expands that node recursively into children taken from the
 * model's data type members, or from function block parameters and local variables. Variables
 * whose type is neither a listed simple type nor defined in the model are dropped. Along the way
 * the walk rewrites parts of the model in place, for example BIT becomes BOOL.
 */
using FenviDor.HMIWizard;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
namespace FenviDor.Hmi.DeviceTag.IconCipImport.IconCipHelp
{
    /// <summary>
    /// The only instance state is the result list of the last conversion, and ConvertVariables
    /// replaces it on every call, so one instance can run several conversions in turn.
    /// </summary>
    public class IconCipCompactVarConver
    {
        /// <summary>
        /// Compared against upper-cased type names, so in the case-insensitive string checks
        /// "string" and "String" match as well.
        /// </summary>
        private const string TypeUDTString = "STRING";
        private const string StringFamilyMemberLEN = "LEN";
        private const string StringFamilyMemberDATA = "DATA";
        private const string KeywordStringFamily = "StringFamily";
        private const string KeywordFormatL5K = "L5K";
        private const string KeywordFormatString = "String";
        private const string KeywordFormatDecorated = "Decorated";
        private const string TagTypeAlias = "Alias";
        /// <summary>
        /// Any failure returns default(T), which is null for a reference type such as
        /// IconCipTagModel, and the cause is discarded. Failures include a missing or locked file,
        /// malformed XML, or XML that does not fit T's serialization attributes. Callers must check
        /// for null before converting.
        /// </summary>
        public T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                using (var sr = new StreamReader(filePath, Encoding.UTF8))
                using (var xmlReader = XmlReader.Create(sr, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
            catch { return default(T); }
        }
        #region 新代码
        /// <summary>
        /// Built-in type names that count as known without any definition in the model. Every type
        /// filter below matches against them ignoring case, so "dint" and "Real" are accepted.
        /// </summary>
        private readonly List<string> simpleDataTypes = new List<string>
        {
            "BOOL",
            "SINT",
            "INT",
            "DINT",
            "LINT",
            "REAL",
            "LREAL",
            "STRING",
            "USINT",
            "UINT",
            "UDINT",
            "ULINT",
             "WSTRING"
        };

        /// <summary>
        /// Result of the most recent ConvertVariables call. It is replaced rather than cleared, so
        /// a list returned by an earlier call keeps its contents.
        /// </summary>
        private List<IconCipCompactInfo> iconCipCompacts = new List<IconCipCompactInfo>();

        /// <summary>
        /// 开始转换
        /// </summary>
        /// <returns></returns>
        public List<IconCipCompactInfo> ConvertVariables(IconCipTagModel privalixTagModel)
        {
            // A fresh list per call stops groups from a previous conversion from being found by
            // name and reused.
            iconCipCompacts = new List<IconCipCompactInfo>();
            // ParseVariableTags only appends to the list it is given, so the list returned below
            // is exactly what the four passes built.
            ParseVariableTags(privalixTagModel, iconCipCompacts);
            return iconCipCompacts;
        }
        /// <summary>
        /// 解析变量标签
        /// </summary>
        /// <param name="privalixTagModel"></param>
        /// <param name="iconCipCompacts"></param>
        public void ParseVariableTags(IconCipTagModel privalixTagModel, List<IconCipCompactInfo> iconCipCompacts)
        {
            //优先添加变量组信息
            foreach (var iconVariable in privalixTagModel.Variable)
            {
                // First pass: creates one group per distinct GroupName before any variable is
                // placed, so the second pass can find every group by name. The first variable seen
                // in a group supplies that group's DataType and Comment. Later variables of the
                // same group leave them unchanged. The name match is exact and case-sensitive, so
                // "Motors" and "motors" give two groups.
                var compact = new IconCipCompactInfo();
                if (iconCipCompacts.FindIndex(x => x.Name == iconVariable.GroupName) == -1)
                {
                    compact = CreateCompactInfo(iconVariable.GroupName, iconVariable.DataType, iconVariable.Description);
                    compact.GroupName = iconVariable.GroupName;
                    // Controller-level groups are marked safety; the program groups made in the
                    // third pass get false.
                    compact.IsSafety = true;
                    iconCipCompacts.Add(compact);
                }
            }
            // Second pass: places each controller variable, in input order, as a node under the
            // group created above.
            foreach (var iconVariable in privalixTagModel.Variable)
            {
                int length = 0;
                // The rewrite works in any letter case and is made on the model object itself. The
                // type filters below therefore see BOOL, and the change stays in the model after
                // conversion.
                if (iconVariable.DataType.ToUpper() == "BIT")
                {
                    iconVariable.DataType = "BOOL";
                }
                // An exception anywhere in this block, such as a non-numeric Dimension, skips this
                // variable silently and the loop continues with the next one.
                try
                {
                    var compact = new IconCipCompactInfo();
                    // After the first pass this lookup finds the group built for this GroupName,
                    // so results accumulate in that shared group object.
                    int index = iconCipCompacts.FindIndex(x => x.Name == iconVariable.GroupName);
                    if (index == -1)
                    {
                        // Reached only when no group has this name. The group created here is not
                        // added to the list, and the variable is not placed.
                        compact = CreateCompactInfo(iconVariable.GroupName, iconVariable.DataType, iconVariable.Description);
                    }
                    else
                    {
                        compact = iconCipCompacts[index];
                        var arrayDimInfos = new List<ArrayDimInfo>();
                        // Dimension holds element counts separated by single spaces, and each
                        // count n becomes a zero-based range from 0 to n-1. For example, "3 4"
                        // gives [0..2] and [0..3], and "10" gives [0..9]. A single "0", null or an
                        // empty string gives a null list, which marks a scalar.
                        if (!string.IsNullOrEmpty(iconVariable.Dimension))
                        {
                            if (iconVariable.Dimension.Contains(' '))
                            {
                                var dims = iconVariable.Dimension.Split(' ');
                                for (int i = 0; i < dims.Length; i++)
                                {
                                    var arrayDimInfo = new ArrayDimInfo();
                                    arrayDimInfo.ArrStart = 0;
                                    arrayDimInfo.ArrEnd = Convert.ToInt32(dims[i]) - 1;
                                    arrayDimInfos.Add(arrayDimInfo);
                                }
                            }

                            else if (Convert.ToInt32(iconVariable.Dimension) == 0)
                            {
                                // A single count of zero means no array, so ArrayDims stays null,
                                // the same as with no Dimension at all.
                                arrayDimInfos = null;
                            }
                            else
                            {
                                var arrayDimInfo = new ArrayDimInfo();
                                arrayDimInfo.ArrStart = 0;
                                arrayDimInfo.ArrEnd = Convert.ToInt32(iconVariable.Dimension) - 1;
                                arrayDimInfos.Add(arrayDimInfo);
                            }
                        }
                        else
                        {
                            arrayDimInfos = null;
                        }
                        // STRING and WSTRING in any case get a fixed StringLength of 81; every
                        // other type keeps 0.
                        if (iconVariable.DataType.ToUpper() == TypeUDTString || iconVariable.DataType.ToUpper() == "WSTRING")
                        {
                            length = 81;
                        }
                        //为group添加变量信息
                        var variableTagNode = CreateVariableTagNode(iconVariable.Name, iconVariable.DataType, iconVariable.Description, arrayDimInfos, length, iconVariable.ExternalAccess);
                        // The node is kept only if its type passes one of three tests: defined in
                        // the model's DataTypes (exact name), listed in simpleDataTypes, or named
                        // by a UDFB (both ignoring case). Otherwise continue drops the node built
                        // above before it reaches the group.
                        if (privalixTagModel.IconCipTagDataTypes.FirstOrDefault(x => x.Name == iconVariable.DataType) == null
                            && simpleDataTypes.FirstOrDefault(x => x.ToUpper() == iconVariable.DataType.ToUpper()) == null
                            && privalixTagModel.UDFBs.FirstOrDefault(x => x.Name.ToUpper() == iconVariable.DataType.ToUpper()) == null)
                        {
                            continue;
                        }
                        else
                        {
                            variableTagNode.IsSafety = true;
                            // The node joins its group before its children are built. If the
                            // expansion below throws, the node stays in the group with only the
                            // children made up to that point.
                            compact.SubVariableTags.Add(variableTagNode);
                            // Fills the node's SubVariableTags from its structure or function
                            // block definition, passing the safety flag down to the direct
                            // children.
                            ParseDataTypeMembers(privalixTagModel, variableTagNode, true);
                        }
                    }

                }
                catch (Exception e) { }
            }
            // Third pass: creates a "Program:<name>" group, with an empty DataType and the
            // program's description, for each program that has at least one variable. A program
            // with an empty Variable array gets no group.
            foreach (var iconVariablePrograms in privalixTagModel.VariablePrograms)
            {
                //有变量进行转换
                if (iconVariablePrograms.Variable.Length > 0)
                {
                    // The "Program:" prefix keeps program groups apart from controller groups in
                    // the name lookups that follow.
                    string programName = "Program:" + iconVariablePrograms.Name;
                    var compact = new IconCipCompactInfo();
                    int index = iconCipCompacts.FindIndex(x => x.Name == programName);
                    if (index == -1)
                    {
                        compact = CreateCompactInfo(programName, "", iconVariablePrograms.Description);
                        compact.GroupName = programName;
                        // Program groups are non-safety, in contrast to the controller groups
                        // above.
                        compact.IsSafety = false;
                        iconCipCompacts.Add(compact);
                    }
                }

            }
            // Fourth pass: mirrors the second pass for program-scope variables and places each
            // under its program's group. The same length check as in the third pass ensures only
            // programs that received a group are visited.
            foreach (var iconVariablePrograms in privalixTagModel.VariablePrograms)
            {
                string programName = "Program:" + iconVariablePrograms.Name;
                //有变量进行转换
                if (iconVariablePrograms.Variable.Length > 0)
                {

                    foreach (var iconVariable in iconVariablePrograms.Variable)
                    {
                        int length = 0;
                        // BIT becomes BOOL on the model, exactly as for controller variables.
                        if (iconVariable.DataType.ToUpper() == "BIT")
                        {
                            iconVariable.DataType = "BOOL";
                        }
                        try
                        {
                            var compact = new IconCipCompactInfo();
                            // Finds the group created in the third pass from the same "Program:"
                            // name.
                            int index = iconCipCompacts.FindIndex(x => x.Name == programName);
                            if (index == -1)
                            {
                                compact = CreateCompactInfo(programName, iconVariable.DataType, iconVariable.Description);
                            }
                            else
                            {
                                compact = iconCipCompacts[index];
                                var arrayDimInfos = new List<ArrayDimInfo>();
                                if (!string.IsNullOrEmpty(iconVariable.Dimension))
                                {
                                    // Same dimension parsing as for controller variables: "2 8"
                                    // gives [0..1] and [0..7], and "0" or empty gives null.
                                    if (iconVariable.Dimension.Contains(' '))
                                    {
                                        var dims = iconVariable.Dimension.Split(' ');
                                        for (int i = 0; i < dims.Length; i++)
                                        {
                                            var arrayDimInfo = new ArrayDimInfo();
                                            arrayDimInfo.ArrStart = 0;
                                            arrayDimInfo.ArrEnd = Convert.ToInt32(dims[i]) - 1;
                                            arrayDimInfos.Add(arrayDimInfo);
                                        }
                                    }

                                    else if (Convert.ToInt32(iconVariable.Dimension) == 0)
                                    {
                                        arrayDimInfos = null;
                                    }
                                    else
                                    {
                                        var arrayDimInfo = new ArrayDimInfo();
                                        arrayDimInfo.ArrStart = 0;
                                        arrayDimInfo.ArrEnd = Convert.ToInt32(iconVariable.Dimension) - 1;
                                        arrayDimInfos.Add(arrayDimInfo);
                                    }
                                }
                                else
                                {
                                    arrayDimInfos = null;
                                }
                                if (iconVariable.DataType.ToUpper() == TypeUDTString || iconVariable.DataType.ToUpper() == "WSTRING")
                                {
                                    length = 81;
                                }
                                //添加program变量
                                var variableTagNode = CreateVariableTagNode(iconVariable.Name, iconVariable.DataType, iconVariable.Description, arrayDimInfos, length, iconVariable.ExternalAccess);
                                // Same three-source type filter as for controller variables; a
                                // variable of unknown type is skipped without a group entry.
                                if (privalixTagModel.IconCipTagDataTypes.FirstOrDefault(x => x.Name == iconVariable.DataType) == null
                            && simpleDataTypes.FirstOrDefault(x => x.ToUpper() == iconVariable.DataType.ToUpper()) == null
                            && privalixTagModel.UDFBs.FirstOrDefault(x => x.Name.ToUpper() == iconVariable.DataType.ToUpper()) == null)
                                {
                                    continue;
                                }
                                else
                                {
                                    // Program variables and their direct children are marked
                                    // non-safety.
                                    variableTagNode.IsSafety = false;
                                    compact.SubVariableTags.Add(variableTagNode);
                                    ParseDataTypeMembers(privalixTagModel, variableTagNode, false);
                                }
                            }

                        }
                        catch (Exception e) { }
                    }

                }
            }

        }
        /// <summary>
        /// Groups start with empty, non-null ArrayDims and SubVariableTags lists, so the passes can
        /// add children without null checks.
        /// </summary>
        private IconCipCompactInfo CreateCompactInfo(string name, string dataType, string description)
        {
            return new IconCipCompactInfo
            {
                Name = name,
                DataType = dataType,
                Comment = description,
                ArrayDims = new List<ArrayDimInfo>(),
                SubVariableTags = new List<VariableTagNode>()
            };
        }
        /// <summary>
        /// AccessRight is 1 only when externalAccess is exactly "Read Only", with the same case and
        /// spacing. Every other value, including null, "Read/Write" or "read only", gives 0.
        /// ArrayDims is stored as given, so a scalar keeps null, and SubVariableTags always starts
        /// empty.
        /// </summary>
        private VariableTagNode CreateVariableTagNode(string name, string dataType, string description, List<ArrayDimInfo> arrayDimInfos, int length, string externalAccess)
        {
            int accessRight = 0;
            if (!string.IsNullOrEmpty(externalAccess) && externalAccess == "Read Only")
            {
                accessRight = 1;
            }
            return new VariableTagNode
            {
                Name = name,
                AccessRight = accessRight,
                DataType = dataType,
                Comment = description,
                ArrayDims = arrayDimInfos,
                StringLength = length,
                SubVariableTags = new List<VariableTagNode>()
            };
        }

        /// <summary>
        /// Expands one node into child nodes. A type defined in the model's DataTypes takes
        /// precedence: its members become children and the method returns. Otherwise a UDFB with
        /// the same exact name contributes its parameters first, then its local variables. A type
        /// found in neither, such as DINT, leaves the node without children. Each child is expanded
        /// by a recursive call, so nested types become a tree built depth first.
        /// </summary>
        private void ParseDataTypeMembers(IconCipTagModel privalixTagModel,
            VariableTagNode variableTagNode, bool IsSafety)
        {
            // Exact, case-sensitive name match against the model's data type definitions.
            var IconCipTagDataType = privalixTagModel.IconCipTagDataTypes.FirstOrDefault(x =>
            x.Name == variableTagNode.DataType);
            if (IconCipTagDataType != null)
            {
                // A string type defined in the model is treated as a leaf: its length is set to 81
                // and its members are not turned into children. This comparison is case-sensitive.
                if (variableTagNode.DataType == "WSTRING" || variableTagNode.DataType == TypeUDTString)
                {
                    //字符串
                    if (variableTagNode.StringLength != 81)
                    {

                        variableTagNode.StringLength = 81;
                    }

                    return;
                }

                // Members are visited in file order, and each kept member becomes one child in
                // that order.
                foreach (var member in IconCipTagDataType.Members)
                {
                    // Enum members may omit DataType, in which case they take the enum's
                    // RefDataType. The value is written to the shared member object, so every
                    // later variable of this type sees the filled-in type.
                    if (IconCipTagDataType.Family == "EnumFamily" && member.DataType == null)
                    {
                        member.DataType = IconCipTagDataType.RefDataType;
                    }
                    // A member that still has no DataType produces no child.
                    if (member.DataType != null)
                    {
                        // BIT becomes BOOL on the shared member object, so the change applies to
                        // all later uses of this type.
                        if (member.DataType.ToUpper() == "BIT")
                        {
                            member.DataType = "BOOL";
                        }
                        // Same three-source type filter as for top-level variables; members of
                        // unknown type are skipped.
                        if (privalixTagModel.IconCipTagDataTypes.FirstOrDefault(x => x.Name == member.DataType) == null
                                && simpleDataTypes.FirstOrDefault(x => x.ToUpper() == member.DataType.ToUpper()) == null
                                && privalixTagModel.UDFBs.FirstOrDefault(x => x.Name.ToUpper() == member.DataType.ToUpper()) == null)
                        {
                            continue;                        
                        }
                        // This check ignores case, so it is reached for a string type spelled in a
                        // different case from the exact check above. Its hidden members are then
                        // unhidden on the shared model object and become children.
                        if (variableTagNode.DataType.ToUpper() == TypeUDTString || variableTagNode.DataType.ToUpper() == "WSTRING")
                        {
                            if (member.Hidden)
                            {
                                //字符串的Len是隐藏的，改掉
                                member.Hidden = false;
                            }
                        }
                        // Hidden members get no child node.
                        if (!member.Hidden)
                        {
                            var arrayDimInfos = new List<ArrayDimInfo>();
                            // Same dimension parsing as for variables: "2 5" gives [0..1] and
                            // [0..4], and "0" or empty gives null. A non-numeric value throws out
                            // of the whole recursion into ParseVariableTags' catch.
                            if (!string.IsNullOrEmpty(member.Dimension))
                            {
                                if (member.Dimension.Contains(' '))
                                {
                                    var dims = member.Dimension.Split(' ');
                                    for (int i = 0; i < dims.Length; i++)
                                    {
                                        var arrayDimInfo = new ArrayDimInfo();
                                        arrayDimInfo.ArrStart = 0;
                                        arrayDimInfo.ArrEnd = Convert.ToInt32(dims[i]) - 1;
                                        arrayDimInfos.Add(arrayDimInfo);
                                    }
                                }
                                else if (Convert.ToInt32(member.Dimension) == 0)
                                {
                                    arrayDimInfos = null;
                                }
                                else
                                {
                                    var arrayDimInfo = new ArrayDimInfo();
                                    arrayDimInfo.ArrStart = 0;
                                    arrayDimInfo.ArrEnd = Convert.ToInt32(member.Dimension) - 1;
                                    arrayDimInfos.Add(arrayDimInfo);
                                }
                            }
                            else
                            {
                                arrayDimInfos = null;
                            }
                            // A member of STRING or WSTRING type gets length 81, whatever the
                            // parent type is.
                            int length = 0;
                            if (member.DataType.ToUpper() == TypeUDTString || member.DataType.ToUpper() == "WSTRING")
                            {
                                length = 81;
                            }
                            if (!member.Hidden)
                            {
                                // The child inherits the parent's safety flag and is expanded
                                // fully before the next member is handled.
                                var childVariableTagNode = CreateVariableTagNode(member.Name, member.DataType, member.Description, arrayDimInfos, length, member.ExternalAccess);
                                childVariableTagNode.IsSafety = IsSafety;
                                variableTagNode.SubVariableTags.Add(childVariableTagNode);
                                ParseDataTypeMembers(privalixTagModel, childVariableTagNode, IsSafety);
                            }
                        }

                    }


                }
                // Returning here means a name defined both as a data type and as a UDFB gets only
                // data type children.
                return;
            }
            // Exact-case lookup among the model's function blocks.
            var udtfbs = privalixTagModel.UDFBs.FirstOrDefault(x => x.Name == variableTagNode.DataType);
            if (udtfbs != null)
            {
                // Either list may be null and is then skipped; parameters are always added before
                // local variables.
                if (udtfbs.Parameters != null)
                {
                    foreach (var parameter in udtfbs.Parameters)
                    {
                        // BIT becomes BOOL on the shared parameter object, as for members.
                        if (parameter.DataType.ToUpper() == "BIT")
                        {
                            parameter.DataType = "BOOL";
                        }
                        // Parameters of unknown type are skipped by the same three-source filter.
                        if (privalixTagModel.IconCipTagDataTypes.FirstOrDefault(x => x.Name == parameter.DataType) == null
                                && simpleDataTypes.FirstOrDefault(x => x.ToUpper() == parameter.DataType.ToUpper()) == null
                                && privalixTagModel.UDFBs.FirstOrDefault(x => x.Name.ToUpper() == parameter.DataType.ToUpper()) == null)
                        {
                            continue;
                        }
                        else
                        {
                            // Same dimension parsing as elsewhere; the value comes from the
                            // parameter's Dimensions attribute.
                            var arrayDimInfos = new List<ArrayDimInfo>();
                            if (!string.IsNullOrEmpty(parameter.Dimension))
                            {
                                if (parameter.Dimension.Contains(' '))
                                {
                                    var dims = parameter.Dimension.Split(' ');
                                    for (int i = 0; i < dims.Length; i++)
                                    {
                                        var arrayDimInfo = new ArrayDimInfo();
                                        arrayDimInfo.ArrStart = 0;
                                        arrayDimInfo.ArrEnd = Convert.ToInt32(dims[i]) - 1;
                                        arrayDimInfos.Add(arrayDimInfo);
                                    }
                                }

                                else if (Convert.ToInt32(parameter.Dimension) == 0)
                                {
                                    arrayDimInfos = null;
                                }
                                else
                                {
                                    var arrayDimInfo = new ArrayDimInfo();
                                    arrayDimInfo.ArrStart = 0;
                                    arrayDimInfo.ArrEnd = Convert.ToInt32(parameter.Dimension) - 1;
                                    arrayDimInfos.Add(arrayDimInfo);
                                }
                            }
                            else
                            {
                                arrayDimInfos = null;
                            }
                            int length = 0;
                            if (parameter.DataType.ToUpper() == TypeUDTString || parameter.DataType.ToUpper() == "WSTRING")
                            {
                                length = 81;
                            }
                            // Each kept parameter becomes a child, following the same length and
                            // access rules as members.
                            var childVariableTagNode = CreateVariableTagNode(parameter.Name, parameter.DataType, parameter.Description, arrayDimInfos, length, parameter.ExternalAccess);
                            childVariableTagNode.IsSafety = IsSafety;
                            variableTagNode.SubVariableTags.Add(childVariableTagNode);
                            ParseDataTypeMembers(privalixTagModel, childVariableTagNode, false);
                        }
                    }

                }
                if (udtfbs.LocalVariables != null)
                {
                    foreach (var localVariable in udtfbs.LocalVariables)
                    {
                        // BIT becomes BOOL on the shared local variable object.
                        if (localVariable.DataType.ToUpper() == "BIT")
                        {
                            localVariable.DataType = "BOOL";
                        }
                        // Local variables of unknown type are skipped by the same filter.
                        if (privalixTagModel.IconCipTagDataTypes.FirstOrDefault(x => x.Name == localVariable.DataType) == null
                                && simpleDataTypes.FirstOrDefault(x => x.ToUpper() == localVariable.DataType.ToUpper()) == null
                                && privalixTagModel.UDFBs.FirstOrDefault(x => x.Name.ToUpper() == localVariable.DataType.ToUpper()) == null)
                        {
                            continue;
                        }
                        else
                        {
                            var arrayDimInfos = new List<ArrayDimInfo>();
                            if (!string.IsNullOrEmpty(localVariable.Dimension))
                            {
                                if (localVariable.Dimension.Contains(' '))
                                {
                                    var dims = localVariable.Dimension.Split(' ');
                                    for (int i = 0; i < dims.Length; i++)
                                    {
                                        var arrayDimInfo = new ArrayDimInfo();
                                        arrayDimInfo.ArrStart = 0;
                                        arrayDimInfo.ArrEnd = Convert.ToInt32(dims[i]) - 1;
                                        arrayDimInfos.Add(arrayDimInfo);
                                    }
                                }

                                else if (Convert.ToInt32(localVariable.Dimension) == 0)
                                {
                                    arrayDimInfos = null;
                                }
                                else
                                {
                                    var arrayDimInfo = new ArrayDimInfo();
                                    arrayDimInfo.ArrStart = 0;
                                    arrayDimInfo.ArrEnd = Convert.ToInt32(localVariable.Dimension) - 1;
                                    arrayDimInfos.Add(arrayDimInfo);
                                }
                            }
                            else
                            {
                                arrayDimInfos = null;
                            }
                            int length = 0;
                            if (localVariable.DataType.ToUpper() == TypeUDTString || localVariable.DataType.ToUpper() == "WSTRING")
                            {
                                length = 81;
                            }
                            // Each kept local variable becomes a child carrying this node's safety
                            // flag and is expanded recursively.
                            var childVariableTagNode = CreateVariableTagNode(localVariable.Name, localVariable.DataType, localVariable.Description, arrayDimInfos, length, localVariable.ExternalAccess);
                            childVariableTagNode.IsSafety = IsSafety;
                            variableTagNode.SubVariableTags.Add(childVariableTagNode);
                            ParseDataTypeMembers(privalixTagModel, childVariableTagNode, IsSafety);
                        }
                    }
                }
            }
        }
        #endregion
    }
    /// <summary>
    /// One group of imported tags with its variable nodes. IsSelected, GroupName, Name, DataType
    /// and StringLength are CSLA managed properties read and written through GetProperty and
    /// SetProperty. IsSafety, AccessRight, ArrayDims, SubVariableTags and Comment are plain
    /// auto-properties outside CSLA's property handling.
    /// </summary>
    public class IconCipCompactInfo : Csla.BusinessBase<IconCipCompactInfo>
    {
        public static readonly Csla.PropertyInfo<bool> IsSelectedProperty =
      RegisterProperty<bool>(c => c.IsSelected);
        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set
            {
                SetProperty(IsSelectedProperty, value);
            }
        }
        /// <summary>
        /// ParseVariableTags sets this to true for controller groups and false for "Program:"
        /// groups.
        /// </summary>
        public bool IsSafety { get; set; }
        public int AccessRight { get; set; }
        public static readonly Csla.PropertyInfo<string> GroupNameProperty =
        RegisterProperty<string>(c => c.GroupName);
        public string GroupName
        {
            get { return GetProperty(GroupNameProperty); }
            set
            {
                SetProperty(GroupNameProperty, value);
            }
        }
        public static readonly Csla.PropertyInfo<string> NameProperty =
        RegisterProperty<string>(c => c.Name);
        public string Name
        {
            get { return GetProperty(NameProperty); }
            set
            {
                SetProperty(NameProperty, value);
            }
        }
        public static readonly Csla.PropertyInfo<string> DataTypeProperty =
        RegisterProperty<string>(c => c.DataType);
        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set
            {
                SetProperty(DataTypeProperty, value);
            }
        }
        public static readonly Csla.PropertyInfo<int> StringLengthProperty =
       RegisterProperty<int>(c => c.StringLength);
        /// <summary>
        /// Exposed as int? but stored as int: assigning null stores 0 through GetValueOrDefault,
        /// and the getter never returns null.
        /// </summary>
        public int? StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set
            {
                SetProperty(StringLengthProperty, value.GetValueOrDefault());
            }
        }
        /// <summary>
        /// CreateCompactInfo sets this to an empty list for every group.
        /// </summary>
        public List<ArrayDimInfo> ArrayDims { get; set; }
        /// <summary>
        /// Top-level variable nodes of this group, in the order ParseVariableTags placed them.
        /// </summary>
        public List<VariableTagNode> SubVariableTags { get; set; }
        public string Comment { get; set; }
    }
    /// <summary>
    /// Describes the import file's XML layout. The model is mapped to the XML type name Icsm. Each
    /// array is read from a container element (DataTypes, UDFBs, Variables, Programs) holding one
    /// child element per entry.
    /// </summary>
    [System.Xml.Serialization.XmlType(TypeName = "Icsm")]
    public class IconCipTagModel
    {
        /// <summary>
        /// 数据类型
        /// </summary>
        [System.Xml.Serialization.XmlArray("DataTypes")]
        [System.Xml.Serialization.XmlArrayItem("DataType")]
        public IconCipTagDataType[] IconCipTagDataTypes { get; set; }
        /// <summary>
        /// 数据类型
        /// </summary>
        [System.Xml.Serialization.XmlArray("UDFBs")]
        [System.Xml.Serialization.XmlArrayItem("UDFB")]
        public IconCipUDFBs[] UDFBs { get; set; }
        /// <summary>
        /// 变量
        /// </summary>
        [System.Xml.Serialization.XmlArray("Variables")]
        [System.Xml.Serialization.XmlArrayItem("Variable")]
        public IconCipVariable[] Variable { get; set; }

        /// <summary>
        /// 变量分类
        /// </summary>
        [System.Xml.Serialization.XmlArray("Programs")]
        [System.Xml.Serialization.XmlArrayItem("Program")]
        public IconVariableProgram[] VariablePrograms { get; set; }
    }
    /// <summary>
    /// 数据类型
    /// </summary>
    public class IconCipTagDataType
    {
        /// <summary>
        /// 名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Class")]
        public string Class { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Family")]
        public string Family { get; set; }

        /// <summary>
        /// 枚举类型
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("RefDataType")]
        public string RefDataType { get; set; }

        /// <summary>
        /// 成员
        /// </summary>
        [System.Xml.Serialization.XmlArray("Members")]
        [System.Xml.Serialization.XmlArrayItem("Member")]
        public IconCipDataTypeMember[] Members { get; set; }
    }
    /// <summary>
    /// 成员
    /// </summary>
    public class IconCipDataTypeMember
    {
        /// <summary>
        /// 成员名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }
        /// <summary>
        /// 成员类型
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("DataType")]
        public string DataType { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Dimension")]
        public string Dimension { get; set; }
        /// <summary>
        /// 是否可访问
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Hidden")]
        public bool Hidden { get; set; }
        /// <summary>
        /// 外部访问权限
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("ExternalAccess")]
        public string ExternalAccess { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [System.Xml.Serialization.XmlElement("Description")]
        public string Description { get; set; }

        /// <summary>
        /// 枚举类型成员引用类型
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("RefDataType")]
        public string RefDataType { get; set; }
    }
    /// <summary>
    /// 数据类型
    /// </summary>
    public class IconCipUDFBs
    {
        /// <summary>
        /// 名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        [System.Xml.Serialization.XmlElement("Description")]
        public string Description { get; set; }

        /// <summary>
        /// 成员
        /// </summary>
        [System.Xml.Serialization.XmlArray("Parameters")]
        [System.Xml.Serialization.XmlArrayItem("Parameter")]
        public IconCipParameter[] Parameters { get; set; }

        /// <summary>
        /// 成员
        /// </summary>
        [System.Xml.Serialization.XmlArray("LocalVariables")]
        [System.Xml.Serialization.XmlArrayItem("LocalVariable")]
        public IconCipLocalVariable[] LocalVariables { get; set; }
    }

    /// <summary>
    /// A function block parameter. Unlike a data type member, it reads its dimension from an
    /// attribute named Dimensions and has no Hidden flag, so ParseDataTypeMembers never skips a
    /// parameter for being hidden.
    /// </summary>
    public class IconCipParameter
    {
        /// <summary>
        /// 成员名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }
        /// <summary>
        /// 成员类型
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("DataType")]
        public string DataType { get; set; }

        /// <summary>
        /// 数量
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Dimensions")]
        public string Dimension { get; set; }
        /// <summary>
        /// 外部访问权限
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("ExternalAccess")]
        public string ExternalAccess { get; set; }
        /// <summary>
        /// 是否可见
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Visible")]
        public bool Visible { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [System.Xml.Serialization.XmlElement("Description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// A function block local variable, read with the same attribute names as IconCipParameter,
    /// Dimensions included. ParseDataTypeMembers turns it into a child exactly like a parameter.
    /// </summary>
    public class IconCipLocalVariable
    {
        /// <summary>
        /// 成员名称
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }
        /// <summary>
        /// 数量
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Dimensions")]
        public string Dimension { get; set; }
        /// <summary>
        /// 是否可访问
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Visible")]
        public bool Visible { get; set; }
        /// <summary>
        /// 成员类型
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("DataType")]
        public string DataType { get; set; }
        /// <summary>
        /// 外部访问权限
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("ExternalAccess")]
        public string ExternalAccess { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [System.Xml.Serialization.XmlElement("Description")]
        public string Description { get; set; }
    }


}
