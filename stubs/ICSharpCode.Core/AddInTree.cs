// Stand-in for the IDE host's add-in tree in ICSharpCode.Core (AddInTree, AddInTreeNode, Codon,
// Condition, IConditionEvaluator): the paths under which the host keeps the items that add-ins
// declare, and the conditions that enable them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace ICSharpCode.Core
{
    public static class AddInTree
    {
        static readonly Dictionary<string, AddInTreeNode> nodes = new Dictionary<string, AddInTreeNode>();

        /// <summary>The add-ins whose manifests were read (AddIn.Load).</summary>
        public static List<AddIn> AddIns { get; } = new List<AddIn>();

        /// <summary>The evaluators of the conditions by name, as the manifests register them.</summary>
        public static Dictionary<string, IConditionEvaluator> ConditionEvaluators { get; } = new Dictionary<string, IConditionEvaluator>();

        /// <summary>The makers of a manifest's items by element name; an item of another kind is an object of its class.</summary>
        public static Dictionary<string, Func<Codon, object, object>> Doozers { get; } = new Dictionary<string, Func<Codon, object, object>>();

        /// <summary>The paths that hold nodes.</summary>
        public static IList<string> Paths
        {
            get { lock (nodes) return nodes.Keys.ToList(); }
        }

        /// <summary>The node of the path, made when nothing is there yet.</summary>
        public static AddInTreeNode GetTreeNode(string path)
        {
            lock (nodes)
            {
                AddInTreeNode node;
                if (!nodes.TryGetValue(path, out node))
                    nodes[path] = node = new AddInTreeNode();
                return node;
            }
        }

        /// <summary>The item at "folder/id"; throws when there is none.</summary>
        public static object BuildItem(string path, object caller)
        {
            int slash = path.LastIndexOf('/');
            var node = GetTreeNode(path.Substring(0, slash));
            var codon = node.Codons.FirstOrDefault(c => c.Id == path.Substring(slash + 1));
            if (codon == null)
                throw new TreePathNotFoundException(path);
            return codon.BuildItem(caller);
        }
    }

    public class AddInTreeNode
    {
        public List<Codon> Codons { get; } = new List<Codon>();

        /// <summary>The items whose conditions don't exclude them.</summary>
        public List<T> BuildChildItems<T>(object caller)
        {
            return Codons.Where(c => c.GetFailedAction(caller) != ConditionFailedAction.Exclude)
                .Select(c => c.BuildItem(caller)).OfType<T>().ToList();
        }
    }

    /// <summary>One item of the tree: its id, its attributes and the maker of the object it stands for.</summary>
    public class Codon
    {
        readonly Func<object, object> build;
        readonly IDictionary<string, string> attributes;

        public Codon(string id, IDictionary<string, string> attributes, Func<object, object> build)
        {
            Id = id;
            this.attributes = attributes ?? new Dictionary<string, string>();
            this.build = build;
        }

        /// <summary>An item of an add-in's manifest: its element name, its attributes (id among them), the conditions it is in.</summary>
        public Codon(AddIn addIn, string name, IDictionary<string, string> attributes, IList<Condition> conditions = null)
            : this(attributes.ContainsKey("id") ? attributes["id"] : null, attributes, null)
        {
            AddIn = addIn;
            Name = name;
            Conditions = conditions ?? new Condition[0];
        }

        /// <summary>The conditions the item is in, outermost first.</summary>
        public IList<Condition> Conditions { get; } = new Condition[0];

        /// <summary>What to do with the item now: Nothing when every condition holds, else the action of the first that fails.</summary>
        public ConditionFailedAction GetFailedAction(object caller)
        {
            var failed = Conditions.FirstOrDefault(c => !c.IsValid(caller));
            return failed == null ? ConditionFailedAction.Nothing : failed.Action;
        }

        public string Id { get; }

        /// <summary>The element name of a manifest's item (Class, MenuItem, Pad, ...).</summary>
        public string Name { get; }

        public AddIn AddIn { get; }

        /// <summary>The attribute of the name; null when the item has none.</summary>
        public string this[string key]
        {
            get
            {
                string value;
                return attributes.TryGetValue(key, out value) ? value : null;
            }
        }

        public object BuildItem(object caller)
        {
            if (build != null)
                return build(caller);
            Func<Codon, object, object> doozer;
            if (Name != null && AddInTree.Doozers.TryGetValue(Name, out doozer))
                return doozer(this, caller);
            return AddIn.CreateObject(this["class"]);
        }
    }

    public class TreePathNotFoundException : Exception
    {
        public TreePathNotFoundException(string path) : base("Treepath not found: " + path) { }
    }

    /// <summary>What happens to an item whose condition fails: it is left out, or shown disabled.</summary>
    public enum ConditionFailedAction
    {
        Nothing,
        Exclude,
        Disable
    }

    /// <summary>A named condition of the tree; the evaluator of that name decides it.</summary>
    public class Condition
    {
        readonly IDictionary<string, string> attributes;

        public Condition(string name)
            : this(new Dictionary<string, string> { { "name", name } })
        {
        }

        /// <summary>A manifest's condition: its name, its action ("Exclude", the default, or "Disable") and the evaluator's other attributes.</summary>
        public Condition(IDictionary<string, string> attributes)
        {
            this.attributes = attributes;
            Name = this["name"];
            ConditionFailedAction action;
            Action = Enum.TryParse(this["action"], true, out action) ? action : ConditionFailedAction.Exclude;
        }

        public string Name { get; }

        public ConditionFailedAction Action { get; }

        /// <summary>The attribute of the name; null when the condition has none.</summary>
        public string this[string key]
        {
            get
            {
                string value;
                return attributes.TryGetValue(key, out value) ? value : null;
            }
        }

        /// <summary>Asks the evaluator of the condition's name; throws when none is registered under it.</summary>
        public bool IsValid(object caller)
        {
            IConditionEvaluator evaluator;
            if (Name == null || !AddInTree.ConditionEvaluators.TryGetValue(Name, out evaluator))
                throw new AddInLoadException("No condition evaluator is registered as " + Name + ".");
            return evaluator.IsValid(caller, this);
        }
    }

    public interface IConditionEvaluator
    {
        bool IsValid(object owner, Condition condition);
    }
}
