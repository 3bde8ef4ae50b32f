/*
 * Holds one serializable child object of login-related settings as CSLA managed properties: flags,
 * a name and password text pair with their change fields, and two BandingType choices. Instances
 * come from the data portal. CreateAsChild leads to Child_Create, which fills default change texts
 * and turns on AutoLogin and IsRemm, while FetchAsChild leads to Child_Fetch, which copies each
 * field from a FlexLINKInfoDto; Save copies the same fields back. Two lambda rules validate
 * LocalNameBand and LocalPassword as numbers only when SetFlexLink is on and the matching bind
 * choice is Bind, and dependency rules rerun them when those switches change.
 */
using System;
using Csla;
using ICSharpCode.Core;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Locating;

namespace FenviDor.HMIWizard
{
	[Serializable()]
    public class FlexLINKInfo : FenviDor.Model.XmlModelBase<FlexLINKInfo>, ILocationDescriptor
    {
        #region Properties

        /// <summary>
        /// Acts as the master switch for validation: while it is false, both lambda rules add no
        /// errors, whatever the name and password texts hold.
        /// </summary>
        public static readonly PropertyInfo<bool> SetFlexLinkProperty = RegisterProperty<bool>(c => c.SetFlexLink);
        public bool SetFlexLink
        {
            get { return GetProperty(SetFlexLinkProperty); }
            set { SetProperty(SetFlexLinkProperty, value); }
        }

        public static readonly PropertyInfo<string> LocalNameBandProperty = RegisterProperty<string>(c => c.LocalNameBand);
        public string LocalNameBand
        {
            get { return GetProperty(LocalNameBandProperty); }
            set { SetProperty(LocalNameBandProperty, value); }
        }

        public static readonly PropertyInfo<string> LocalNameChangeProperty = RegisterProperty<string>(c => c.LocalNameChange);
        public string LocalNameChange
        {
            get { return GetProperty(LocalNameChangeProperty); }
            set { SetProperty(LocalNameChangeProperty, value); }
        }

        public static readonly PropertyInfo<string> LocalPasswordProperty = RegisterProperty<string>(c => c.LocalPassword);
        public string LocalPassword
        {
            get { return GetProperty(LocalPasswordProperty); }
            set { SetProperty(LocalPasswordProperty, value); }
        }

        public static readonly PropertyInfo<string> LocalPWChangeProperty = RegisterProperty<string>(c => c.LocalPWChange);
        public string LocalPWChange
        {
            get { return GetProperty(LocalPWChangeProperty); }
            set { SetProperty(LocalPWChangeProperty, value); }
        }

        public static readonly PropertyInfo<bool> AutoLoginProperty = RegisterProperty<bool>(c => c.AutoLogin);
        public bool AutoLogin
        {
            get { return GetProperty(AutoLoginProperty); }
            set { SetProperty(AutoLoginProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsRemmProperty = RegisterProperty<bool>(c => c.IsRemm);
        public bool IsRemm
        {
            get { return GetProperty(IsRemmProperty); }
            set { SetProperty(IsRemmProperty, value); }
        }

        public static readonly PropertyInfo<bool> IsControlLoginProperty = RegisterProperty<bool>(c => c.IsControlLogin);
        public bool IsControlLogin
        {
            get { return GetProperty(IsControlLoginProperty); }
            set { SetProperty(IsControlLoginProperty, value); }
        }

        /// <summary>
        /// Only the Bind value makes the name rule parse LocalNameBand; any other value leaves the
        /// text unchecked.
        /// </summary>
        public static readonly PropertyInfo<BandingType> LocalNameBindProperty = RegisterProperty<BandingType>(c => c.LocalNameBind);
        public BandingType LocalNameBind
        {
            get { return GetProperty(LocalNameBindProperty); }
            set { SetProperty(LocalNameBindProperty, value); }
        }

        public static readonly PropertyInfo<BandingType> LocalPWBindProperty = RegisterProperty<BandingType>(c => c.LocalPWBind);
        public BandingType LocalPWBind
        {
            get { return GetProperty(LocalPWBindProperty); }
            set { SetProperty(LocalPWBindProperty, value); }
        }
        #endregion

        private FlexLINKInfo() { /* Require use of factory method */ }

        /// <summary>
        /// The data portal builds the object through the private constructor and then calls
        /// Child_Create, so this is the route to a new instance with its defaults.
        /// </summary>
        public static FlexLINKInfo CreateAsChild()
        {
            return Csla.DataPortal.CreateChild<FlexLINKInfo>();
        }

        protected override void Child_Create()
        {
            // BypassPropertyChecks lets the defaults be written without running rules on each
            // assignment.
            using (BypassPropertyChecks)
            {
                 this.LocalNameChange = "SRW30~31"; //$NON-NLS-1$
                 this.LocalPWChange = "SRW32~35"; //$NON-NLS-1$

                 this.AutoLogin = true;
                 this.IsRemm = true;
            }
            base.Child_Create();
        }

        #region Business Rules

        /// <summary>
        /// These public wrappers let callers rerun every rule, or only the rules attached to one
        /// property, after changing state from outside.
        /// </summary>
        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }

        public void CheckRules(IPropertyInfo property)
        {
            BusinessRules.CheckRules(property);
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // A Dependency reruns the rules of the second property whenever the first changes, so
            // switching LocalNameBind to or from Bind revalidates LocalNameBand at once instead of
            // waiting for the text itself to be edited.
            BusinessRules.AddRule(new Dependency(LocalNameBindProperty, LocalNameBandProperty));
            AddLogionNameRules();

            BusinessRules.AddRule(new Dependency(LocalPWBindProperty, LocalPasswordProperty));
            AddLogionPWRules();

            // Toggling SetFlexLink revalidates both texts, so their errors appear or disappear
            // along with the switch.
            BusinessRules.AddRule(new Dependency(SetFlexLinkProperty, LocalNameBandProperty, LocalPasswordProperty));
        }

        private void AddLogionNameRules()
        {
            Lambda logionNameRule = new Lambda(
                LocalNameBandProperty, 
                t =>
                {
                    FlexLINKInfo flexLinkInfo = t.Target as FlexLINKInfo;
                    int logionName = 0;

                    // The accepted text is an integer from 1 to 999999999. "42" passes, while "0"
                    // and "1000000000" fail the range test. Null converts to 0 and fails the same
                    // way. "abc", or a number beyond Int32, throws inside Convert.ToInt32 and
                    // reaches the catch, which reports the same message.
                    if ((flexLinkInfo.SetFlexLink)
                        && (flexLinkInfo.LocalNameBind == BandingType.Bind))
                    {
                        try
                        {
                            logionName = Convert.ToInt32(flexLinkInfo.LocalNameBand);

                            if (logionName < 1 || logionName > 999999999)
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIWizard.LogionRule}"));
                            }
                        }
                        catch (Exception)
                        {
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIWizard.LogionRule}"));
                        }
                    }
                });
            BusinessRules.AddRule(logionNameRule);
        }

