/*
 * One address label: an id, a trimmed name, a child AddressInfo and descriptive fields, with a
 * validation rule on the name. It is built through the CSLA data portal in one of three ways:
 * Child_Create sets defaults, one Child_Fetch copies from an AddressLabelInfoDto, and the other
 * copies from any IAddressLabel. Save writes the values back into a DTO. The owner can supply
 * ContainsSameNamePredicator so the name rule can detect duplicates. Changes to the child address
 * are passed on as "Address" and Name change notifications, so bindings and the name rule stay
 * current.
 */
namespace FenviDor.Models.HMI
{
    using System;
    using System.Reflection;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Services;
    using FenviDor.Model;
    using ICSharpCode.Core;

    /// <summary>地址标签。</summary>
    [Serializable]
    public class AddressLabelInfo : XmlModelBase<AddressLabelInfo>, IAddressLabel
    {
        #region Business Properties and Methods

        #region Property - Id

        /// <summary>地址标签ID。</summary>
        public static readonly PropertyInfo<Guid> IdProperty = RegisterProperty<Guid>(c => c.Id);

        ///<inherit-doc/>
        public Guid Id
        {
            get { return this.GetProperty(IdProperty); }
            set { this.SetProperty(IdProperty, value); }
        }
        #endregion Property - Id

        #region Property - Name

        /// <summary>地址标签名称。</summary>
        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        /// <inheritdoc />
        public string Name
        {
            get { return this.GetProperty(NameProperty); }
            // The setter trims surrounding whitespace and lets null through unchanged. For
            // example, " Pump1 " is stored as "Pump1". SetProperty then runs the Name rules,
            // unless property checks are being bypassed.
            set { this.SetProperty(NameProperty, value == null ? value : value.Trim()); }
        }
        #endregion Property - Name

        #region Property - AddressInfo

        /// <summary>地址信息。</summary>
        public static readonly PropertyInfo<AddressInfo> AddressInfoProperty = RegisterProperty<AddressInfo>(c => c.AddressInfo);

        /// <summary>
        /// Exposes AddressInfo through the interface under the name Address. PropertyHasChanged
        /// raises "Address" so that bindings to this member refresh.
        /// </summary>
        IWritableAddress IAddressLabel.Address { get { return this.AddressInfo; } }

        /// <summary>获取或设置地址信息。</summary>
        [NotNull]
        public AddressInfo AddressInfo
        {
            get { return this.GetProperty(AddressInfoProperty); }
            // LoadProperty stores the child without running rules or raising the usual change
            // notification. The "Address" notification is tied to PropertyHasChanged, so it is not
            // raised from this setter.
            set { this.LoadProperty(AddressInfoProperty, value); }
        }
        #endregion Property - AddressInfo

        #region Property - ContainsSameNamePredicator

        /// <summary>检查是否存在相同名称的谓词。</summary>
        [NonSerialized] [Csla.NotUndoable] private Func<AddressLabelInfo, bool> containsSameNamePredicator;

        /// <summary>检查是否存在相同名称的谓词。</summary>
        public Func<AddressLabelInfo, bool> ContainsSameNamePredicator
        {
            // The backing field is NonSerialized and NotUndoable, so a copied or deserialized
            // label has no predicate until the owner assigns one again. While it is null, the
            // duplicate-name check is skipped.
            get { return this.containsSameNamePredicator; }
            set { this.containsSameNamePredicator = value; }
        }
        #endregion Property - ContainsSameNamePredicator

        #region Property - Description

        /// <summary>地址标签描述。</summary>
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);

        ///<inherit-doc/>
        public string Description
        {
            get { return this.GetProperty(DescriptionProperty); }
            set { this.LoadProperty(DescriptionProperty, value); }
        }
        #endregion Property - Description

        #region Property - IsMqttLabel

        /// <summary>是否Mqtt标签。</summary>
        public static readonly PropertyInfo<bool> IsMqttLabelProperty = RegisterProperty<bool>(c => c.IsMqttLabel);

        /// <summary>是否Mqtt标签。</summary>
        public bool IsMqttLabel
        {
            get { return this.GetProperty(IsMqttLabelProperty); }
            set { this.LoadProperty(IsMqttLabelProperty, value); }
        }
        #endregion  Property - IsMqttLabel
        #region Property - GroupName

        /// <summary>分组名称。</summary>
        public static readonly PropertyInfo<string> GroupNameProperty = RegisterProperty<string>(c => c.GroupName);

