/*
 * Holds the root nodes of the input-hint tree, loaded once from InputHelper.cfg on the first read
 * of Instance, and finds an item anywhere in the tree by Function, searching each root in order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Linq;
using FenviDor.Services.Fs;

namespace FenviDor.Macro
{
    public class InputHelperTree
    {
        private static InputHelperTree _instance;
        
        public Collection<InputHelperItem> Childs { get; private set; }

        public static InputHelperTree Instance
        {
            get { return _instance ?? (_instance = new InputHelperTree()); }
        }

        private InputHelperTree()
        {
            Childs=new Collection<InputHelperItem>();
            // The path is resolved from the application's base directory; a missing or malformed
            // file raises its exception at that first Instance read.
            using (var sr = new StreamReader(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Macro\Config\InputHelper.cfg")))
            {
                var tdata = XElement.Load(sr);
                
                IEnumerable<XElement> nodes = tdata.Elements("Node");
                foreach (XElement xElement in nodes)
                {
                    // Only direct Node children of the root element become roots.
                    Childs.Add(new InputHelperItem(xElement, CultureOptions.CurrentLanguage.Code,CultureOptions.DefaultLanguage.Code));
                }
            }
        }

        public InputHelperItem TryGetFunctionByName(string func)
        {
            foreach (var c in Childs)
            {
                InputHelperItem item=c.TryGet(func);
                if (item != null)
                    return item;
            }
            return null;
        }
    }
}
