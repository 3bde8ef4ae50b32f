/*
 * Defines a child business object for one monitored register, holding an ID, an alias, a child
 * address and integer and decimal number fields. New instances come from Child_Create, and loaded
 * ones from FetchAsChild, which goes through the data portal to Child_Fetch with a DTO. Save
 * writes the values back into a DTO. After create, fetch or deserialization, the address is set to
 * the Int16 data type case, and word count is enabled when its data type is Byte. Three rules
 * check the alias, and the duplicate check only sees sibling aliases cached by the latest
 * RefreshAliases call.
 */
using System;
using System.Linq;
using ICSharpCode.Core;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.HMI
{
	[Serializable]
	public class MonitoringRegister : XmlModelBase<MonitoringRegister>
	{
		public static readonly PropertyInfo<int> IDProperty = RegisterProperty<int>(c => c.ID);
		public int ID
		{
			get { return GetProperty<int>(IDProperty); }
			set { SetProperty<int>(IDProperty, value); }
		}

		public static readonly PropertyInfo<string> AliasProperty = RegisterProperty<string>(c => c.Alias);
		public string Alias
		{
			get { return GetProperty<string>(AliasProperty); }
			set { SetProperty<string>(AliasProperty, value); }
		}

		/// <summary>
		/// Registered as a child relationship so the address is treated as part of this object; its
		/// setter is private and only Child_Create and Child_Fetch assign it.
		/// </summary>
		public static readonly PropertyInfo<AddressInfo> AddressProperty = RegisterProperty<AddressInfo>(c => c.Address, RelationshipTypes.Child);
		public AddressInfo Address
		{
			get { return GetProperty<AddressInfo>(AddressProperty); }
			private set { SetProperty<AddressInfo>(AddressProperty, value); }
		}

		public static readonly PropertyInfo<int> IntegerNumberProperty = RegisterProperty<int>(c => c.IntegerNumber);
		public int IntegerNumber
		{
			get { return GetProperty<int>(IntegerNumberProperty); }
			set { SetProperty<int>(IntegerNumberProperty, value); }
		}

		public static readonly PropertyInfo<int> DecimalNumberProperty = RegisterProperty<int>(c => c.DecimalNumber);
		public int DecimalNumber
		{
			get { return GetProperty<int>(DecimalNumberProperty); }
			set { SetProperty<int>(DecimalNumberProperty, value); }
		}

	    #region Business Rules
        /// <summary>
        /// Holds the aliases of the other registers. It stays empty until RefreshAliases runs, and
        /// while empty the duplicate rule cannot fail.
        /// </summary>
        private string[] allDeviceAliases = new string[0];

        protected override void Child_Create()
        {
            // Bypassing property checks lets the defaults be assigned without running the alias
            // rules.
            using (BypassPropertyChecks)
            {
                this.Address = AddressInfo.CreateAsChild();
                this.Address.DataTypeCase = DataTypeCase.Int16;
                this.IntegerNumber = 1;
                // DataType is read only after DataTypeCase has been assigned, so the Byte check
                // sees the new case.
                if (this.Address.DataType == Hmi.DataType.Byte)
                {
                    this.Address.WordCountIsEnabled = true;
                }
            }

            base.Child_Create();
        }
	    /// <summary>
	    /// Child_Fetch calls this explicitly, reapplying the same address setup as Child_Create so
	    /// loaded registers match new ones.
	    /// </summary>
	    protected override void OnFetched()
	    {
	        base.OnFetched();
            Address.DataTypeCase = DataTypeCase.Int16;
	        if (Address.DataType == Hmi.DataType.Byte)
	        {
	            this.Address.WordCountIsEnabled = true;
	        }
	    }

	    /// <summary>
	    /// Deserialization repeats the same address setup, so a copied object keeps the Int16 case
	    /// and the word-count setting.
	    /// </summary>
	    protected override void OnDeserialized(System.Runtime.Serialization.StreamingContext context)
	    {
	        base.OnDeserialized(context);
            Address.DataTypeCase = DataTypeCase.Int16;
	        if (Address.DataType == Hmi.DataType.Byte)
	        {
	            this.Address.WordCountIsEnabled = true;
	        }
	    }

		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
            AddAliasRules();
        }

        #region Alias

		private void AddAliasRules()
		{
			// Uses the weighted length from GetLength. For example, "ab" plus one ideograph counts
			// 1+1+2=4 and passes, an empty alias counts 0 and fails, and 33 ASCII letters fail.
			var blankOrLengthRule = new Lambda(AliasProperty, t =>
			{
				var target = t.Target as MonitoringRegister;
				var count = GetLength(target.Alias);
				if (count <= 0 || count > 32)
				{
					t.AddErrorResult(StringParser.Parse("${res:别名不能为空，并且长度限制32个英文字符或16个汉字。}"));
				}
			});
			this.BusinessRules.AddRule(blankOrLengthRule);

			// Contains uses exact, case-sensitive string equality against the cached sibling
			// aliases.
			var equalsRule = new Lambda(AliasProperty, t =>
			{
				var target = t.Target as MonitoringRegister;
				var aliases = target.allDeviceAliases;
				if (aliases.Contains(target.Alias))
				{
					t.AddErrorResult(StringParser.Parse("${res:监视地址别名不能重复。}"));
				}
			});
			this.BusinessRules.AddRule(equalsRule);

			// Only digits, letters, underscore and characters in the IsChinese range are accepted,
			// so a space or a hyphen adds the error.
			var regexRule = new Lambda(AliasProperty, t =>
			{
				var target = t.Target as MonitoringRegister;
				if (target.Alias.Any(c => !Char.IsDigit(c) && !Char.IsLetter(c) && c != '_' && !IsChinese(c)))
				{
					t.AddErrorResult(StringParser.Parse(@"请勿使用空格或者其他符号"));
				}
			});
			this.BusinessRules.AddRule(regexRule);
		}

		/// <summary>
		/// A null string yields 0, and each character in the IsChinese range counts as two.
		/// </summary>
		private int GetLength(string str)
		{
			int i = 0;
			if (str != null)
			{
				foreach (char c in str)
				{
					if (IsChinese(c))
					{
						i += 2;
					}
					else
					{
						++i;
					}
				}
			}
			return i;
		}

        private bool IsChinese(char c)
        {
            // The range is inclusive at both ends, from 0x4E00 to 0x9FBB.
            return (c >= 0x4e00) && (c <= 0x9fbb);
        }

		public void RefreshAliases(MonitoringRegisterCollection registers)
		{
			// Except drops this instance from the collection before the aliases are collected. The
			// snapshot goes stale if siblings later change, so this must be called again before
			// validating.
			this.allDeviceAliases = (from reg in registers.Except(new[] { this }) select reg.Alias).ToArray();
		}

        #endregion
        #endregion

        #region Data Access

        #region Child

        public static MonitoringRegister FetchAsChild(MonitoringRegisterDto monitoringRegisterDto)
        {
            // The data portal creates the instance and calls Child_Fetch with the DTO.
            return DataPortal.FetchChild<MonitoringRegister>(monitoringRegisterDto);
        }

        [System.Reflection.Obfuscation]
        private void Child_Fetch(MonitoringRegisterDto monitoringRegisterDto)
        {
            if (monitoringRegisterDto == null) throw new ArgumentNullException("monitoringRegisterDto");
            using (BypassPropertyChecks)
            {
                this.ID = monitoringRegisterDto.ID;
                this.Alias = monitoringRegisterDto.Alias;
                // A DTO without an address gets a fresh default address, so Address is never null
                // after a fetch.
                if (monitoringRegisterDto.Address != null) this.Address = AddressInfo.FetchAsChild(monitoringRegisterDto.Address);
                else this.Address = AddressInfo.CreateAsChild();
                this.IntegerNumber = monitoringRegisterDto.IntegerNumber;
                this.DecimalNumber = monitoringRegisterDto.DecimalNumber;
            }

            // OnFetched runs outside the bypass block, after all fields have been copied.
            this.OnFetched();
        }

        #endregion

        #region Save

        public void Save( MonitoringRegisterDto monitoringRegisterDto )
        {
			if (monitoringRegisterDto == null) throw new ArgumentNullException("monitoringRegisterDto");
			monitoringRegisterDto.ID = this.ID;
			monitoringRegisterDto.Alias = this.Alias;
			if (this.Address != null)
			{
				// The nested address DTO is created only when missing. If this object's Address is
				// null, the DTO's address is left as it was.
				if (monitoringRegisterDto.Address == null) monitoringRegisterDto.Address = new AddressInfoDto();
				this.Address.Save(monitoringRegisterDto.Address);
			}
			monitoringRegisterDto.IntegerNumber = this.IntegerNumber;
			monitoringRegisterDto.DecimalNumber = this.DecimalNumber;
        }

        #endregion

        #endregion
	}
}
