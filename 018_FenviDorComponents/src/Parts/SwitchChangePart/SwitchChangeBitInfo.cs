using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Csla;
using Csla.Rules;
using Csla.Core;
using Csla.Rules.CommonRules;
using FenviDor.Components.Rules;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Model;
using FenviDor.Reference;
using FenviDor.Models.HMI;
using FenviDor.Components.Text;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Components.Parts.SwitchChangePart.Bit;
using FenviDor.Hmi.Project;
using ICSharpCode.Core;
using FenviDor.Hmi.Reference;

namespace FenviDor.Components.Parts.SwitchChangePart
{
    /// <summary>
    /// Configuration of a bit-switch control: action, switch type, text source and language, state
    /// list, animation, font and label position. Validates text-library references and converts to
    /// and from SwitchChangeBitInfoDto.
    /// </summary>
    [Serializable]
    public class SwitchChangeBitInfo : XmlModelBase<SwitchChangeBitInfo>, IObservableSwitchChangeTextModel, ISwitchChangeTextModel, ISwitchChangeBitModel, ILanguageDependentSetting
    {
        public static readonly PropertyInfo<bool> IsLanguageIndependentProperty = RegisterProperty<bool>(c => c.IsLanguageIndependent);

        public bool IsLanguageIndependent
        {
            get { return GetProperty<bool>(IsLanguageIndependentProperty); }
            set { SetProperty(IsLanguageIndependentProperty, value); }
        }

        public static readonly PropertyInfo<ActionType> ActionTypeProperty = RegisterProperty<ActionType>(c => c.ActionType);

        public ActionType ActionType
        {
            get { return GetProperty(ActionTypeProperty); }
            set { SetProperty(ActionTypeProperty, value); }
        }

        public static readonly PropertyInfo<SwitchType> SwitchTypeProperty = RegisterProperty<SwitchType>(c => c.SwitchType);