        /// <summary>The group name.</summary>
        public string GroupName
        {
            get { return this.GetProperty(GroupNameProperty); }
            set { this.LoadProperty(GroupNameProperty, value); }
        }
        #endregion Property - GroupName

        #region Property - AccessRight

        /// <summary>The access right property info.</summary>
        public static readonly PropertyInfo<int> AccessRightProperty = RegisterProperty<int>(c => c.AccessRight);

        /// <summary>权限集.</summary>
        public int AccessRight
        {
            get { return this.GetProperty(AccessRightProperty); }
            set { this.LoadProperty(AccessRightProperty, value); }
        }
        #endregion Property - AccessRight
        #endregion Business Properties and Methods

        #region Factory Methods

        /// <summary>初始化地址标签信息的子对象并返回对象。</summary>
        /// <returns>地址标签信息的字典对象。</returns>
        public static AddressLabelInfo CreateAsChild()
        {
            return DataPortal.CreateChild<AddressLabelInfo>();
        }
        #endregion Factory Methods

        #region Data Access

        #region Data Access - Create

        ///<inherit-doc/>
        protected override void Child_Create()
        {
            using (this.BypassPropertyChecks)
            {
                // The Id is loaded directly with a new Guid, so each created label gets a distinct
                // identity without running rules. The empty strings ensure that Description and
                // GroupName start as "" and not null.
                this.LoadProperty(IdProperty, Guid.NewGuid());
                this.AddressInfo = AddressInfo.CreateAsChild();
                this.Description = "";
                this.IsMqttLabel = false;
                this.GroupName = "";
                this.AccessRight = 0;
            }

            // The base call comes after all fields are set, so anything it does sees the
            // initialized values.
            base.Child_Create();
        }
        #endregion Data Access - Create

        #region Data Access - Fetch

        /// <summary>校验业务规则。</summary>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Makes a change to Id rerun the Name rules as well. A new identity can change the
            // outcome of the duplicate-name predicate.
            this.BusinessRules.AddRule(new Dependency(IdProperty, NameProperty));
            // The name rule can add up to two errors. First it adds either an empty-name error or,
            // only for a non-empty name, a duplicate error from the predicate. Then it adds an
            // error if the project's address label service marks the current address as one to
            // skip. The second check runs regardless of the name result.
            Lambda nameProperty = new Lambda(NameProperty, t =>
                                                            {
                                                                AddressLabelInfo target = t.Target as AddressLabelInfo;
                                                                if (target.Name.Length == 0)
                                                                {
                                                                    t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Controls.AddressLabel.LengthError}"));
                                                                }
                                                                else
                                                                {
                                                                    // The predicate receives this label itself, so it
                                                                    // must exclude the label when it looks for others
                                                                    // with the same name.
                                                                    if (target.ContainsSameNamePredicator != null && target.ContainsSameNamePredicator(target))
                                                                    {
                                                                        t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.Controls.AddressLabel.NameExistError}"));
                                                                    }
                                                                }

