/*
 * Tree entry for one macro. The label is the macro name with a .c suffix, refreshed when the model
 * reports a NameWithSuffix change while the node is attached. The context menu offers copy, edit,
 * remove and rename. Copy goes to the project's macro service. Edit, remove and rename are
 * application service calls keyed by the macro's UniqueId and MacroType, and a double click also
 * edits.
 */
namespace FenviDor.Project
{
    using ICSharpCode.Core;
    using Torvoto;
    using Torvoto.Core;
    using FenviDor.Macro;
    using FenviDor.Hmi.Services;

    public class MacroItemNode : ProjectTreeNode
    {
        public MacroItemNode(MacroInfo info)
        {
            ContextMenu.Add(new MenuNode()
            {
                Action = CopyMacro,
                Caption = StringParser.Parse("${res:复制}")
            });
            ContextMenu.Add(new MenuNode()
            {
                Action = EditMacro,
                Caption = StringParser.Parse("${res:FenviDor.Project.Macro.Edit}")
            });
            ContextMenu.Add(new MenuNode()
            {
                Action = RemoveMacro,
                Caption = StringParser.Parse("${res:FenviDor.Project.Macro.Remove}")
            });
            ContextMenu.Add(new MenuNode()
            {
                Action = EditMacroName,
                Caption = StringParser.Parse("${res:FenviDor.Project.Macro.Rename}")
            });
            // Model must be set before UpdateName, which reads Model.Name.
            Model = info;
            UpdateName();
            IconKey = "Icon.FenviDor.MacroItem";
        }

        private void CopyMacro()
        {
            // Copy passes only UniqueId and goes through the current project's services.
            HmiServices.ProjectService.CurrentProject.Services.MacroService.Copy(Model.UniqueId);
        }

        private void EditMacro()
        {
            // Edit, remove and rename all pass both UniqueId and MacroType, so the handler can
            // tell macro kinds apart.
            AppService.Invoke("EditMacroInfoById", this.Model.UniqueId, this.Model.MacroType);
        }

        private void RemoveMacro()
        {
            AppService.Invoke("RemoveMacroById", this.Model.UniqueId, this.Model.MacroType);
        }

        private void EditMacroName()
        {
            AppService.Invoke("EditMacroNameById", this.Model.UniqueId, this.Model.MacroType);
        }

        public override void OnAttached(IParent parent)
        {
            base.OnAttached(parent);
            Model.PropertyChanged += OnModelPropertyChanged;
        }

        public override void OnDetached(IParent parent)
        {
            base.OnDetached(parent);
            Model.PropertyChanged -= OnModelPropertyChanged;
        }

        private void OnModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The trigger is NameWithSuffix, but the label is built from Name; for example, Name
            // Init gives Init.c.
            if (e.PropertyName == MacroInfo.NameWithSuffixProperty.Name)
            {
                UpdateName();
            }
        }

        private void UpdateName()
        {
            this.Name = $"{Model.Name}.c";
        }

        /// <summary>
        /// Set once in the constructor; the property handler is attached to this instance.
        /// </summary>
        public MacroInfo Model { get; }

        public override void DoubleClick()
        {
            base.DoubleClick();
            EditMacro();
        }

    }
}
