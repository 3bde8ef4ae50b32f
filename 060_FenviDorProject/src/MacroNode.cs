/*
 * Macro branch of the project tree. It takes the macro collection from the current project if one
 * exists, and listens for project loads through a weak event. Each load moves the subscription to
 * the new project's collection and rebuilds. While attached, any collection change also rebuilds.
 * The rebuild shows a user.h entry first if present, then the common and sub macro groups, each
 * built and expanded.
 */
namespace FenviDor.Project
{
    using System;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using ICSharpCode.Core;
    using Torvoto;
    using Torvoto.Core;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.Macro;
    using FenviDor.Macro;
    using FenviDor.Services.Fs;

    public class MacroNode : TreeNode, IWeakEventListener
    {
        public MacroNode()
        {
            // With no current project, Macros stays null until a project loads.
            if (FsProjectService.CurrentProject != null)
            {
                Macros = FsProjectService.CurrentProject.MacroLib.Macros;
            }
            // Weak registration, so the project-loaded source holds this node only weakly.
            ProjectLoadedWeakEventManager.AddListener(this);
            this.Name = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.ProjectBrower.Macro}");
            ShowIcon = true;
            IconHeight = 16;
            IconWidth = 16;
            IconKey = "Icon.FenviDor.Macro";
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            SubscribeEvents();
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            UnsubscribeEvents();
        }

        void SubscribeEvents()
        {
            Macros.CollectionChanged += OnMacrosCollectionChanged;
        }

        void UnsubscribeEvents()
        {
            // Lets OnProjectLoaded unsubscribe even when no collection was captured at
            // construction.
            if (Macros == null)
            {
                return;
            }
            Macros.CollectionChanged -= OnMacrosCollectionChanged;
        }

        private void OnMacrosCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
                BuildNodes();
        }

        public void BuildNodes()
        {
            ClearChildren();

           // user.h is matched by exact, case-sensitive name and is shown first, outside both
           // groups.
           var macroInfo = Macros.FirstOrDefault(x => x.NameWithSuffix == "user.h");
            if (macroInfo != null)
            {
                AddChild(new MacroItemNode(macroInfo));
            }

            // Where is deferred, so each group receives a query over Macros filtered by MacroType,
            // evaluated whenever the group enumerates it.
            var commonNode = new CommonMacroNode(Macros.Where(t => t.MacroType == MacroType.CommonMacro));
            commonNode.BuildNodes();
            commonNode.Expand();
            AddChild(commonNode);

            var subNode = new SubMacroNode(Macros.Where(t => t.MacroType == MacroType.SubMacro));
            subNode.BuildNodes();
            subNode.Expand();
            AddChild(subNode);
        }

        #region IWeakEventListener 成员

        public bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
        {
            if (managerType == typeof(ProjectLoadedWeakEventManager))
            {
                OnProjectLoaded(sender, e);
                return true;
            }
            return false;
        }

        private void OnProjectLoaded(object sender, EventArgs eventArgs)
        {
            // The old collection is unhooked before being replaced, so it no longer triggers
            // rebuilds. The new one is then subscribed and the tree rebuilt, whether or not the
            // node is attached.
            UnsubscribeEvents();
            Macros = FsProjectService.CurrentProject.MacroLib.Macros;
            SubscribeEvents();
            BuildNodes();
        }
        #endregion

        #region 发布订阅相关
        /// <summary>
        /// Read by the subscription methods and BuildNodes, and replaced on each project load.
        /// </summary>
        protected MacroCollection Macros { get; set; } 
        #endregion
    }
}
