/*
 * Builds one node of the input-hint tree from an XML Node element. It reads the Name and Tip in
 * the current language, falling back to the default language. It also reads the Code, Example and
 * Function text, an IsStruct flag, a Paras argument list and nested Node elements as children. The
 * constructor recurses for each nested Node, so a whole subtree is built at once, and TryGet then
 * searches that subtree by Function.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml.Linq;
using FenviDor.Services.Fs;

namespace FenviDor.Macro
{
    public class InputHelperItem
    {
        #region Properties
        public string Name { get; private set; }
        public string Tip { get; private set; }
        public string Code { get; private set; }
        public string Example { get; private set; }
        public string Function { get; private set; }
        public bool IsStruct { get; private set; }
        public Collection<InputHelperItem> Childs { get; private set; }
        #endregion
        public InputHelperItem(XElement el, string lang,string defaultLang)
        {
            Childs=new Collection<InputHelperItem>();
            // SetName runs before the loop and always leaves Name non-null, at worst as an empty
            // string, so the Node branch below adds every nested node.
            SetName(el, lang,defaultLang);
            SetTip(el, lang, defaultLang);

            foreach (XElement xElement in el.Elements())
            {
                // A Tip in the current language found here replaces the one SetTip chose; every
                // Tip element needs a Lang attribute, or reading its Value throws a
                // NullReferenceException.
                if (xElement.Name == "Tip" && xElement.Attribute("Lang").Value == lang)
                {
                    Tip = xElement.Value;
                }
                else if (xElement.Name == "Code")
                {
                    Code = xElement.Value;
                }
                else if (xElement.Name == "Example")
                {
                    Example = xElement.Value;
                }
                else if (xElement.Name == "Function")
                {
                    Function = xElement.Value;
                    // Any attribute on Function requires one named IsStruct, or First throws; only
                    // the exact text "true" sets the flag.
                    if(xElement.HasAttributes)
                        IsStruct=xElement.Attributes().First(t=>t.Name=="IsStruct").Value=="true";

                }
                else if (xElement.Name == "Paras")
                {
                    // If Paras appears more than once, the last one wins.
                    Arguments=new Arguments(xElement);
                }
                else if (xElement.Name == "Node" && Name != null)
                {
                    Childs.Add(new InputHelperItem(xElement, lang,defaultLang));
                }
            }
        }

        /// <summary>
        /// Takes the Name in the current language, then in the default language, then the empty
        /// string; SetTip follows the same order for Tip.
        /// </summary>
        private void SetName(XElement el, string lang,string defaultLang)
        {
            var nameelement = GetNameElement(el, lang);
            if (nameelement != null)
            {
                Name = nameelement.Value;
                return;
            }
            
            var defaultNameElement = GetNameElement(el, defaultLang);
            Name = defaultNameElement==null?string.Empty:defaultNameElement.Value;
        }

        private void SetTip(XElement el, string lang, string defaultLang)
        {
            var tipelement = GetTipElement(el, lang);
            if (tipelement != null)
            {
                Tip = tipelement.Value;
                return;
            }

            var defaultTipElement = GetTipElement(el, defaultLang);
            Tip = defaultTipElement==null?string.Empty:defaultTipElement.Value;
        }

        private static XElement GetNameElement(XElement el, string lang)
        {
            return el.Elements("Name").FirstOrDefault(t => t.Attribute("Lang").Value == lang);
        }

        private static XElement GetTipElement(XElement el, string lang)
        {
            return el.Elements("Tip").FirstOrDefault(t => t.Attribute("Lang").Value == lang);
        }

        public Arguments Arguments { get; private set; }

        /// <summary>
        /// Leaves every property at its default, Childs included.
        /// </summary>
        public InputHelperItem(){}

        /// <summary>
        /// Depth-first search where this node is checked before its children; the first match in
        /// document order is returned, or null if none matches. Example: with children A and B both
        /// having Function "f", A is returned.
        /// </summary>
        public InputHelperItem TryGet(string function)
        {
            if (Function == function)
                return this;
            foreach (var c in Childs)
            {
                InputHelperItem item=c.TryGet(function);
                if (item != null)
                    return item;
            }
            return null;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
