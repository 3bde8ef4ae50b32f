/*
 * Turns a parsed symbol-file model into a flat list of top-level tags, each with its array bounds
 * and, for structured types, a tree of member tags. GetStructVariableTagsFromFile first calls
 * SetDictionaryInfo, which rebuilds name-keyed lookups from the model. It then walks the
 * user-variable lookup, and for each variable whose type or element type is a known struct it
 * calls ParseStructTypeMembers, which recurses through nested struct members. The lookups are
 * instance fields shared by these methods, so they reflect the latest call. DeserializeFromXml is
 * a separate generic helper for reading a model from an XML file.
 */
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations.VariableTag;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Csla.Core;

namespace FenviDor.Hmi.DeviceTag.INVTTagImport
{
    public class INVTCompactVarConverter
    {
        /// <summary>
        /// Holds the device id passed to the latest GetStructVariableTagsFromFile call.
        /// </summary>
        private Guid? _deviceId;

        private string pattern2DArray = @"^([^\[\]]+)\[(\d+)\]\[(\d+)\]$";
        /// <summary>
        /// Captures the digits of a bracketed count. Regex.Match returns the first occurrence only,
        /// so for "INT[10]" group 1 is "10".
        /// </summary>
        private string pattern = @"\[(\d+)\]";

        #region 解析XML文件
        /// <summary>
        /// Reads the file at filePath as UTF-8 and deserializes it into T with XmlSerializer. DTDs
        /// are ignored and no XmlResolver is set, so external references in the document are not
        /// fetched. Any failure, such as a missing file or XML that does not match T, is swallowed
        /// and yields default(T), which is null for a reference type, so callers must check the
        /// result.
        /// </summary>
        public T DeserializeFromXml<T>(string filePath)
        {
            try
            {
                using (StreamReader reader = new StreamReader(filePath, System.Text.Encoding.UTF8))
                using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore, XmlResolver = null }))
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(T));
                    return (T)serializer.Deserialize(xmlReader);
                }
            }
            catch
            {
                return default(T);
            }
        }
        #endregion


        #region Local Variable
        /// <summary>
        /// These lookups are keyed by element name, filled by SetDictionaryInfo and read by the
        /// parsing methods.
        /// </summary>
        Dictionary<string, INVTSymbolTypeSimple> typeSimpleDictionary = new Dictionary<string, INVTSymbolTypeSimple>();
        Dictionary<string, INVTUserDefineStructs> typeStructDictionary = new Dictionary<string, INVTUserDefineStructs>();
        Dictionary<string, INVTUserDefineVars> typeUserDefineDictionary = new Dictionary<string, INVTUserDefineVars>();
        Dictionary<string, INVTSoftWareElemsItems> typeSoftWareDictionary = new Dictionary<string, INVTSoftWareElemsItems>();
        #endregion
        /// <summary>
        /// Builds one INVTTagCompactInfo per entry of the user-variable lookup, in its enumeration
        /// order. An array variable gets its element type as DataType and one dimension 0..n-1. A
        /// variable whose type or element type names a user struct gets that struct's members as
        /// SubVariableTags. Exceptions inside the loop are logged and give null. SetDictionaryInfo
        /// runs before the try, so its exceptions reach the caller.
        /// </summary>
        public List<INVTTagCompactInfo> GetStructVariableTagsFromFile(
            INVTTagXmlInfo invtTagModel, Guid? deviceId)
        {
            _deviceId = deviceId;
            List<INVTTagCompactInfo> variableTags = new List<INVTTagCompactInfo>();
            // This must run first, because the loop and ParseStructTypeMembers read only the
            // lookups it refills.
            SetDictionaryInfo(invtTagModel);

            try
            {
                foreach (var varItem in typeUserDefineDictionary)
                {
                    INVTTagCompactInfo newVariableTagNode = new INVTTagCompactInfo();
                    newVariableTagNode.Name = varItem.Key;
                    newVariableTagNode.DataType = varItem.Value.Type;
                    newVariableTagNode.ArrayDims = new List<ArrayDimInfo>();
                    newVariableTagNode.SubVariableTags = new List<VariableTagNode>();
                    newVariableTagNode.Comment = "";

                    // No match means a scalar or struct variable, handled in the else branch.
                    Match match = Regex.Match(varItem.Value.Type, pattern);

                    if (match.Success)
                    {
                        //1D array variable
                        string dataType = varItem.Value.Type.Split('[')[0];

                        // The element type is the text before the first "[", so "MyStruct[10]"
                        // gives "MyStruct".
                        newVariableTagNode.DataType = dataType;
                        double arrayLength = 1;

                        // Convert.ToInt32 throws OverflowException for digits beyond int range,
                        // and the catch below then turns the whole result into null.
                        arrayLength = Convert.ToInt32(match.Groups[1].Value);

                        ArrayDimInfo arrayDim = new ArrayDimInfo();
                        arrayDim.ArrStart = 0;
                        // Bounds are zero-based and inclusive: a count of 10 gives ArrStart 0 and
                        // ArrEnd 9, and a count of 0 gives ArrEnd -1.
                        arrayDim.ArrEnd = (int)arrayLength - 1;
                        newVariableTagNode.ArrayDims.Add(arrayDim);

                        // The struct's members are added once, as a template for the element type,
                        // not once per array element.
                        if (typeStructDictionary.ContainsKey(dataType))
                        {
                            ParseStructTypeMembers(dataType, newVariableTagNode.SubVariableTags);
                        }                        
                    }
                    else//普通变量                    
                    {
                        // Types missing from the struct lookup, such as simple types, get no sub
                        // tags.
                        if (typeStructDictionary.ContainsKey(varItem.Value.Type))
                        {
                            ParseStructTypeMembers(varItem.Value.Type, newVariableTagNode.SubVariableTags);
                        }
                    }
                    variableTags.Add(newVariableTagNode);
                }

                return variableTags; 

            }
            catch (Exception exception)
            {
                LoggingService.Error("GetStructVariableTagsFromFile===>" + exception.ToString());
                // Failure is signalled by null rather than by a partial list.
                return null;
            }
        }
        /// <summary>
        /// Clears and refills the four lookups from the model's type list, user structs, user
        /// variables and software elements. In each section, a null or empty source leaves that
        /// lookup empty.
        /// </summary>
        private void SetDictionaryInfo(INVTTagXmlInfo invtSymbol)
        {
            //Simple:先去除Simple
            typeSimpleDictionary.Clear();            
            // Simple types are copied into new objects that hold only Name and Size, and a
            // repeated name keeps the first entry.
            if (invtSymbol.TypeList.TypeSimpleItems != null && invtSymbol.TypeList.TypeSimpleItems.Count() > 0)
            {
                #region Type list
                foreach (var ele in invtSymbol.TypeList.TypeSimpleItems)
                {
                    if (!typeSimpleDictionary.ContainsKey(ele.Name))
                    {
                        INVTSymbolTypeSimple temp = new INVTSymbolTypeSimple();
                        temp.Name = ele.Name;
                        temp.Size = ele.Size;
                        typeSimpleDictionary.Add(ele.Name, temp);
                    }
                }
                #endregion
            }
            
            
            typeStructDictionary.Clear();
            // Structs are stored as the model's own objects. The name check is against simple-type
            // names, so a struct that shares a simple type's name is left out, and variables of
            // that type are then treated as simple.
            if (invtSymbol.UserDefineStruct.Struct != null && invtSymbol.UserDefineStruct.Struct.Count() > 0)
            {
                #region Type Struct
                foreach (var ele in invtSymbol.UserDefineStruct.Struct)
                {
                    if (!typeSimpleDictionary.ContainsKey(ele.Name))
                    {
                        typeStructDictionary.Add(ele.Name, ele);
                    }                    
                }
                #endregion
            }


            typeUserDefineDictionary.Clear();
            // A repeated variable name keeps the first entry, so later declarations of that name
            // produce no tag.
            if (invtSymbol.UserDefineVars.VarItems != null && invtSymbol.UserDefineVars.VarItems.Count() > 0)
            {
                #region FB_DEBUG_VARIABLE
                foreach (var ele in invtSymbol.UserDefineVars.VarItems)
                {
                    if (!typeUserDefineDictionary.ContainsKey(ele.Name))
                    {
                        typeUserDefineDictionary.Add(ele.Name, ele);
                    }
                }
                #endregion
            }

            typeSoftWareDictionary.Clear();
            if (invtSymbol.SoftWareElems.ElemItems != null && invtSymbol.SoftWareElems.ElemItems.Count() > 0)
            {
                #region POUS
                foreach (var ele in invtSymbol.SoftWareElems.ElemItems)
                {
                    if (!typeSoftWareDictionary.ContainsKey(ele.Name))
                    {
                        typeSoftWareDictionary.Add(ele.Name, ele);
                    }
                }
                #endregion
            }
        }
        /// <summary>
        /// Appends one VariableTagNode per member of the named struct to variableTagNodes, copying
        /// name, type and ByteOffset, and builds the nested tree depth first. Callers check
        /// ContainsKey before calling, so the indexer finds the entry. Errors are logged and
        /// swallowed here, which leaves the list with whatever members were added before the
        /// failure; the exception does not reach GetStructVariableTagsFromFile.
        /// </summary>
        private void ParseStructTypeMembers(string structType, List<VariableTagNode> variableTagNodes)
        {
            try
            {
                var userStructInfo = typeStructDictionary[structType];
                if (userStructInfo != null)
                {
                    foreach (var structItem in userStructInfo.StructItems)
                    {
                        var newStructTag = new VariableTagNode();
                        newStructTag.Name = structItem.Name;
                        newStructTag.DataType = structItem.Type;
                        newStructTag.ArrayDims = new List<ArrayDimInfo>();
                        newStructTag.SubVariableTags = new List<VariableTagNode>();
                        newStructTag.Comment = "";
                        // Members carry their ByteOffset from the struct definition, while
                        // INVTTagCompactInfo has no offset property.
                        newStructTag.Offset = structItem.ByteOffset;
          
                        Match match = Regex.Match(structItem.Type, pattern);

                        if (match.Success)
                        {

                            //1D array variable
                            var dataType = structItem.Type.Split('[')[0];

                            newStructTag.DataType = dataType;
                            double arrayLength = 1;

                            arrayLength = Convert.ToInt32(match.Groups[1].Value);

                            ArrayDimInfo arrayDim = new ArrayDimInfo();
                            arrayDim.ArrStart = 0;
                            // These are the same zero-based inclusive bounds as for variables, so
                            // "REAL[4]" gives 0..3.
                            arrayDim.ArrEnd = (int)arrayLength - 1;
                            newStructTag.ArrayDims.Add(arrayDim);


                            if (typeStructDictionary.ContainsKey(dataType))
                            {
                                ParseStructTypeMembers(dataType, newStructTag.SubVariableTags);
                            }
                        }
                        else
                        {
                            if (typeStructDictionary.ContainsKey(structItem.Type))
                            {
                                ParseStructTypeMembers(structItem.Type, newStructTag.SubVariableTags);
                            }
                        }
                        variableTagNodes.Add(newStructTag);
                    }
                }
            }
            catch (System.Exception ex)
            {
                LoggingService.Error("ParseStructTypeMembers Exception===>" + ex.ToString());
            }
        }
    }
}
