/*
 * Holds one editable setting, whether alerts and events are shown on multiple lines, as a CSLA
 * child business object built on an XML model base. Instances come from CreateAsChild, or from
 * FetchAsChild, which hands a transfer object through the data portal to Child_Fetch. Save later
 * writes the flag back into a transfer object. Only IsMultilineDisplay is copied in either
 * direction; Version is neither read nor written by fetch or save.
 */
namespace FenviDor.HMI
{
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Configurations.AlertAndEvent;
    using FenviDor.Locating;
    using FenviDor.Model;
    using ICSharpCode.Core;
    using System;
    using System.Collections.Generic;
    using System.Linq.Expressions;
    using System.Reflection;

    [Serializable]
    public class AlertAndEventDisplaySet : XmlModelBase<AlertAndEventDisplaySet>, ILocationDescriptor, IAlertAndEventDisplaySetModel
    {
        public AlertAndEventDisplaySet()
        {
        }
        /// <summary>
        /// The location text is a resource reference expanded by StringParser on every read, so it
        /// follows whatever resources are loaded at that moment.
        /// </summary>
        string ILocationDescriptor.Location => StringParser.Parse("${res:事件计数设置}");

        #region Factory Methods

        public static AlertAndEventDisplaySet CreateAsChild()
        {
            // CreateChild runs Child_Create through the data portal and marks the result as a new
            // child object rather than a root.
            return DataPortal.CreateChild<AlertAndEventDisplaySet>();
        }

        protected override void Child_Create()
        {
            using (BypassPropertyChecks)
            {
            }

            base.Child_Create();
        }

        public void CheckRules(IPropertyInfo property)
        {
            // Runs only the rules attached to the given property, so one field's validation can be
            // refreshed without checking the whole object.
            BusinessRules.CheckRules(property);
        }

        public static AlertAndEventDisplaySet FetchAsChild(AlertAndEventDisplaySetDto alertAndEventDisplaySetDto)
        {
            // The data portal routes the transfer object to the private Child_Fetch overload whose
            // parameter type matches it.
            return DataPortal.FetchChild<AlertAndEventDisplaySet>(alertAndEventDisplaySetDto);
        }

        [Obfuscation, UsedImplicitly]
        private void Child_Fetch(Hmi.AlertAndEventDisplaySetDto alertAndEventDisplaySetDto)
        {
            // Throws before any property is touched, so a null argument leaves the new object
            // unchanged.
            if (alertAndEventDisplaySetDto == null)
            {
                throw new ArgumentNullException("alertAndEventDisplaySetDto");
            }

            // Inside BypassPropertyChecks the value is set without running business rules or
            // authorization checks for it.
            using (BypassPropertyChecks)
            {
                IsMultilineDisplay = alertAndEventDisplaySetDto.IsMultilineDisplay;
            }
        }

        public void Save(AlertAndEventDisplaySetDto alertAndEventDisplaySetDto)
        {
            if (alertAndEventDisplaySetDto == null)
            {
                throw new ArgumentNullException("alertAndEventDisplaySetDto");
            }

            // Version is not copied here, so the transfer object carries only the display flag
            // from this object.
            alertAndEventDisplaySetDto.IsMultilineDisplay = IsMultilineDisplay;
        }

        #endregion

        #region IAlertAndEventDisplaySetModel implementation

        /// <summary>
        /// Registering gives the property CSLA-managed storage, change tracking and rule hooks; the
        /// lambda only identifies which property it is.
        /// </summary>
        public static readonly PropertyInfo<bool> IsMultilineDisplayProperty = RegisterProperty<bool>(c => c.IsMultilineDisplay);

        public bool IsMultilineDisplay
        {
            get { return GetProperty(IsMultilineDisplayProperty); }
            set { SetProperty(IsMultilineDisplayProperty, value); }
        }

        /// <summary>
        /// Stored the same managed way as the flag, but nothing in this class loads or saves it.
        /// </summary>
        public static readonly PropertyInfo<int> VersionProperty = RegisterProperty<int>(c => c.Version);

        public int Version
        {
            get { return GetProperty(VersionProperty); }
            set { SetProperty(VersionProperty, value); }
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Made public so outside code can rerun a property's rules and raise its change
        /// notification in one call.
        /// </summary>
        public void CheckRulesAndNotifyChanged(IPropertyInfo propertyInfo)
        {
            base.CheckRulesAndNotifyChanged(propertyInfo);
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            if (e.ChildObject != null)
            {
                var propertyChangedArgs = e.PropertyChangedArgs;
            }

            base.OnChildChanged(e);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
        }

        protected override void InitializeReferenceRelations(IList<FenviDor.Reference.ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
        }

        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            return base.IsPropertyEffective(property);
        }
        #endregion
    }
}
