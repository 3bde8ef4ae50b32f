/*
 * Parent branch listing the Ethernet PLCs of a collection. While attached, it listens to the
 * collection's change notifications. Each change rebuilds one InternetPLCChildNode per entry. A
 * double click opens the IP communication settings.
 */
namespace FenviDor.Project
{
    using System.Collections.Specialized;
    using ICSharpCode.Core;
    using Torvoto;
    using Torvoto.Core;
    using FenviDor.HMI.HMISetting;
    using FenviDor.HMIWizard;
	using FenviDor.Services.Fs;
	using StringParser = FenviDor.Services.Fs.StringParser;

    public class InternetPLCNode : ProjectTreeNode
    {
        public InternetPLCNode(InternetPLCCollection info)
        {
            IconKey = "Icon.FenviDor.InternetPLC";
            this.info = info;
			// Called with no format arguments, so a placeholder such as {0} in the resource text
			// would throw a FormatException.
			Name = string.Format(StringParser.Parse("${res:FenviDor.Project.InternetPLCNode.Name}"));
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            info.CollectionChanged += info_CollectionChanged;
        }

		

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            info.CollectionChanged -= info_CollectionChanged;
        }

        void info_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildNodes();
        }

        public void BuildNodes()
        {
            // Clears before re-adding, so after each change there is exactly one entry per PLC in
            // collection order.
            ClearChildren();
            // The explicit element type in the foreach casts each item, which throws if the
            // collection holds another type.
            foreach (InternetPLCInfo i in info)
            {
                AddChild(new InternetPLCChildNode(i));
            }
        }


		public InternetPLCCollection info { get; private set; }

		public override void DoubleClick()
        {
		    base.DoubleClick();
            AppService.Invoke("HMI.OpenCommunicationSetting", CommunicationSettingType.IP);
        }
    }
}
