/*
 * Holds the general settings of a PDF part as a CSLA child business object: display flags plus
 * four child AddressInfo objects, each switched on by its own Use flag. CreateAsChild builds it
 * with defaults through Child_Create, FetchAsChild loads it from a PDFNormalInfoDto through
 * Child_Fetch, and Save writes it back into a DTO field by field. Each address is tied to its flag
 * in business rules, reference relations and IsPropertyEffective, which should stay in step.
 * PropertyHasChanged and OnChildChanged re-raise change notifications for an address when its flag
 * toggles or its abbreviation changes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Csla;
using Csla.Core;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts.PDF;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Models.HMI;
using FenviDor.Models.Rules;
using FenviDor.Reference;

namespace FenviDor.Components.Parts.PDFPart
{
    [Serializable]
    public class PDFNormalInfo : XmlModelBase<PDFNormalInfo>, IPDFNormalModel
    {
        /// <summary>
        /// Stored as a plain string; Child_Create sets it to White.
        /// </summary>
        public static readonly PropertyInfo<string> BackgroundColorProperty = RegisterProperty<string>(c => c.BackgroundColor);

        public string BackgroundColor
        {
            get { return GetProperty(BackgroundColorProperty); }
            set { SetProperty(BackgroundColorProperty, value); }
        }

        public static readonly PropertyInfo<DocumentType> DocumentTypeProperty = RegisterProperty<DocumentType>(c => c.DocumentType);

        public DocumentType DocumentType
        {
            get { return GetProperty(DocumentTypeProperty); }
            set { SetProperty(DocumentTypeProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseScrollBarProperty = RegisterProperty<bool>(c => c.UseScrollBar);

        public bool UseScrollBar
        {
            get { return GetProperty(UseScrollBarProperty); }
            set { SetProperty(UseScrollBarProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseSlidingScreenProperty = RegisterProperty<bool>(c => c.UseSlidingScreen);

        public bool UseSlidingScreen
        {
            get { return GetProperty(UseSlidingScreenProperty); }
            set { SetProperty(UseSlidingScreenProperty, value); }
        }

        public static readonly PropertyInfo<bool> UsePageControlProperty = RegisterProperty<bool>(c => c.UsePageControl);

        public bool UsePageControl
        {
            get { return GetProperty(UsePageControlProperty); }
            set { SetProperty(UsePageControlProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so edits inside the AddressInfo arrive through
        /// OnChildChanged rather than as a new property value.
        /// </summary>
        public static readonly PropertyInfo<AddressInfo> CurrentPageAddressProperty = RegisterProperty<AddressInfo>(c => c.CurrentPageAddress, relationship: RelationshipTypes.Child);

        /// <summary>
        /// Both Child_Create and Child_Fetch assign it, and the private setter leaves no other
        /// writer in this class.
        /// </summary>
        [NotNull]
        public AddressInfo CurrentPageAddress
        {
            get { return GetProperty(CurrentPageAddressProperty); }
            private set { SetProperty(CurrentPageAddressProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> TotalPageAddressProperty = RegisterProperty<AddressInfo>(c => c.TotalPageAddress, relationship: RelationshipTypes.Child);

        [NotNull]
        public AddressInfo TotalPageAddress
        {
            get { return GetProperty(TotalPageAddressProperty); }
            private set { SetProperty(TotalPageAddressProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseAdapterControlProperty = RegisterProperty<bool>(c => c.UseAdapterControl);

        public bool UseAdapterControl
        {
            get { return GetProperty(UseAdapterControlProperty); }
            set { SetProperty(UseAdapterControlProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> AdapterControlAddressProperty = RegisterProperty<AddressInfo>(c => c.AdapterControlAddress, relationship: RelationshipTypes.Child);

        [NotNull]
        public AddressInfo AdapterControlAddress
        {
            get { return GetProperty(AdapterControlAddressProperty); }
            private set { SetProperty(AdapterControlAddressProperty, value); }
        }

        /// <summary>
        /// Explicit implementations give IPDFNormalModel callers the addresses only as
        /// IWritableAddress.
        /// </summary>
        IWritableAddress IPDFNormalModel.CurrentPageAddress => CurrentPageAddress;
        IWritableAddress IPDFNormalModel.TotalPageAddress => TotalPageAddress;
        IWritableAddress IPDFNormalModel.AdapterControlAddress => AdapterControlAddress;

        public static readonly PropertyInfo<bool> UseTouchControlProperty = RegisterProperty<bool>(c => c.UseTouchControl);

        public bool UseTouchControl
        {
            get { return GetProperty(UseTouchControlProperty); }
            set { SetProperty(UseTouchControlProperty, value); }
        }

        public static readonly PropertyInfo<bool> UseZoomProperty = RegisterProperty<bool>(c => c.UseZoom);

        public bool UseZoom
        {
            get { return GetProperty(UseZoomProperty); }
            set { SetProperty(UseZoomProperty, value); }
        }

        public static readonly PropertyInfo<AddressInfo> ZoomControlAddressProperty = RegisterProperty<AddressInfo>(c => c.ZoomControlAddress, relationship: RelationshipTypes.Child);

        [NotNull]
        public AddressInfo ZoomControlAddress
        {
            get { return GetProperty(ZoomControlAddressProperty); }
            private set { SetProperty(ZoomControlAddressProperty, value); }
        }

        IWritableAddress IPDFNormalModel.ZoomControlAddress => ZoomControlAddress;

        #region 初始化

        /// <summary>
        /// Private, so instances come only through the data portal factory methods below.
        /// </summary>
        private PDFNormalInfo()
        {
        }

        #endregion 初始化

        #region 业务规则

        protected override void AddBusinessRules()
        {
            // Dependency reruns the rules of an address property when its flag changes, so address
            // checks follow the flag's new value. Page control gates both page addresses.
            BusinessRules.AddRule(new Dependency(UsePageControlProperty, CurrentPageAddressProperty));
            BusinessRules.AddRule(new Dependency(UsePageControlProperty, TotalPageAddressProperty));
            BusinessRules.AddRule(new Dependency(UseAdapterControlProperty, AdapterControlAddressProperty));
            BusinessRules.AddRule(new Dependency(UseZoomProperty, ZoomControlAddressProperty));
            // Each address also gets a CheckAddressValidRule that receives its enabling flag as an
            // extra property.
            BusinessRules.AddRule(new CheckAddressValidRule(CurrentPageAddressProperty, new[] { UsePageControlProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(TotalPageAddressProperty, new[] { UsePageControlProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(AdapterControlAddressProperty, new[] { UseAdapterControlProperty }));
            BusinessRules.AddRule(new CheckAddressValidRule(ZoomControlAddressProperty, new[] { UseZoomProperty }));
            // Base rules are added after the address rules.
            base.AddBusinessRules();
        }

        protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
        {
            base.InitializeReferenceRelations(referenceRelations);
            // Each relation pairs an address with the flag that enables it, under the Address
            // reference type; the pairs match those in AddBusinessRules.
            referenceRelations.Add(new ReferenceRelationInfo(CurrentPageAddressProperty, UsePageControlProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(TotalPageAddressProperty, UsePageControlProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(AdapterControlAddressProperty, UseAdapterControlProperty, ReferenceTypes.Address));
            referenceRelations.Add(new ReferenceRelationInfo(ZoomControlAddressProperty, UseZoomProperty, ReferenceTypes.Address));
        }

        /// <summary>
        /// An address counts as effective only while its flag is on; every other property defers to
        /// the base class.
        /// </summary>
        public override bool IsPropertyEffective(IPropertyInfo property)
        {
            if (property == CurrentPageAddressProperty || property == TotalPageAddressProperty)
            {
                return UsePageControl;
            }

            if (property == AdapterControlAddressProperty)
            {
                return UseAdapterControl;
            }

            if (property == ZoomControlAddressProperty)
            {
                return UseZoom;
            }

            return base.IsPropertyEffective(property);
        }

        #endregion 业务规则

        #region 事件

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            // After the base notification for a flag, the dependent addresses are announced as
            // changed too, so bindings and rules reread them. The nested calls pass address
            // properties, which match none of these checks, so the recursion stops after one
            // level.
            if (property == UsePageControlProperty)
            {
                PropertyHasChanged(CurrentPageAddressProperty);
                PropertyHasChanged(TotalPageAddressProperty);
            }

            if (property == UseAdapterControlProperty)
            {
                PropertyHasChanged(AdapterControlAddressProperty);
            }

            if (property == UseZoomProperty)
            {
                PropertyHasChanged(ZoomControlAddressProperty);
            }
        }

        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Only an Abbreviation change inside an address is promoted to a change of the
            // parent's address property; other child edits are left to the base handling.
            if (e.ChildObject != null && e.ChildObject == CurrentPageAddress && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(CurrentPageAddressProperty);
            }

            if (e.ChildObject != null && e.ChildObject == TotalPageAddress && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(TotalPageAddressProperty);
            }

            if (e.ChildObject != null && e.ChildObject == AdapterControlAddress && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(AdapterControlAddressProperty);
            }

            if (e.ChildObject != null && e.ChildObject == ZoomControlAddress && e.PropertyChangedArgs.PropertyName == AddressInfo.AbbreviationProperty.Name)
            {
                PropertyHasChanged(ZoomControlAddressProperty);
            }
        }

        #endregion 事件

        #region 工厂方法

        [NotNull]
        public static PDFNormalInfo CreateAsChild(double width, double height)
        {
            // The data portal runs Child_Create with the same width and height.
            return DataPortal.CreateChild<PDFNormalInfo>(width, height);
        }

        protected void Child_Create(double width, double height)
        {
            // Within BypassPropertyChecks, the assignments set values without running business
            // rules or raising change notifications.
            using (BypassPropertyChecks)
            {
                BackgroundColor = "White";
                DocumentType = DocumentType.PDF;
                // UsePageControl, UseAdapterControl, UseTouchControl and UseZoom are not set and
                // stay false, so the four word addresses created below start out not effective.
                UseSlidingScreen = true;
                UseScrollBar = true;
                CurrentPageAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                TotalPageAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                AdapterControlAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
                ZoomControlAddress = AddressInfo.CreateAsChild(AddressInfoDto.GetWordAddress());
            }
        }

        [NotNull]
        public static PDFNormalInfo FetchAsChild([NotNull] PDFNormalInfoDto canvasComponentNormalInfoDto)
        {
            // Rejects a null DTO before the data portal passes it on to Child_Fetch.
            if (canvasComponentNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(canvasComponentNormalInfoDto));
            }
            return DataPortal.FetchChild<PDFNormalInfo>(canvasComponentNormalInfoDto);
        }

        [Obfuscation]
        [UsedImplicitly]
        private void Child_Fetch([NotNull] PDFNormalInfoDto pdfNormalInfoDto)
        {
            if (pdfNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(pdfNormalInfoDto));
            }

            // Fields load without rule checks or notifications; DocumentType goes through FromDto,
            // mirroring ToDto in Save.
            using (BypassPropertyChecks)
            {
                BackgroundColor = pdfNormalInfoDto.BackgroundColor;
                DocumentType = pdfNormalInfoDto.DocumentType.FromDto();
                UseScrollBar = pdfNormalInfoDto.UseScrollBar;
                UseSlidingScreen = pdfNormalInfoDto.UseSlidingScreen;
                UsePageControl = pdfNormalInfoDto.UsePageControl;
                CurrentPageAddress = AddressInfo.FetchAsChild(pdfNormalInfoDto.CurrentPageAddress);
                TotalPageAddress = AddressInfo.FetchAsChild(pdfNormalInfoDto.TotalPageAddress);

                UseAdapterControl = pdfNormalInfoDto.UseAdapterControl;
                AdapterControlAddress = AddressInfo.FetchAsChild(pdfNormalInfoDto.AdapterControlAddress);

                UseTouchControl = pdfNormalInfoDto.UseTouchControl;
                UseZoom = pdfNormalInfoDto.UseZoom;
                ZoomControlAddress = AddressInfo.FetchAsChild(pdfNormalInfoDto.ZoomControlAddress);
            }
        }

        /// <summary>
        /// Writes every field into the given DTO in the same order Child_Fetch reads them, and lets
        /// each AddressInfo save into its own DTO object.
        /// </summary>
        public void Save([NotNull] PDFNormalInfoDto pdfNormalInfoDto)
        {
            if (pdfNormalInfoDto == null)
            {
                throw new ArgumentNullException(nameof(pdfNormalInfoDto));
            }
            pdfNormalInfoDto.BackgroundColor = BackgroundColor;
            pdfNormalInfoDto.DocumentType = DocumentType.ToDto();
            pdfNormalInfoDto.UseScrollBar = UseScrollBar;
            pdfNormalInfoDto.UseSlidingScreen = UseSlidingScreen;
            pdfNormalInfoDto.UsePageControl = UsePageControl;
            // Creates an address DTO when it is null, so AddressInfo.Save always gets a target;
            // the same guard repeats for the other three addresses.
            if (pdfNormalInfoDto.CurrentPageAddress == null)
            {
                pdfNormalInfoDto.CurrentPageAddress = new AddressInfoDto();
            }
            CurrentPageAddress.Save(pdfNormalInfoDto.CurrentPageAddress);
            if (pdfNormalInfoDto.TotalPageAddress == null)
            {
                pdfNormalInfoDto.TotalPageAddress = new AddressInfoDto();
            }
            TotalPageAddress.Save(pdfNormalInfoDto.TotalPageAddress);

            pdfNormalInfoDto.UseAdapterControl = UseAdapterControl;
            if (pdfNormalInfoDto.AdapterControlAddress == null)
            {
                pdfNormalInfoDto.AdapterControlAddress = new AddressInfoDto();
            }
            AdapterControlAddress.Save(pdfNormalInfoDto.AdapterControlAddress);

            pdfNormalInfoDto.UseTouchControl = UseTouchControl;
            pdfNormalInfoDto.UseZoom = UseZoom;
            if (pdfNormalInfoDto.ZoomControlAddress == null)
            {
                pdfNormalInfoDto.ZoomControlAddress = new AddressInfoDto();
            }
            ZoomControlAddress.Save(pdfNormalInfoDto.ZoomControlAddress);
        }

        #endregion 工厂方法
    }
}
