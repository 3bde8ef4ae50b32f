/*
 * Persists the address browser's settings as one XML file in the project directory, holding a
 * single CommonConfigInfo child. DoLoad reads the file and either fetches that child from its
 * CommonConfigInfo element or creates a default one when the root has no children. DoSave writes
 * the child under a fresh root and then runs the base save. Both go through getConfigFileName,
 * which first creates the folder and an empty-root file if either is missing, so a first load
 * finds a document to parse.
 */
using System;
using Csla;
using System.Xml.Linq;
using System.IO;
using FenviDor.Asynchronous;
using FenviDor.Model;

namespace FenviDor.AddressBrowser
{
     [Serializable]
    public class AddressBrowserConfigInfo : ProjectModelBase<AddressBrowserConfigInfo>
    {
        public static readonly PropertyInfo<CommonConfigInfo> ConfigProperty = RegisterProperty<CommonConfigInfo>(c => c.Config);
        public CommonConfigInfo Config
        {
            get { return GetProperty(ConfigProperty); }
            set { SetProperty(ConfigProperty, value); }
        }
        protected override void DoLoad(IProgressMonitor progressMonitor)
        {
            base.DoLoad(progressMonitor);

            // The seeded file uses this same root name, so a file this class wrote has a root to
            // read.
            var element = XDocument.Load(getConfigFileName()).Element("AddressBrowserConfigInfo");
            using (BypassPropertyChecks)
            {
                // A freshly seeded file has an empty root, which gives default settings instead of
                // parsing. A root with children but no CommonConfigInfo element would pass null to
                // FetchAsChild.
                if (element.HasElements)
                {
                    Config = CommonConfigInfo.FetchAsChild(element.Element("CommonConfigInfo"));
                }
                else
                {
                    Config = CommonConfigInfo.CreateAsChild();  
                }
            }
        }
        protected override void DoSave()
        {
            var xmlDoc = new XDocument();
            var xmlElement = new XElement("AddressBrowserConfigInfo");
            // The root's Add is the sink, so the child's element becomes the root's only child
            // before the file is written.
            Config.SaveToXml(xmlElement.Add);
            xmlDoc.Add(xmlElement);
            xmlDoc.Save(getConfigFileName());

            base.DoSave();
        }
        private string getConfigFileName()
        {
            // The trailing separator matters because the file name is appended by string
            // concatenation below, not by Path.Combine.
            var path = Path.Combine(base.ProjectDirectory, "HMI\\System\\");

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            var fileName = path + "AddressBrowserConfigInfo.cfg";

            // Seeding an empty root means XDocument.Load never meets a missing file here.
            if (!File.Exists(fileName))
            {
                using (var fs = File.Create(fileName))
                {
                    var xmlDoc = new XDocument(new XElement("AddressBrowserConfigInfo"));

                    xmlDoc.Save(fs);
                }
            }

            return fileName;
        }
    }
}
