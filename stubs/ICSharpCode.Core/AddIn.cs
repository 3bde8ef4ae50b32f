// Stand-in for the IDE host's add-in manifest in ICSharpCode.Core (AddIn): reads one add-in's manifest, an XML
// file of <AddIn name> with <Runtime><Import assembly/></Runtime> and <Path name> elements, puts each element of a
// path into the AddInTree as a Codon, and makes the objects the codons name by class from the imported assemblies.
// An <Import> may hold <ConditionEvaluator name class/> (registered in the tree by name); a <Condition name
// action> in a path gives each item inside it that condition; an item's child items go under "path/id".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace ICSharpCode.Core
{
    public class AddIn
    {
        readonly List<Assembly> assemblies = new List<Assembly>();

        AddIn(string name, string fileName)
        {
            Name = name;
            FileName = fileName;
        }

        public string Name { get; }

        public string FileName { get; }

        /// <summary>Reads the manifest into the tree; its assemblies are loaded from its folder or by name.</summary>
        public static AddIn Load(string fileName)
        {
            var root = XDocument.Load(fileName).Root;
            if (root == null || root.Name.LocalName != "AddIn")
                throw new AddInLoadException(fileName + " is not an add-in manifest.");
            var addIn = new AddIn((string)root.Attribute("name"), Path.GetFullPath(fileName));
            foreach (var import in root.Elements("Runtime").Elements("Import"))
                addIn.assemblies.Add(LoadAssembly(Path.GetDirectoryName(addIn.FileName), (string)import.Attribute("assembly")));
            foreach (var evaluator in root.Elements("Runtime").Elements("Import").Elements("ConditionEvaluator"))
                AddInTree.ConditionEvaluators[(string)evaluator.Attribute("name")] =
                    (IConditionEvaluator)addIn.CreateObject((string)evaluator.Attribute("class"));
            foreach (var path in root.Elements("Path"))
                addIn.AddItems((string)path.Attribute("name"), path, new Condition[0]);
            AddInTree.AddIns.Add(addIn);
            return addIn;
        }

        void AddItems(string path, XElement parent, Condition[] conditions)
        {
            var node = AddInTree.GetTreeNode(path);
            foreach (var item in parent.Elements())
            {
                var attributes = item.Attributes().ToDictionary(a => a.Name.LocalName, a => a.Value);
                if (item.Name.LocalName == "Condition")
                {
                    AddItems(path, item, conditions.Concat(new[] { new Condition(attributes) }).ToArray());
                    continue;
                }
                var codon = new Codon(this, item.Name.LocalName, attributes, conditions);
                node.Codons.Add(codon);
                if (item.HasElements)
                    AddItems(path + "/" + codon.Id, item, new Condition[0]);
            }
        }

        static Assembly LoadAssembly(string folder, string file)
        {
            var name = Path.GetFileNameWithoutExtension(file);
            var loaded = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == name);
            if (loaded != null)
                return loaded;
            var path = Path.Combine(folder, file);
            return File.Exists(path) ? Assembly.LoadFrom(path) : Assembly.Load(name);
        }

        /// <summary>The class of the add-in's assemblies; null when none holds it.</summary>
        public Type FindType(string className)
        {
            return assemblies.Select(a => a.GetType(className, false)).FirstOrDefault(t => t != null);
        }

        /// <summary>A new object of the class (its classes may be internal).</summary>
        public object CreateObject(string className)
        {
            var type = FindType(className);
            if (type == null)
                throw new AddInLoadException("Class " + className + " not found in add-in " + Name + ".");
            return Activator.CreateInstance(type, true);
        }
    }

    public class AddInLoadException : Exception
    {
        public AddInLoadException(string message) : base(message) { }
    }
}
