using System.Collections.Generic;

namespace FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser
{
  /// <summary>
  /// Reads a PLC's exported variable file into the tag tree; null when the file can't be read.
  /// </summary>
  public interface IParseStructVariableTag
  {
    List<VariableTagNode> GetStructVariableTagsFromFile(string filePath);
  }
}
