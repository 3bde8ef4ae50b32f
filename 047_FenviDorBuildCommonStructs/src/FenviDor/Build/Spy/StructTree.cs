/*
 * Builds the structure tree of a binary file by parsing it from offset 0 with StartSeg into a root
 * node held by a new GenerateContext. The file is opened read-only with no sharing. Any failure is
 * shown in a message box and logged, and the context is returned either way, possibly holding a
 * partial tree.
 */
namespace FenviDor.Build.Spy
{
    using System;
    using System.IO;
    using System.Windows;
    using FenviDor.Build.Common;
    using FenviDor.Build.Common.Structs;
    using ICSharpCode.Core;

    public class StructTree
    {
        public static GenerateContext Generate(string filePath)
        {
            var context = new GenerateContext();
            var root = new StructNode(Icons.RootIcon, "起始段", null, StructNodeType.None);
            context.RootNode = root;

            try
            {
                using (var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    var reader = new BinaryReader(stream);

                    var startSeg = new StartSeg();
                    startSeg.GenerateStructNode(reader, root, context, null);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("读取失败。\r\n" + ex.Message);
                LoggingService.Error("读取失败。", ex);
            }

            return context;
        }
    }
}