        public SwitchType SwitchType
        {
            get { return GetProperty(SwitchTypeProperty); }
            set { SetProperty(SwitchTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> LanguageProperty = RegisterProperty<int>(c => c.Language);

        public int Language
        {
            get { return GetProperty(LanguageProperty); }
            set { SetProperty(LanguageProperty, value); }
        }
        
        public static readonly PropertyInfo<SwitchChangeTextSourceUsingType> SwitchChangeTextSourceUsingTypeProperty = RegisterProperty<SwitchChangeTextSourceUsingType>(c => c.SwitchChangeTextSourceUsingType);

        public SwitchChangeTextSourceUsingType SwitchChangeTextSourceUsingType
        {
            get { return GetProperty<SwitchChangeTextSourceUsingType>(SwitchChangeTextSourceUsingTypeProperty); }
            set { SetProperty(SwitchChangeTextSourceUsingTypeProperty, value); }
        }

        public static readonly PropertyInfo<Guid> TextLibIdProperty = RegisterProperty<Guid>(c => c.TextLibId);

        public Guid TextLibId
        {
            get { return GetProperty(TextLibIdProperty); }
            set { SetProperty(TextLibIdProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsLableOverRunProperty = RegisterProperty<bool>(c => c.IsLableOverRun);

        public bool IsLableOverRun
        {
            get { return GetProperty(IsLableOverRunProperty); }
            set { SetProperty(IsLableOverRunProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA includes the collection's state when it
        /// tracks edits and validity for this object.
        /// </summary>
        public static readonly PropertyInfo<SwitchChangeStateInfoCollection> SwitchChangeStateInfosProperty = RegisterProperty<SwitchChangeStateInfoCollection>(c => c.SwitchChangeStateInfos, RelationshipTypes.Child);

        public SwitchChangeStateInfoCollection SwitchChangeStateInfos
        {
            get { return GetProperty(SwitchChangeStateInfosProperty); }
            private set { SetProperty(SwitchChangeStateInfosProperty, value); }
        }

        /// <summary>
        /// The explicit interface members expose the concrete children through read-only model
        /// interfaces.
        /// </summary>
        IReadonlyGraphicsAnimation ISwitchChangeTextModel.GraphicsAnimation
        {
            get { return GraphicsAnimation; }
        }

        ITagVerticalPositionModel ISwitchChangeTextModel.TagVerticalPosition
        {
            get { return TagVerticalPosition; }
        }

        IEnumerable<ISwitchChangeStateModel> ISwitchChangeTextModel.SwitchChangeStateInfos
        {
            get { return SwitchChangeStateInfos; }
        }

        /// <summary>
        /// Delegates to the state collection; the result for an unknown id depends on that
        /// collection.
        /// </summary>
        public ISwitchChangeStateModel GetItemById(int statusId)
        {
            return SwitchChangeStateInfos.GetItemById(statusId);
        }
        public static readonly PropertyInfo<GraphicsAnimation> GraphicsAnimationProperty = RegisterProperty<GraphicsAnimation>(c => c.GraphicsAnimation, RelationshipTypes.Child);

        public GraphicsAnimation GraphicsAnimation
        {
            get { return GetProperty(GraphicsAnimationProperty); }
            private set { SetProperty(GraphicsAnimationProperty, value); }
        }
        public static readonly PropertyInfo<FontInfo> FontInfoProperty = RegisterProperty<FontInfo>(c => c.FontInfo, RelationshipTypes.Child);

        public FontInfo FontInfo
        {
            get { return GetProperty(FontInfoProperty); }
            private set { SetProperty(FontInfoProperty, value); }
        }
        public static readonly PropertyInfo<bool> IsAllowSettingDifferentPositionProperty = RegisterProperty<bool>(c => c.IsAllowSettingDifferentPosition);

        public bool IsAllowSettingDifferentPosition
        {
            get { return GetProperty(IsAllowSettingDifferentPositionProperty); }
            set { SetProperty(IsAllowSettingDifferentPositionProperty, value); }
        }
        public static readonly PropertyInfo<TagHorizontalPositionInfo> TagHorizontalPositionProperty = RegisterProperty<TagHorizontalPositionInfo>(c => c.TagHorizontalPosition, RelationshipTypes.Child);

        public TagHorizontalPositionInfo TagHorizontalPosition
        {
            get { return GetProperty(TagHorizontalPositionProperty); }
            private set { SetProperty(TagHorizontalPositionProperty, value); }
        }

        ITagHorizontalPositionModel ISwitchChangeTextModel.TagHorizontalPosition
        {
            get { return TagHorizontalPosition; }
        }
        public static readonly PropertyInfo<TagVerticalPositionInfo> TagVerticalPositionProperty = RegisterProperty<TagVerticalPositionInfo>(c => c.TagVerticalPosition, RelationshipTypes.Child);

        public TagVerticalPositionInfo TagVerticalPosition
        {
            get { return GetProperty(TagVerticalPositionProperty); }
            private set { SetProperty(TagVerticalPositionProperty, value); }
        }

        /// <summary>
        /// Private so that instances are created only through CreateAsChild or FetchAsChild.
        /// </summary>
        private SwitchChangeBitInfo()
        {
        }

        public static SwitchChangeBitInfo CreateAsChild()
        {
            return DataPortal.CreateChild<SwitchChangeBitInfo>();
        }

        protected override void Child_Create()
        {
            // Bypassing property checks sets the defaults without running rules or raising change
            // events before the object is fully built.
            using (BypassPropertyChecks)
            {
                SwitchChangeTextSourceUsingType = SwitchChangeTextSourceUsingType.FromTextLib;
                // The language defaults to 1, not 0.
                Language = 1;
                IsLableOverRun = true;
                // Every child object is created here so the getters are never null on a new
                // instance; the null checks in Save exist for instances loaded from data.
                SwitchChangeStateInfos = SwitchChangeStateInfoCollection.CreateAsChild();
                GraphicsAnimation = GraphicsAnimation.CreateAsChild();
                FontInfo = FontInfo.CreateAsChild();
                TagHorizontalPosition = TagHorizontalPositionInfo.CreateAsChild();
                TagVerticalPosition = TagVerticalPositionInfo.CreateAsChild();
            }
            base.Child_Create();
        }

        /// <summary>
        /// Runs every rule on this object, for example after a fetch that skipped rule checks.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Changing the text source reruns the TextLibId rule, which depends on the source
            // type; without this, switching away from the text library would leave a stale error
            // on TextLibId.
            BusinessRules.AddRule(new Dependency(SwitchChangeTextSourceUsingTypeProperty, TextLibIdProperty));
            AddTextLibRule();
            BusinessRules.AddRule(new LanguageIndependentRule(LanguageProperty, IsLanguageIndependentProperty));
            // A change to IsLanguageIndependent reruns the rules on Language, which include the
            // LanguageIndependentRule that reads both properties.
            BusinessRules.AddRule(new Dependency(IsLanguageIndependentProperty, LanguageProperty));
        }

        private void AddTextLibRule()
        {
            var txtLibRule = new Lambda(
                TextLibIdProperty,
                t =>
                {
                    var swcBtInfo = t.Target as SwitchChangeBitInfo;
                    if (swcBtInfo == null)
                    {
                        throw new ArgumentNullException("info");
                    }

                    // The text-library check applies only while this object is referenced in a
                    // project; an unreferenced copy never reports a missing text entry.
                    if (!swcBtInfo.IsReferenced)return;

                    // Other text sources do not use TextLibId, so its value is left unchecked
                    // whenever the source is not the text library.
                    if (swcBtInfo.SwitchChangeTextSourceUsingType != SwitchChangeTextSourceUsingType.FromTextLib)return;
                    
                    // An empty Guid means no entry was chosen; this case returns before the
                    // project lookup, so it gets only the "select an entry" message.
                    if (swcBtInfo.TextLibId == Guid.Empty)
                    {
                        t.AddErrorResult(ICSharpCode.Core.StringParser.Parse("${res:请选择一个文本条目！}"));
                        return;
                    }
                    
                    // With no project context the entry cannot be looked up, so a non-empty id
                    // passes unchecked until OnReferenced supplies a context and reruns the rule.
                    if (swcBtInfo.ProjectContext != null && !swcBtInfo.ProjectContext.Services.TextLibService.TextItemExists(swcBtInfo.TextLibId))
                        t.AddErrorResult(TextLibIdProperty, StringParser.Parse("${res:引用的文本库条目不存在。}"));
                });
            BusinessRules.AddRule(txtLibRule);
        }

        protected override void OnReferenced(IHmiProject projectContext)
        {
            base.OnReferenced(projectContext);
            // Reference state is not a registered property, so changing it triggers no rule by
            // itself; rerunning the TextLibId rule here lets errors appear as soon as the object
            // enters a project.
            BusinessRules.CheckRules(TextLibIdProperty);
        }

        protected override void OnUnReferenced()
        {
            base.OnUnReferenced();
            // Rerun after unreferencing so the early return on IsReferenced clears any
            // text-library error left from while it was referenced.
            BusinessRules.CheckRules(TextLibIdProperty);
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Records TextLibId as a text-library reference that depends on the text source type,
            // tying the reference to the same condition the validation rule uses.
            referenceRelations.Add(new ReferenceRelationInfo(TextLibIdProperty, SwitchChangeTextSourceUsingTypeProperty,ReferenceTypes.TextLib));            
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            // TextLibId counts as effective only when the text comes from the text library; in
            // every other case the stored id is kept but treated as not in use.
            if (property == TextLibIdProperty)
            {
                return SwitchChangeTextSourceUsingType == SwitchChangeTextSourceUsingType.FromTextLib;                
            }
            
            return base.IsPropertyEffective(property);
        }

        /// <summary>
        /// Builds an instance from stored data through the CSLA data portal, which calls
        /// Child_Fetch with the given DTO.
        /// </summary>
        public static SwitchChangeBitInfo FetchAsChild(SwitchChangeBitInfoDto switchChangeBitInfoDto)
        {
            return DataPortal.FetchChild<SwitchChangeBitInfo>(new object[] { switchChangeBitInfoDto });
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(SwitchChangeBitInfoDto switchChangeBitInfoDto)
        {
            if (switchChangeBitInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeBitInfoDto");
            }

            // Loading bypasses property checks, so no rules run during the fetch; call CheckRules
            // afterwards to validate the loaded state.
            using (BypassPropertyChecks)
            {
                ActionType = switchChangeBitInfoDto.ActionType.FromDto();
                SwitchType = switchChangeBitInfoDto.SwitchType.FromDto();
                Language = switchChangeBitInfoDto.Language;
                SwitchChangeTextSourceUsingType = switchChangeBitInfoDto.SwitchChangeTextSourceUsingType.FromDto();
                TextLibId = switchChangeBitInfoDto.TextLibId;
                IsLableOverRun = switchChangeBitInfoDto.IsLableOverRun;
                // A null child in the DTO leaves that child null instead of creating a default.
                // Save then skips it and leaves the DTO's existing value for it unchanged.
                if (switchChangeBitInfoDto.SwitchChangeStateInfos != null)
                {
                    SwitchChangeStateInfos = SwitchChangeStateInfoCollection.FetchAsChild(switchChangeBitInfoDto.SwitchChangeStateInfos);
                }
                if (switchChangeBitInfoDto.GraphicsAnimation != null)
                {
                    GraphicsAnimation = GraphicsAnimation.FetchAsChild(switchChangeBitInfoDto.GraphicsAnimation);
                }
                if (switchChangeBitInfoDto.FontInfo != null)
                {
                    FontInfo = FontInfo.FetchAsChild(switchChangeBitInfoDto.FontInfo);
                }
                IsAllowSettingDifferentPosition = switchChangeBitInfoDto.IsAllowSettingDifferentPosition;
                if (switchChangeBitInfoDto.TagHorizontalPosition != null)
                {
                    TagHorizontalPosition = TagHorizontalPositionInfo.FetchAsChild(switchChangeBitInfoDto.TagHorizontalPosition);
                }
                if (switchChangeBitInfoDto.TagVerticalPosition != null)
                {
                    TagVerticalPosition = TagVerticalPositionInfo.FetchAsChild(switchChangeBitInfoDto.TagVerticalPosition);
                }
                // IsLanguageIndependent is read last, after Language; since checks are bypassed,
                // this order does not affect validation.
                IsLanguageIndependent = switchChangeBitInfoDto.IsLanguageIndependent;
            }
        }

        /// <summary>
        /// Writes the current state into an existing DTO rather than creating a new one, so fields
        /// that are not written keep whatever the DTO already held.
        /// </summary>
        public void Save(SwitchChangeBitInfoDto switchChangeBitInfoDto)
        {
            if (switchChangeBitInfoDto == null)
            {
                throw new ArgumentNullException("switchChangeBitInfoDto");
            }
            switchChangeBitInfoDto.ActionType = ActionType.ToDto();
            switchChangeBitInfoDto.SwitchType = SwitchType.ToDto();
            switchChangeBitInfoDto.Language = Language;
            switchChangeBitInfoDto.SwitchChangeTextSourceUsingType = SwitchChangeTextSourceUsingType.ToDto();
            switchChangeBitInfoDto.TextLibId = TextLibId;
            switchChangeBitInfoDto.IsLableOverRun = IsLableOverRun;
            if (SwitchChangeStateInfos != null)
            {
                // A DTO child is created only when missing and is otherwise reused, so each
                // child's Save writes into the existing object or list.
                if (switchChangeBitInfoDto.SwitchChangeStateInfos == null)
                {
                    // The list is sized to the current state count only as a capacity hint; the
                    // collection's Save fills it.
                    switchChangeBitInfoDto.SwitchChangeStateInfos = new List<SwitchChangeStateInfoDto>(SwitchChangeStateInfos.Count);
                }

                SwitchChangeStateInfos.Save(switchChangeBitInfoDto.SwitchChangeStateInfos);
            }
            if (GraphicsAnimation != null)
            {
                if (switchChangeBitInfoDto.GraphicsAnimation == null)
                {
                    switchChangeBitInfoDto.GraphicsAnimation = new GraphicsAnimationDto();
                }

                GraphicsAnimation.Save(switchChangeBitInfoDto.GraphicsAnimation);
            }
            if (FontInfo != null)
            {
                if (switchChangeBitInfoDto.FontInfo == null)
                {
                    switchChangeBitInfoDto.FontInfo = new FontInfoDto();
                }

                FontInfo.Save(switchChangeBitInfoDto.FontInfo);
            }
            switchChangeBitInfoDto.IsAllowSettingDifferentPosition = IsAllowSettingDifferentPosition;
            if (TagHorizontalPosition != null)
            {
                if (switchChangeBitInfoDto.TagHorizontalPosition == null)
                {
                    switchChangeBitInfoDto.TagHorizontalPosition = new TagHorizontalPositionInfoDto();
                }

                TagHorizontalPosition.Save(switchChangeBitInfoDto.TagHorizontalPosition);
            }
            if (TagVerticalPosition != null)
            {
                if (switchChangeBitInfoDto.TagVerticalPosition == null)
                {
                    switchChangeBitInfoDto.TagVerticalPosition = new TagVerticalPositionInfoDto();
                }

                TagVerticalPosition.Save(switchChangeBitInfoDto.TagVerticalPosition);
            }
            switchChangeBitInfoDto.IsLanguageIndependent = IsLanguageIndependent;
        }
    }
}
