/*
 * Turns a deserialized controller export into HMI tag rows. DeserializeFromXml loads the XML, then
 * ConvertVariables makes one SuperConInfo per regular tag and then per safety tag, expanding array
 * and struct types into trees of VariableTagNode children. ArrayMethod handles one-dimensional
 * arrays, StructMethod struct members, and VariableTagNodepattern2DArray the elements of types
 * written as "Name[rows][cols]". These helpers recurse into one another for nested types and find
 * those types by name in the _privalixTagModel field, which ConvertVariables sets first. Byte
 * offsets are held as strings, parsed and added up using element widths from CalculateByDataType,
 * and BOOL elements are packed eight to a byte through BitOffset 0 to 7.
 */
using System.Xml.Serialization;
using System.Collections.Generic;
using System;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport.PrivalixHelp;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using System.IO;
using FenviDor.Hmi.DeviceTag.SuperConImport.TagHelp;
using FenviDor.Hmi.DeviceTag.SuperConImport.SuperConHelp;


namespace FenviDor.Hmi.DeviceTag.SuperConImport.TagHelp
{
    public class SuperConVarConver
    {

        /// <summary>
        /// This is the type catalog shared by the recursive helpers. It is replaced on every
        /// ConvertVariables call, so all helper lookups see the model of the latest call.
        /// </summary>
        private SuperConGCSInfo _privalixTagModel = new SuperConGCSInfo();
        /// <summary>
        /// Matches a declared two-dimensional type such as "INT[2][3]": group 1 is the base text,
        /// group 2 the row count and group 3 the column count. Anything after the second bracket
        /// pair, or a bracket inside the base text, prevents a match.
        /// </summary>
        private string pattern2DArray = @"^([^\[\]]+)\[(\d+)\]\[(\d+)\]$";

