/*
 * Holds one variable tag as a serializable tree node, with its name, data type, optional string
 * length, array dimensions, child tags, import and address details, offsets, safety flag and
 * access right. The constructors decide whether a child list exists: the name-only and
 * name-plus-comment forms always create an empty SubVariableTags, while the typed form creates it
 * only when no data type is given.
 */
using System;
using System.Collections.Generic;

namespace FenviDor.HMIWizard.Configurations.VariableTag
{
  [Serializable]
  public class VariableTagNode
  {
    public string OPCUAId { get; set; }
    public string Name { get; set; }
    public string DataType { get; set; }
    public int? StringLength { get; set; }
    public List<ArrayDimInfo> ArrayDims { get; set; }
    public List<VariableTagNode> SubVariableTags { get; set; }
    public string Comment { get; set; }

    public bool IsImport { get; set; }
    public string CfgUUID { get; set; }
    public string IPAddrA { get; set; }
    public string IPAaddrB { get; set; }
    public string ReduFlag { get; set; }

    public string Index { get; set; }
    public string BitOffset { get; set; }
    public string Offset { get; set; }

    public bool IsSafety { get; set; }
    public int AccessRight { get; set; }

    /// <summary>
    /// Leaves every reference property null, including SubVariableTags, so code walking the tree
    /// must check for null.
    /// </summary>
    public VariableTagNode()
    {
    }

    public VariableTagNode(string name)
    {
      this.Name = name;
      this.SubVariableTags = new List<VariableTagNode>();
    }

    public VariableTagNode(string name, string comment)
    {
      this.Name = name;
      // A whitespace-only comment such as "  " leaves Comment null instead of storing blanks.
      if (!string.IsNullOrWhiteSpace(comment))//如果注释不为空
        this.Comment = comment;
      this.SubVariableTags = new List<VariableTagNode>();
    }

    public VariableTagNode(string name, string dataType, int? stringLength,string comment)
    {
      this.Name = name;
      this.DataType = dataType;
      this.StringLength = stringLength;
      if (!string.IsNullOrWhiteSpace(comment))//如果注释不为空
        this.Comment = comment;
      // An empty or null data type marks a structured node that owns children. For example,
      // ("Motor", "", null, "") gets an empty child list and a null Comment, while ("Speed",
      // "REAL", null, "rpm") leaves SubVariableTags null.
      if (string.IsNullOrEmpty(dataType))
        this.SubVariableTags = new List<VariableTagNode>();
    }

    public VariableTagNode(string name, string dataType, int? stringLength, List<ArrayDimInfo> arrayDims, string comment)
      : this(name, dataType, stringLength, comment)
    {
      // Set after the chained constructor has run, so the given list reference is stored as
      // passed, null included.
      this.ArrayDims = arrayDims;
    }
  }
}