                                                                //导航标签时，需排除掉设备地址为Tag的地址
                                                                var needSkip = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.IsAddressLabelNeedSkip(target.AddressInfo);
                                                                // The skip check looks only at AddressInfo, which is
                                                                // why OnChildChanged reruns the Name rules when the
                                                                // address's device changes.
                                                                if (needSkip)
                                                                {
                                                                     t.AddErrorResult(StringParser.Parse("${res:NotSupportTagDeviceAddressLabelLib}"));
                                                                }
                                                            });
            this.BusinessRules.AddRule(nameProperty);
        }

        /// <summary>根据地址标签DTO来创建子对象。</summary>
        /// <param name="addressLabelInfoDto">地址标签DTO。</param>
        /// <returns>子对象。</returns>
        public static AddressLabelInfo FetchAsChild(AddressLabelInfoDto addressLabelInfoDto)
        {
            return DataPortal.FetchChild<AddressLabelInfo>(addressLabelInfoDto);
        }

        /// <summary>根据地址标签DTO来加载。</summary>
        /// <param name="addressLabelInfoDto">地址标签DTO。</param>
        [Torvoto.Annotations.UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(AddressLabelInfoDto addressLabelInfoDto)
        {
            if (addressLabelInfoDto == null)
            {
                throw new ArgumentNullException("addressLabelInfoDto");
            }

            // The Id and Name setters use SetProperty. Wrapping them in BypassPropertyChecks loads
            // the values without firing rules on each assignment, while the trimming in the Name
            // setter still applies.
            using (this.BypassPropertyChecks)
            {
                this.Id = addressLabelInfoDto.Id;
                this.Name = addressLabelInfoDto.Name;
                // The address is rebuilt when the DTO carries one, otherwise it starts as an empty child.
                if (addressLabelInfoDto.AddressInfo != null)
                {
                    this.AddressInfo = AddressInfo.FetchAsChild(addressLabelInfoDto.AddressInfo);
                }
                else
                {
                    this.AddressInfo = AddressInfo.CreateAsChild();
                }

                this.Description = addressLabelInfoDto.Description;
                this.IsMqttLabel = addressLabelInfoDto.IsMqttLabel;
                this.GroupName = addressLabelInfoDto.GroupName;
                this.AccessRight = addressLabelInfoDto.AccessRight;
            }

            // OnFetched is called only after every field, including the rebuilt address, has been
            // loaded.
            this.OnFetched();
        }

        /// <summary>根据地址标签来创建子对象。</summary>
        /// <param name="addressLabel">地址标签。</param>
        /// <returns>子对象。</returns>
        public static AddressLabelInfo FetchAsChild(IAddressLabel addressLabel)
        {
            return DataPortal.FetchChild<AddressLabelInfo>(addressLabel);
        }

        /// <summary>根据地址标签来加载。</summary>
        /// <param name="addressLabel">地址标签。</param>
        [Torvoto.Annotations.UsedImplicitly]
        [Obfuscation]
        private void Child_Fetch(IAddressLabel addressLabel)
        {
            if (addressLabel == null)
            {
                throw new ArgumentNullException("addressLabel");
            }

            using (this.BypassPropertyChecks)
            {
                this.Id = addressLabel.Id;
                this.Name = addressLabel.Name;
                // Unlike the DTO overload, this passes addressLabel.Address straight to
                // AddressInfo.FetchAsChild, with no null branch and no fallback to an empty child.
                this.AddressInfo = AddressInfo.FetchAsChild(addressLabel.Address);
                this.Description = addressLabel.Description;
                this.IsMqttLabel = addressLabel.IsMqttLabel;
                this.GroupName = addressLabel.GroupName;
                this.AccessRight = addressLabel.AccessRight;
            }

            this.OnFetched();
        }
        #endregion Data Access - Fetch

        #region Data Access - Save

        /// <summary>存储地址标签。</summary>
        /// <param name="addressLabelInfoDto">地址标签DTO。</param>
        /// <returns>地址标签DTO。</returns>
        public AddressLabelInfoDto Save(AddressLabelInfoDto addressLabelInfoDto)
        {
            if (addressLabelInfoDto == null)
            {
                throw new ArgumentNullException("addressLabelInfoDto");
            }

            addressLabelInfoDto.Id = this.Id;
            addressLabelInfoDto.Name = this.Name;
            // An AddressInfo DTO that is already present is reused and overwritten in place. A new
            // one is created only when the slot is null.
            if (addressLabelInfoDto.AddressInfo == null)
            {
                addressLabelInfoDto.AddressInfo = new AddressInfoDto();
            }

            this.AddressInfo.Save(addressLabelInfoDto.AddressInfo);
            addressLabelInfoDto.Description = this.Description;
            addressLabelInfoDto.IsMqttLabel = this.IsMqttLabel;
            addressLabelInfoDto.GroupName = this.GroupName;
            addressLabelInfoDto.AccessRight = this.AccessRight;
            // Returns the same instance it was given, after filling it, so the call can be used
            // inline.
            return addressLabelInfoDto;
        }
        #endregion Data Access - Save

        #endregion Data Access
        #region ForBind
        
        /// <inheritdoc />
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            // Besides the standard notification for AddressInfo, this also raises "Address", the
            // name of the interface member that wraps it.
            if (property == AddressInfoProperty)
            {
                this.OnPropertyChanged("Address");
            }
        }

        /// <inheritdoc />
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            // Only a DeviceId change on this label's own AddressInfo counts. Raising Name through
            // PropertyHasChanged reruns the Name rules, so the skip check is evaluated again for
            // the new device.
            if (e.ChildObject == this.AddressInfo && e.PropertyChangedArgs.PropertyName == AddressInfo.DeviceIdProperty.Name)
            {
                this.PropertyHasChanged(NameProperty);
            }
        }

        /// <summary>
        /// 手动触发校验
        /// </summary>
        public void CheckeRules()
        {
            // Reruns only the Name rules. This is useful after ContainsSameNamePredicator is
            // assigned, or after a sibling label is renamed, because neither of those changes a
            // property on this object.
            this.BusinessRules.CheckRules(NameProperty);
        }
        #endregion 
    }
}