        private Guid? _deviceId;
        /// <summary>
        /// Reads the file as UTF-8 and deserializes it into T with XmlSerializer. Any failure, such
        /// as a missing file or XML that does not fit T, returns default(T), which is null for
        /// class types, so callers must check the result.
        /// </summary>
        public T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                using (StreamReader reader = new StreamReader(filePath,Encoding.UTF8))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(reader);
                }
            }
            catch
            {
                return default(T); 
            }
        }


        /// <summary>
        /// Builds the result in two passes, regular TagList entries first and TagListSafety entries
        /// after. Every row gets the project's config id, both IP addresses and the redundancy
        /// flag. Any exception during conversion discards the partial list and returns null.
        /// </summary>
        public List<SuperConInfo> ConvertVariables(SuperConGCSInfo privalixTagModel,System.Guid? deviceId)
        {
            this._deviceId = deviceId;
            // Stored in a field because ArrayMethod, StructMethod and
            // VariableTagNodepattern2DArray look up nested types through _privalixTagModel instead
            // of taking it as a parameter. It must be set before those helpers run.
            _privalixTagModel = privalixTagModel;
            List<SuperConInfo> modChnlSubVarTables = new List<SuperConInfo>();
            try
            {
                // Each TagList entry yields exactly one row, whether or not it expands into
                // children.
                foreach (var item in privalixTagModel.TagList)
                {
                    SuperConInfo modChnlSubVarTable = new SuperConInfo();
                    modChnlSubVarTable.CfgUUID = privalixTagModel.ProInfo.CfgUUID;
                    modChnlSubVarTable.IPAddrA = privalixTagModel.ProInfo.IPAddrA;
                    modChnlSubVarTable.IPAaddrB = privalixTagModel.ProInfo.IPAaddrB;
                    modChnlSubVarTable.ReduFlag = privalixTagModel.ProInfo.ReduFlag;
                    modChnlSubVarTable.Name = item.Name;
                    modChnlSubVarTable.Index = item.Index;
                    modChnlSubVarTable.BitOffset = item.BitOffset;
                    modChnlSubVarTable.Offset = item.Offset;
                    modChnlSubVarTable.DataType = item.DataType;
                    modChnlSubVarTable.IsSafety = false;
                    modChnlSubVarTable.StringLength = -1;
                    modChnlSubVarTable.Comment = item.Desc;


                    // Only the exact text "ReadOnly" maps to 1; any other value leaves AccessRight
                    // at its default of 0. The value is then passed down to every child node.
                    if (item.AccessRight == "ReadOnly")
                    {
                        modChnlSubVarTable.AccessRight = 1;
                    } 

                    modChnlSubVarTable.SubVariableTags = new List<HMIWizard.Configurations.VariableTag.VariableTagNode>();

                    // A DataType such as "INT[2][3]" takes the two-dimensional path. A null
                    // DataType makes Regex.Match throw, which ends the whole conversion with null.
                    Match match = Regex.Match(modChnlSubVarTable.DataType, @pattern2DArray);
                    if (match.Success)
                    {
                        // num is the row count and columnCount the column count, so the loops
                        // below create num × columnCount child nodes in row-major order, counted
                        // by arrZ.
                        int num = System.Convert.ToInt32(match.Groups[2].Value);

                        int columnCount = System.Convert.ToInt32(match.Groups[3].Value);


                        int arrZ = 0;
                        int y = 0;
                        int x = 0;
                        // offset and bitoffset always hold the address of the most recently
                        // generated element; they are what the end-of-row step copies into the
                        // tag.
                        string offset = modChnlSubVarTable.Offset;
                        string bitoffset = modChnlSubVarTable.BitOffset;
                        string startOffset = modChnlSubVarTable.Offset;
                        string startBitOffset = modChnlSubVarTable.BitOffset;
                        for (int iindex = 0; iindex < num; iindex++)
                        {
                            for (int j = 0; j < columnCount; j++)
                            {
                                // Element names use full-width brackets with row and column
                                // separated by a space; row 1, column 2 of "Tag" becomes "Tag【1
                                // 2】".
                                string elementName = modChnlSubVarTable.Name + "【" + iindex.ToString() + " " + j.ToString() + "】";

                                // The array type is looked up by the whole declared string, such
                                // as "INT[2][3]". The model must list the two-dimensional type
                                // under that exact name to supply its element type, size and
                                // count.
                                var findArrayModel = (from x1 in privalixTagModel.DataTypeList.Arrays where x1.Name == item.DataType
                                                      select x1).FirstOrDefault();
                                HMIWizard.Configurations.VariableTag.VariableTagNode arrayTagNode;
                                // For BOOL the width from CalculateByDataType is 0, so the byte
                                // offset moves only through y. x counts bits 0 to 7, and after
                                // eight bits y steps to the next byte and x restarts. x is not
                                // cleared between rows, so packing continues across rows, but y is
                                // cleared because the row base already includes it. BOOL[2][5] at
                                // offset 10 gives row 0 bits 0–4 at byte 10, then row 1 bits 5–7
                                // at byte 10 and bits 0–1 at byte 11.
                                if (findArrayModel.ElementDataType.ToUpper() == "BOOL")
                                {
                                    int tempIindex = 1;
                                    if (iindex == 0)
                                    {
                                        tempIindex = 0; 
                                    }
                                    if (x != 0 && x % 8 == 0)
                                    {
                                        y++;
                                        x = 0;
                                    }



                                    bitoffset = x.ToString();
                                    offset = (Convert.ToInt32(modChnlSubVarTable.Offset) + (((j + tempIindex) * CalculateByDataType(findArrayModel.ElementDataType, findArrayModel.Size, findArrayModel.ElementNum) + y))).ToString();

                                    x++;
                                }
                                else
                                {
                                    // tempIindex is 0 for the first row and 1 after it, because
                                    // from the second row on the base Offset is the previous row's
                                    // last element. INT[2][3] at 10 with width 2 gives 10, 12, 14
                                    // for row 0. The base then becomes 14, and row 1 gives 16, 18,
                                    // 20.
                                    int tempIindex = 1;
                                    if (iindex == 0)
                                    {
                                        tempIindex = 0;
                                    }
                                    offset = (Convert.ToInt32(modChnlSubVarTable.Offset) + (j + tempIindex) * CalculateByDataType(findArrayModel.ElementDataType, findArrayModel.Size, findArrayModel.ElementNum)).ToString();
                                }






                                
                                 // The element node can expand further if its element type is
                                 // itself a two-dimensional pattern, an array or a struct.
                                 arrayTagNode = VariableTagNodepattern2DArray(elementName, findArrayModel.ElementDataType, findArrayModel.ElementNum, privalixTagModel.ProInfo, modChnlSubVarTable.Index, bitoffset, offset, findArrayModel.Size, findArrayModel.Name, false, arrZ, modChnlSubVarTable.AccessRight, modChnlSubVarTable.Name, x,y);
                                modChnlSubVarTable.SubVariableTags.Add(arrayTagNode);

                                arrZ++;
                            }
                            // Advancing the stored Offset to the last element written is what the
                            // next row's (j + 1) formula depends on. The start values are put back
                            // once all rows are done.
                            modChnlSubVarTable.Offset = offset;
                            modChnlSubVarTable.BitOffset = bitoffset;
                            y = 0;
                        }
                        x = 0;
                        y = 0;


                        modChnlSubVarTable.Offset = startOffset;
                        modChnlSubVarTable.BitOffset = startBitOffset;
                        // Two-dimensional tags are added here and skip the array and struct
                        // lookups of the other branch.
                        modChnlSubVarTables.Add(modChnlSubVarTable);

                    }
                    else
                    {
                        // Any other type is checked against the one-dimensional array list and
                        // then the struct list. If a name is in both, the struct expansion
                        // replaces the array one because it is assigned second. A type found in
                        // neither keeps the empty child list.
                        modChnlSubVarTable.SubVariableTags = new List<HMIWizard.Configurations.VariableTag.VariableTagNode>();

                        if (privalixTagModel.DataTypeList.Arrays != null)
                        {
                            var ArrayModel = (from x in privalixTagModel.DataTypeList.Arrays where x.Name == item.DataType
                                              select x).FirstOrDefault();
                            if (ArrayModel != null)
                            {
                                // The tag's name becomes the prefix of element names, giving
                                // "Tag[0]", "Tag[1]" and so on.
                                modChnlSubVarTable.SubVariableTags = ArrayMethod(modChnlSubVarTable.Name,
                                    ArrayModel.ElementDataType, ArrayModel.ElementNum, privalixTagModel.ProInfo, modChnlSubVarTable.Index,
                                    modChnlSubVarTable.BitOffset, modChnlSubVarTable.Offset, ArrayModel.Size, ArrayModel.Name, false, modChnlSubVarTable.AccessRight, modChnlSubVarTable.Name);
                            }

                        }

                        if (privalixTagModel.DataTypeList.Struct != null)
                        {
                            var StructModel = (from x in privalixTagModel.DataTypeList.Struct where x.Name == item.DataType
                                               select x).FirstOrDefault();
                            if (StructModel != null)
                            {
                                // Struct members are named "Tag&Member" and addressed relative to
                                // the tag's Offset.
                                modChnlSubVarTable.SubVariableTags = StructMethod(StructModel.Elements, 
                                    privalixTagModel.ProInfo,modChnlSubVarTable.Index,modChnlSubVarTable.Offset, 
                                    StructModel.Size, false, item.Name, modChnlSubVarTable.AccessRight, modChnlSubVarTable.Name);

                            }

                        }
                        modChnlSubVarTables.Add(modChnlSubVarTable);
                    }

                }
                // Safety tags are appended after all regular tags with IsSafety true, and the flag
                // reaches every child. Unlike regular tags they are not checked against the
                // two-dimensional pattern, so only the array and struct lookups expand them. A
                // null TagListSafety adds nothing.
                if (privalixTagModel.TagListSafety != null)
                {
                    foreach (var itemSafe in privalixTagModel.TagListSafety)
                    {
                        SuperConInfo safetyInfo = new SuperConInfo();
                        safetyInfo.CfgUUID = privalixTagModel.ProInfo.CfgUUID;
                        safetyInfo.IPAddrA = privalixTagModel.ProInfo.IPAddrA;
                        safetyInfo.IPAaddrB = privalixTagModel.ProInfo.IPAaddrB;
                        safetyInfo.ReduFlag = privalixTagModel.ProInfo.ReduFlag;
                        safetyInfo.Name = itemSafe.Name;
                        safetyInfo.Index = itemSafe.Index;
                        safetyInfo.BitOffset = itemSafe.BitOffset;
                        safetyInfo.Offset = itemSafe.Offset;
                        safetyInfo.DataType = itemSafe.DataType;
                        safetyInfo.IsSafety = true;
                        safetyInfo.StringLength = -1;

                        if (itemSafe.AccessRight == "ReadOnly")
                        {
                            safetyInfo.AccessRight = 1;
                        } 



                        safetyInfo.SubVariableTags = new List<HMIWizard.Configurations.VariableTag.VariableTagNode>();
                        if (privalixTagModel.DataTypeList.Arrays != null)
                        {
                            var ArrayModel = (from x in privalixTagModel.DataTypeList.Arrays
                                              where x.Name == itemSafe.DataType
                                              select x).FirstOrDefault();
                            if (ArrayModel != null)
                            {
                                safetyInfo.SubVariableTags = ArrayMethod(safetyInfo.Name, 
                                    ArrayModel.ElementDataType, ArrayModel.ElementNum, privalixTagModel.ProInfo, safetyInfo.Index,
                                    safetyInfo.BitOffset, safetyInfo.Offset, ArrayModel.Size, ArrayModel.Name, true, safetyInfo.AccessRight, safetyInfo.Name);
                            }

                        }

                        if (privalixTagModel.DataTypeList.Struct != null)
                        {
                            var StructModel = (from x in privalixTagModel.DataTypeList.Struct
                                               where x.Name == itemSafe.DataType
                                               select x).FirstOrDefault();

                            if (StructModel != null)
                            {
                                safetyInfo.SubVariableTags = StructMethod(StructModel.Elements, privalixTagModel.ProInfo, safetyInfo.Index, safetyInfo.Offset, StructModel.Size, true, itemSafe.Name, safetyInfo.AccessRight, safetyInfo.Name);

                            }
                        }
                        modChnlSubVarTables.Add(safetyInfo);

                    }
                }
                return modChnlSubVarTables;

            }
            catch (Exception)
            {



                return null;
            }

        }

        /// <summary>
        /// Creates one node per element, named name[0], name[1] and so on. Non-BOOL elements sit at
        /// offset + i × width and keep the parent's BitOffset, so DINT at 20 gives 20, 24, 28. BOOL
        /// elements pack eight per byte, so ten BOOLs at 4 give bits 0–7 at byte 4 and bits 0–1 at
        /// byte 5.
        /// </summary>
        private List<VariableTagNode> ArrayMethod(string name, string elementDataType,
           string elementNum, ProjectInfo proInfo, string index, string bitOffset, string offset, string size, string typeName,
           bool isSafe,int accessRight ,string titleNmae)
        {
            List<VariableTagNode> variableTagNodes = new List<VariableTagNode>();
            int y = 0;
            int x = 0;
            // elementNum is parsed on each loop check. A value that is not a number throws, and
            // ConvertVariables turns that into a null result.
            for (int arrZ = 0; arrZ < Convert.ToInt32(elementNum); arrZ++)
            {
                VariableTagNode variableTagNode = new VariableTagNode();
                variableTagNode.CfgUUID = proInfo.CfgUUID;
                variableTagNode.IPAddrA = proInfo.IPAddrA;
                variableTagNode.IPAaddrB = proInfo.IPAaddrB;
                variableTagNode.ReduFlag = proInfo.ReduFlag;
                variableTagNode.IsSafety = isSafe;
                variableTagNode.Name = name + $"[{arrZ}]";
                variableTagNode.Index = index;
                variableTagNode.AccessRight = accessRight;
                if (elementDataType.ToUpper() == "BOOL")
                {
                    if (x != 0 && x % 8 == 0)
                    {
                        y++;
                        x = 0;
                    }


                    variableTagNode.BitOffset = x.ToString();
                    variableTagNode.Offset = (Convert.ToInt32(offset) + arrZ * CalculateByDataType(elementDataType, size, elementNum) + y).ToString();

                    x++;
                }
                else
                {
                    variableTagNode.BitOffset = bitOffset;
                    variableTagNode.Offset = (Convert.ToInt32(offset) + arrZ * CalculateByDataType(elementDataType, size, elementNum)).ToString();
                }

                variableTagNode.DataType = elementDataType;
                variableTagNode.StringLength = -1;
                variableTagNode.SubVariableTags = new List<HMIWizard.Configurations.VariableTag.VariableTagNode>();
                // An element whose type is itself a named array is expanded recursively at the
                // element's own offset and bit offset, so arrays of arrays nest as name[i][j].
                var ArrayModel = (from x1 in _privalixTagModel.DataTypeList.Arrays
                                  where x1.Name == elementDataType
                                  select x1).FirstOrDefault();
                if (ArrayModel != null)
                {

                    variableTagNode.SubVariableTags = ArrayMethod(variableTagNode.Name, ArrayModel.ElementDataType, ArrayModel.ElementNum, 
                        proInfo, index, variableTagNode.BitOffset, variableTagNode.Offset, ArrayModel.Size,
                        ArrayModel.Name, isSafe, accessRight, titleNmae);

                }
                // The struct check runs after the array check and, for a name found in both lists,
                // overwrites the children.
                if (_privalixTagModel.DataTypeList.Struct != null)
                {
                    var StructModel = (from x1 in _privalixTagModel.DataTypeList.Struct
                                       where x1.Name == elementDataType
                                       select x1).FirstOrDefault();
                    if (StructModel != null)
                    {
                        // For a struct element, the struct's name prefix is the element's own
                        // name, so each array element's members carry the element's index.
                        variableTagNode.SubVariableTags = StructMethod(StructModel.Elements,
                            proInfo, index, variableTagNode.Offset, StructModel.Size, isSafe,  name, accessRight, variableTagNode.Name);
                    }
                }

                variableTagNodes.Add(variableTagNode);

            }
            return variableTagNodes;
        }


        /// <summary>
        /// Creates one node per struct member, named titleNmae + "&amp;" + member name. The
        /// member's Offset is added to the struct's base Offset, and its BitOffset and description
        /// are taken as given. A member at offset 6 in a struct at 100 lands at 106. A null
        /// elements array yields an empty list.
        /// </summary>
        private List<VariableTagNode> StructMethod(Element[] elements, ProjectInfo proInfo,
            string Index, string Offset, string size, bool isSafe ,string name ="", int AccessRight = 0 ,string titleNmae = "")
        {
            string namePrefix = "";
            namePrefix = titleNmae + "&";
            List<VariableTagNode> variableTagNodes = new List<VariableTagNode>();
            if (elements != null)
            {
                foreach (Element element in elements)
                {

                    VariableTagNode variableTagNode = new VariableTagNode();
                    variableTagNode.CfgUUID = proInfo.CfgUUID;
                    variableTagNode.Name = namePrefix + element.Name;
                    variableTagNode.Comment = element.Desc;
                    variableTagNode.DataType = element.DataType;
                    variableTagNode.StringLength = -1;
                    variableTagNode.IPAddrA = proInfo.IPAddrA;
                    variableTagNode.IPAaddrB = proInfo.IPAaddrB;
                    variableTagNode.ReduFlag = proInfo.ReduFlag;
                    variableTagNode.IsSafety = isSafe;
                    variableTagNode.Index = Index;
                    variableTagNode.BitOffset = element.BitOffset;
                    // Both offsets are parsed as integers; text that does not parse throws up to
                    // ConvertVariables.
                    variableTagNode.Offset = (Convert.ToInt32(Offset) + Convert.ToInt32(element.Offset)).ToString();
                    variableTagNode.AccessRight = AccessRight;
                    //Arrays
                    Match match = Regex.Match(variableTagNode.DataType, pattern2DArray);
                    // Two-dimensional members are expanded the same way as top-level tags in
                    // ConvertVariables, with the children taking isSafe.
                    if (match.Success)
                    {
                        variableTagNode.SubVariableTags = new List<HMIWizard.Configurations.VariableTag.VariableTagNode>();

                        int num = System.Convert.ToInt32(match.Groups[2].Value);

                        int columnCount = System.Convert.ToInt32(match.Groups[3].Value);


                        int arrZ = 0;
                        int y = 0;
                        int x = 0;
                        string offset = variableTagNode.Offset;
                        string bitoffset = variableTagNode.BitOffset;
                        string startOffset = variableTagNode.Offset;
                        string startBitOffset = variableTagNode.BitOffset;
                        for (int iindex = 0; iindex < num; iindex++)
                        {
                            for (int j = 0; j < columnCount; j++)
                            {
                                string elementName = variableTagNode.Name + "【" + iindex.ToString() + " " + j.ToString() + "】";

                                var findArrayModel = (from x1 in _privalixTagModel.DataTypeList.Arrays
                                                      where x1.Name == element.DataType
                                                      select x1).FirstOrDefault();
                                HMIWizard.Configurations.VariableTag.VariableTagNode arrayTagNode;
                                if (findArrayModel.ElementDataType.ToUpper() == "BOOL")
                                {
                                    int tempIindex = 1;
                                    if (iindex == 0)
                                    {
                                        tempIindex = 0;
                                    }
                                    if (x != 0 && x % 8 == 0)
                                    {
                                        y++;
                                        x = 0;
                                    }

                                  
                                    bitoffset = x.ToString();
                                    // As in ConvertVariables, BOOL offsets advance only through y,
                                    // and x keeps counting across rows so bits stay packed.
                                    offset = (Convert.ToInt32(variableTagNode.Offset) + (((j + tempIindex) * CalculateByDataType(findArrayModel.ElementDataType, findArrayModel.Size, findArrayModel.ElementNum) + y))).ToString();
                                 
                                    x++;
                                }
                                else
                                {
                                    int tempIindex = 1;
                                    if (iindex == 0)
                                    {
                                        tempIindex = 0;
                                    }
                                    offset = (Convert.ToInt32(variableTagNode.Offset) + (j + tempIindex )* CalculateByDataType(findArrayModel.ElementDataType, findArrayModel.Size, findArrayModel.ElementNum)).ToString();
                                }
                              

                               

                                // Element nodes of a struct member receive the struct's titleNmae
                                // rather than the member's name.
                                arrayTagNode = VariableTagNodepattern2DArray(elementName, findArrayModel.ElementDataType, findArrayModel.ElementNum, proInfo, variableTagNode.Index, bitoffset, offset, findArrayModel.Size, findArrayModel.Name, isSafe, arrZ, AccessRight, titleNmae,x,y);
                                variableTagNode.SubVariableTags.Add(arrayTagNode);

                                arrZ++;
                            }
                            // This moves the member node's Offset to the last element's offset for
                            // the next row, as in ConvertVariables; the start values are put back
                            // afterwards.
                            variableTagNode.Offset = offset;
                            variableTagNode.BitOffset = bitoffset;
                            y = 0;
                        }
                        x = 0;
                        y = 0;
                        variableTagNode.Offset = startOffset;
                        variableTagNode.BitOffset = startBitOffset;
                        variableTagNodes.Add(variableTagNode);
                    }
                    else
                    {
                        // Other members follow the same array-then-struct order as top-level tags.
                        // They pass the member's full name as prefix, so nested struct members
                        // chain as "Tag&Member&Sub".
                        variableTagNode.SubVariableTags = new List<VariableTagNode>();
                        if (_privalixTagModel.DataTypeList.Arrays != null)
                        {
                            var ArrayModel = (from x in _privalixTagModel.DataTypeList.Arrays
                                              where x.Name == element.DataType
                                              select x).FirstOrDefault();
                            if (ArrayModel != null)
                            {
                                variableTagNode.SubVariableTags = ArrayMethod(variableTagNode.Name,
                                    ArrayModel.ElementDataType, ArrayModel.ElementNum, 
                                    proInfo, variableTagNode.Index,
                                    variableTagNode.BitOffset, variableTagNode.Offset, ArrayModel.Size,
                                    ArrayModel.Name, isSafe, AccessRight, variableTagNode.Name);
                            }

                        }

                        if (_privalixTagModel.DataTypeList.Struct != null)
                        {
                            var StructModel = (from x in _privalixTagModel.DataTypeList.Struct
                                               where x.Name == element.DataType
                                               select x).FirstOrDefault();

                            if (StructModel != null)
                            {
                                variableTagNode.SubVariableTags = StructMethod(StructModel.Elements,
                                    proInfo, variableTagNode.Index, variableTagNode.Offset,
                                    StructModel.Size, isSafe, name, AccessRight, variableTagNode.Name);

                            }

                        }
                        variableTagNodes.Add(variableTagNode);
                    }

                }

            }

            return variableTagNodes;
        }


        /// <summary>
        /// Returns an element width in bytes; type names match only in the upper-case spelling
        /// listed. BOOL returns 0, so callers place bits through their own byte counter. For any
        /// other name, such as a struct, the width is size / elementNum by integer division, so
        /// size "40" and count "4" give 10. Text that does not parse, or a count of 0 or null
        /// (which Convert.ToInt32 reads as 0), gives 0.
        /// </summary>
        private int CalculateByDataType(string DataType, string size, string elementNum)
        {
            switch (DataType)
            {
                case "BOOL":
                    return 0;
                case "BYTE":
                case "SINT":
                case "USINT":
                    return 1;
                case "UINT":
                case "WORD":
                case "INT":
                case "STRING":
                case "WSTRING":
                    return 2;
                case "DWORD":
                case "DINT":
                case "UDINT":
                case "REAL":
                case "SLINT":
                    return 4;
                case "TIME":
                case "LINT":
                case "ULINT":
                case "LWORD":
                case "LREAL":
                    return 8;
            }
            int num = 0;
            try
            {
                int sizeValue = Convert.ToInt32(size);
                int elementCount = Convert.ToInt32(elementNum);
                num = sizeValue / elementCount;
            }
            catch
            {
            }
            return num;
        }

        /// <summary>
        /// Passes -1 to PLCConfigManager when no id is given, otherwise the id itself.
        /// </summary>
        private static EthernetPLCConfig GetEthernetPLCConfig(int? id)
        {
            int plcId = -1;
            if (id != null)
            {
                plcId = id.Value;
            }
            return PLCConfigManager.GetEthernetPLCConfig(plcId);
        }

        /// <summary>
        /// Creates one element node of a two-dimensional tag at the given offset and bit offset. If
        /// the element type itself matches the "Name[rows][cols]" pattern, this method generates
        /// its elements recursively with the same row-major and BOOL-packing rules as
        /// ConvertVariables. Otherwise the type is expanded as a one-dimensional array or struct
        /// when the shared model names it.
        /// </summary>
        private VariableTagNode VariableTagNodepattern2DArray(string name, string elementDataType,
           string elementNum, ProjectInfo proInfo
           , string index, string bitOffset, string offset, string size,
           string typeName, bool isSafe, int arrZ, int accessRight ,string titleNmae,int yy,int ii)
        {
            VariableTagNode variable = new VariableTagNode();
            variable.CfgUUID = proInfo.CfgUUID;

            variable.IPAddrA = proInfo.IPAddrA;
            variable.IPAaddrB = proInfo.IPAaddrB;
            variable.ReduFlag = proInfo.ReduFlag;


            variable.IsSafety = isSafe;
            variable.Name = name;
            variable.Index = index;
            variable.AccessRight = accessRight;
            variable.BitOffset = bitOffset;
            variable.Offset = offset;
            variable.DataType = elementDataType;

            Match match = Regex.Match(variable.DataType, pattern2DArray);
            if (match.Success)
            {
                variable.SubVariableTags = new List<HMIWizard.Configurations.VariableTag.VariableTagNode>();

                int num = System.Convert.ToInt32(match.Groups[2].Value);

                int columnCount = System.Convert.ToInt32(match.Groups[3].Value);


                int arrZ2 = 0;
                int y = 0;
                int x = 0;
                string offset2 = variable.Offset;
                string bitoffset = variable.BitOffset;
                string startOffset = variable.Offset;
                string startBitOffset = variable.BitOffset;
                for (int iindex = 0; iindex < num; iindex++)
                {
                    for (int j = 0; j < columnCount; j++)
                    {
                        string elementName = variable.Name + "【" + iindex.ToString() + " " + j.ToString() + "】";

                        // The lookup uses this element's own declared type string, so each nested
                        // two-dimensional level needs its own entry in the Arrays list.
                        var findArrayModel = (from x1 in _privalixTagModel.DataTypeList.Arrays
                                              where x1.Name == variable.DataType
                                              select x1).FirstOrDefault();
                        HMIWizard.Configurations.VariableTag.VariableTagNode arrayTagNode;
                        if (findArrayModel.ElementDataType.ToUpper() == "BOOL")
                        {
                            int tempIindex = 1;
                            if (iindex == 0)
                            {
                                tempIindex = 0;
                            }
                            if (x != 0 && x % 8 == 0)
                            {
                                y++;
                                x = 0;
                            }


                            bitoffset = x.ToString();
                            offset2 = (Convert.ToInt32(variable.Offset) + (((j + tempIindex) * CalculateByDataType(findArrayModel.ElementDataType, findArrayModel.Size, findArrayModel.ElementNum) + y))).ToString();



                            x++;
                        }
                        else
                        {
                            int tempIindex = 1;
                            if (iindex == 0)
                            {
                                tempIindex = 0;
                            }
                            offset2 = (Convert.ToInt32(variable.Offset) + (j + tempIindex) * CalculateByDataType(findArrayModel.ElementDataType, findArrayModel.Size, findArrayModel.ElementNum)).ToString();
                        }
                        



                        arrayTagNode = VariableTagNodepattern2DArray(elementName, findArrayModel.ElementDataType, findArrayModel.ElementNum, proInfo, variable.Index, bitoffset, offset2, findArrayModel.Size, findArrayModel.Name, isSafe, arrZ2, accessRight, titleNmae, x, y);
                        variable.SubVariableTags.Add(arrayTagNode);

                        arrZ2++;
                    }
                    // Moving the node's Offset forward makes the next row start after this row's
                    // last element. The original offset is restored after the loops, so the
                    // returned node keeps its own address.
                    variable.Offset = offset2;
                    variable.BitOffset = bitoffset;
                    y = 0;
                }
                x = 0;
                y = 0;
                variable.Offset = startOffset;
                variable.BitOffset = startBitOffset;
            }
            else
            {
                // This branch assigns SubVariableTags only when the element type names an array or
                // struct; a scalar element gets no child list from this method.
                if (_privalixTagModel.DataTypeList.Arrays != null)
                {
                    var ArrayModel = (from x in _privalixTagModel.DataTypeList.Arrays
                                      where x.Name == elementDataType
                                      select x).FirstOrDefault();
                    if (ArrayModel != null)
                    {
                        if (variable.SubVariableTags == null)
                        {
                            variable.SubVariableTags = new List<VariableTagNode>();
                        }
                        // Array elements are named from this node's name, such as "Tag【0 1】[2]".
                        variable.SubVariableTags = ArrayMethod(variable.Name,
                            ArrayModel.ElementDataType, ArrayModel.ElementNum, 
                            proInfo, variable.Index,
                            variable.BitOffset, variable.Offset, ArrayModel.Size,
                            ArrayModel.Name, isSafe, accessRight, titleNmae);
                    }

                }

                if (_privalixTagModel.DataTypeList.Struct != null)
                {
                    var StructModel = (from x in _privalixTagModel.DataTypeList.Struct
                                       where x.Name == elementDataType
                                       select x).FirstOrDefault();
                    if (StructModel != null)
                    {
                        if (variable.SubVariableTags == null)
                        {
                            variable.SubVariableTags = new List<VariableTagNode>();
                        }
                        // Struct members of this element use the element's full name as prefix,
                        // giving "Tag【0 1】&Member".
                        variable.SubVariableTags = StructMethod(StructModel.Elements,
                            proInfo, variable.Index, variable.Offset,
                            StructModel.Size, isSafe, name, accessRight, variable.Name);

                    }
                }

            }

            return variable;

        }
    }




}
