using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport.PrivalixHelp;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Services;
using Microsoft.VisualBasic.FileIO;

namespace FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser
{
  /// <summary>
  /// Reads a Codesys symbol configuration file (the XML the PLC project exports) into the tag
  /// tree: one node for the application, holding a node per variable list or program under it,
  /// one per variable below those. A variable's type is looked up in the file's type list: a simple type gives its IEC name
  /// (strings their length), an array its dimensions on its element type, a structure its members
  /// as sub-tags. Returns null when the file is missing or isn't a symbol configuration.
  /// </summary>
  public class CodesysTagParser : IParseStructVariableTag
  {
    private const int DefaultStringLength = 80;
    private const int MaxStringLength = 1000;

    private Dictionary<string, CodesysSymbolTypeSimple> _simpleTypes;
    private Dictionary<string, CodesysSymbolTypeArray> _arrayTypes;
    private Dictionary<string, CodesysSymbolTypeUserDef> _userDefTypes;

    public List<VariableTagNode> GetStructVariableTagsFromFile(string filePath)
    {
      var configuration = StructVariableTagUtility.DeserializeFromXml<CodesysSymbolConfiguration>(filePath);
      if (configuration?.NodeList?.RootNode == null)
        return null;

      var typeList = configuration.TypeList ?? new CodesysSymbolTypeList();
      _simpleTypes = ByName(typeList.TypeSimpleItems, t => t.Name);
      _arrayTypes = ByName(typeList.TypeArrayItems, t => t.Name);
      _userDefTypes = ByName(typeList.TypeUserDefItems, t => t.Name);

      var root = configuration.NodeList.RootNode;
      var application = CreateNode(new CodesysSymbolNode { Name = root.Name, Nodes = root.Nodes });
      return application == null ? new List<VariableTagNode>() : new List<VariableTagNode> { application };
    }

    private static Dictionary<string, T> ByName<T>(T[] items, Func<T, string> name)
    {
      var dic = new Dictionary<string, T>();
      foreach (var item in items ?? new T[0])
      {
        if (!string.IsNullOrEmpty(name(item)))
          dic[name(item)] = item;
      }
      return dic;
    }

    /// <summary>A folder keeps the variables below it; a folder left empty is dropped.</summary>
    private VariableTagNode CreateNode(CodesysSymbolNode node)
    {
      if (!string.IsNullOrEmpty(node.Type))
        return CreateTypedNode(node.Name, node.Type, node.Comment, 0);

      var folder = new VariableTagNode(node.Name, node.Comment);
      foreach (var child in node.Nodes ?? new CodesysSymbolNode[0])
      {
        var tag = CreateNode(child);
        if (tag != null)
          folder.SubVariableTags.Add(tag);
      }
      return folder.SubVariableTags.Count > 0 ? folder : null;
    }

    /// <summary>
    /// A node for a variable or member of the named type; null for a type the file doesn't
    /// describe. depth stops a structure that contains itself.
    /// </summary>
    private VariableTagNode CreateTypedNode(string name, string typeName, string comment, int depth)
    {
      if (depth > 32)
        return null;

      var arrayDims = new List<ArrayDimInfo>();
      // Arrays of arrays add their dimensions in order, outer first.
      while (_arrayTypes.TryGetValue(typeName, out var arrayType))
      {
        arrayDims.AddRange((arrayType.ArrayDims ?? new CodesysSymbolArrayDim[0])
          .Select(d => new ArrayDimInfo { ArrStart = d.ArrStart, ArrEnd = d.ArrEnd }));
        typeName = arrayType.BaseType ?? string.Empty;
      }
      var dims = arrayDims.Count > 0 ? arrayDims : null;

      if (_userDefTypes.TryGetValue(typeName, out var userDef))
      {
        // An enumeration is a value of its base type.
        if (userDef.UserDefElements == null || userDef.UserDefElements.Length == 0 || !string.IsNullOrEmpty(userDef.BaseType))
        {
          if (string.IsNullOrEmpty(userDef.BaseType))
            return null;
          var basic = CreateTypedNode(name, userDef.BaseType, comment, depth + 1);
          if (basic != null && dims != null)
            basic.ArrayDims = dims.Concat(basic.ArrayDims ?? new List<ArrayDimInfo>()).ToList();
          return basic;
        }

        var structure = new VariableTagNode(name, comment) { ArrayDims = dims };
        foreach (var element in userDef.UserDefElements)
        {
          var member = CreateTypedNode(element.IecName, element.Type ?? string.Empty, element.Comment, depth + 1);
          if (member != null)
            structure.SubVariableTags.Add(member);
        }
        return structure.SubVariableTags.Count > 0 ? structure : null;
      }

      string iecName;
      if (_simpleTypes.TryGetValue(typeName, out var simple))
      {
        // A subrange is a value of its underlying type.
        iecName = !string.IsNullOrEmpty(simple.SubrangeType) && _simpleTypes.TryGetValue(simple.SubrangeType, out var underlying)
          ? underlying.IecName
          : simple.IecName;
      }
      else
      {
        return null;
      }
      if (string.IsNullOrEmpty(iecName))
        return null;

      iecName = iecName.Trim().ToUpperInvariant();
      int? stringLength = null;
      if (iecName.StartsWith(StructVariableTagUtility.KeywordString) || iecName.StartsWith(StructVariableTagUtility.KeywordWString))
      {
        // STRING(20) is a string of 20 characters; a plain STRING has the PLC's default 80.
        stringLength = DefaultStringLength;
        int bracketIndex = iecName.IndexOf(StructVariableTagUtility.KeywordLeftBracket, StringComparison.Ordinal);
        if (bracketIndex > 0)
        {
          var lengthText = iecName.Substring(bracketIndex + 1).Replace(StructVariableTagUtility.KeywordRightBracket, string.Empty);
          if (int.TryParse(lengthText, out int length))
            stringLength = Math.Min(length, MaxStringLength);
          iecName = iecName.Substring(0, bracketIndex).Trim();
        }
      }
      else if (iecName == StructVariableTagUtility.KeywordDateAndTime)
      {
        iecName = StructVariableTagUtility.KeywordDateTime;
      }

      return new VariableTagNode(name, iecName, stringLength, dims, comment);
    }