        private void AddLogionPWRules()
        {
            Lambda logionPWRule = new Lambda(
                LocalPasswordProperty, 
                t =>
                {
                    FlexLINKInfo flexLinkInfo = t.Target as FlexLINKInfo;
                    int logionName = 0;

                    // The password must be at least six characters long and parse to a value from
                    // 0 to 99999999, so leading zeros count toward the length. "000123" passes,
                    // "12345" fails on length, "-12345" fails on sign and "123456789" fails on
                    // range.
                    if ((flexLinkInfo.SetFlexLink)
                        && (flexLinkInfo.LocalPWBind == BandingType.Bind))
                    {
                        try
                        {
                            logionName = Convert.ToInt32(flexLinkInfo.LocalPassword);

                            if (flexLinkInfo.LocalPassword.Length < 6 || logionName < 0 || logionName > 99999999)
                            {
                                t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIWizard.PassWordRule}"));
                            }
                        }
                        catch (Exception)
                        {
                            // Parse failures and overflow end here with the password message. A
                            // null password also ends here, because Convert.ToInt32 returns 0 for
                            // it and the Length read then throws.
                            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMIWizard.PassWordRule}"));
                        }
                    }
                });
            BusinessRules.AddRule(logionPWRule);
        }

        #endregion

        #region derializaiton

        /// <summary>
        /// The data portal creates the object and hands the dto to Child_Fetch.
        /// </summary>
        public static FlexLINKInfo FetchAsChild(FlexLINKInfoDto flexLINKInfoDto)
		{
			return DataPortal.FetchChild<FlexLINKInfo>(flexLINKInfoDto);
		}

		// Private to prevent use of this method outside of FetchAsChild().
		[global::System.Reflection.Obfuscation] 
		private void Child_Fetch(FlexLINKInfoDto flexLINKInfoDto)
		{
            if (flexLINKInfoDto == null)
                throw new ArgumentNullException("flexLINKInfoDto");

            // Stored values are assigned under BypassPropertyChecks, so rules do not run on each
            // set and saved text is loaded as it is.
            using (BypassPropertyChecks)
			{				
				SetFlexLink = flexLINKInfoDto.SetFlexLink;
				LocalNameBand = flexLINKInfoDto.LocalNameBand;
				LocalNameChange = flexLINKInfoDto.LocalNameChange;
				LocalPassword = flexLINKInfoDto.LocalPassword;
				LocalPWChange = flexLINKInfoDto.LocalPWChange;
				AutoLogin = flexLINKInfoDto.AutoLogin;
				IsRemm = flexLINKInfoDto.IsRemm;
				IsControlLogin = flexLINKInfoDto.IsControlLogin;
				// The two bind fields pass through FromDto, while the other fields are copied
				// directly.
				LocalNameBind = flexLINKInfoDto.LocalNameBind.FromDto();
				LocalPWBind = flexLINKInfoDto.LocalPWBind.FromDto();
			}
		}

		// Save.  
        public void Save(FlexLINKInfoDto flexLINKInfoDto)
        {
            // Values are written into a dto that the caller supplies, copied as they stand without
            // rerunning the rules.
            if (flexLINKInfoDto == null)
                throw new ArgumentNullException("flexLINKInfoDto");

            flexLINKInfoDto.SetFlexLink = SetFlexLink;
			flexLINKInfoDto.LocalNameBand = LocalNameBand;
			flexLINKInfoDto.LocalNameChange = LocalNameChange;
			flexLINKInfoDto.LocalPassword = LocalPassword;
			flexLINKInfoDto.LocalPWChange = LocalPWChange;
			flexLINKInfoDto.AutoLogin = AutoLogin;
			flexLINKInfoDto.IsRemm = IsRemm;
			flexLINKInfoDto.IsControlLogin = IsControlLogin;
			// ToDto mirrors FromDto in Child_Fetch, so the fields written here must stay in step
			// with Child_Fetch for a saved object to load back unchanged.
			flexLINKInfoDto.LocalNameBind = LocalNameBind.ToDto();
			flexLINKInfoDto.LocalPWBind = LocalPWBind.ToDto();
		}

        #endregion

        #region ILocationDescriptor 成员

        public string Location
        {
            // The text is looked up from resources on every read instead of being stored in the
            // object.
            get { return StringParser.Parse("${res:FlexLINK}"); }
        }

        #endregion

    }
}