    /// <summary>
    /// Reads a comma-separated tag export into its rows of fields (quoted fields allowed). Lines
    /// that start with '#' are the export's marker line and are skipped, so row 0 is the header.
    /// </summary>
    public static List<string[]> TextFieldParserTag(string fileName)
    {
      var rows = new List<string[]>();
      using (var parser = new TextFieldParser(fileName, System.Text.Encoding.Default, true))
      {
        parser.TextFieldType = FieldType.Delimited;
        parser.SetDelimiters(",");
        parser.HasFieldsEnclosedInQuotes = true;
        parser.CommentTokens = new[] { "#" };
        while (!parser.EndOfData)
          rows.Add(parser.ReadFields());
      }
      return rows;
    }

    /// <summary>
    /// Turns a PLC programming tool's variable export (row 0 the header; name at column 0, type
    /// at 2, address "REGISTER NUMBER" at 5) into rows of the tag library's CSV columns (head) for
    /// the device: the register's width from the device's register list, the number read as
    /// decimal, else as hex. tagArrs is the empty row each row starts from.
    /// </summary>
    public static List<string[]> ImportFieldParserTag(string fileName, string[] tagArrs, string[] head, IObservableDevice device)
    {
      return ImportFieldVEICHIVC5ParserTag(fileName, tagArrs, head, device, null);
    }

    /// <summary>
    /// As ImportFieldParserTag, for the drive family whose export has the same columns; code is
    /// the family the caller found ("8270" serial, "8276" Ethernet). An AccessRight column, where
    /// head has one, gets 0.
    /// </summary>
    public static List<string[]> ImportFieldVEICHIVC5ParserTag(string fileName, string[] tagArrs, string[] head, IObservableDevice device, string code)
    {
      var services = HmiServices.ProjectService.CurrentProject.Services;
      var registers = (device.GetConfiguration() as IHasRegisters)?.Registers.ToList() ?? new List<IRegister>();
      var plcId = services.DeviceService.GetPLCIdByDeviceId(device.Id);
      var result = new List<string[]>();
      var rows = TextFieldParserTag(fileName);
      for (var i = 1; i < rows.Count; i++)
      {
        var fields = rows[i];
        var address = fields[5].Trim().Split(' ');
        var register = registers.First(r => string.Equals(r.Name, address[0], StringComparison.OrdinalIgnoreCase));
        uint mainAddress;
        if (!uint.TryParse(address[1], out mainAddress))
          mainAddress = Convert.ToUInt32(address[1], 16);
        var isBit = string.Equals(fields[2].Trim(), "bool", StringComparison.OrdinalIgnoreCase);
        var row = (string[])tagArrs.Clone();
        void Set(string column, string value)
        {
          var index = Array.IndexOf(head, column);
          if (index >= 0)
            row[index] = value;
        }
        Set("Sn", string.Empty);
        Set("LabelName", fields[0].Trim());
        Set("DeviceAlias", device.Name);
        Set("RegName", register.Name);
        Set("RegisterTypes", (isBit ? AddressWidthType.Bit : register.AddressWidth).ToString());
        Set("StationNo", "0");
        Set("IsUseStationNoIndex", bool.FalseString);
        Set("MainAddress", mainAddress.ToString());
        Set("SubAddress", "0");
        Set("BlockAddress", string.Empty);
        Set("IsUseBlockAddressIndex", bool.FalseString);
        Set("UseWordAsBit", bool.FalseString);
        Set("PlcId", plcId?.ToString() ?? "0");
        Set("Version", "1");
        Set("AccessRight", "0");
        result.Add(row);
      }
      return result;
    }
  }
}
