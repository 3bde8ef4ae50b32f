/*
 * Exposes one view of a formula as an addressable device register: bit, word, index, word-indexed
 * or bit-indexed. The register's settings are derived from the formula's NormalInfo. The
 * constructor picks an initializer by the key's register type. That initializer fixes address
 * width, ids and sub-address layout, then computes the name and the maximum address. Afterwards
 * the register listens to NormalInfo so its name and address range follow edits to the formula's
 * name, length and group count. It raises its own PropertyChanged only when one of those two
 * values actually changes, and Dispose detaches the listener.
 */
namespace FenviDor.HMI.Formula
{
	using System;
	using System.ComponentModel;
	using Torvoto.Annotations;
	using FenviDor.Hmi;
	using FenviDor.Hmi.Device;
	using FenviDor.Hmi.FormulaLibrary;
	using Configuration = FenviDor.Hmi.Device.Configuration;

	public class MutableFormulaRegister : IMutableFormulaRegister
	{
		/// <summary>
		/// Source of ids, name and lengths; the register stays subscribed to its NormalInfo until
		/// Dispose.
		/// </summary>
		private readonly FormulaInfo _formulaInfo;

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// Backing fields for the only two values that can change after construction and raise
		/// PropertyChanged.
		/// </summary>
		private uint _maxAddress;
		private string _name;

		[NotifyPropertyChangedInvocator]
		private void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;

			if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Key must be assigned before Initialize, which reads Key.RegisterType; the subscription
		/// comes last, so initial values are computed directly, not via change events.
		/// </summary>
		public MutableFormulaRegister(FormulaRegisterKey key, FormulaInfo formulaInfo)
		{
			_formulaInfo = formulaInfo;
			Key = key;
			Initialize(Key.RegisterType);
			_formulaInfo.NormalInfo.PropertyChanged += NormalInfo_PropertyChanged;
		}

		private void NormalInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// An empty property name means all properties changed, so both refreshes run; length
			// or group count affect only the range, the formula name only Name.
			if (e.PropertyName == FormulaNormalInfo.FormulaLengthProperty.Name || e.PropertyName == FormulaNormalInfo.GroupCountProperty.Name || e.PropertyName == string.Empty)
			{
				RefreshMaxAddress(Key.RegisterType);
			}

			if (e.PropertyName == FormulaNormalInfo.NameProperty.Name || e.PropertyName == string.Empty)
			{
				RefreshName(Key.RegisterType);
			}
		}

		void Initialize(FormulaRegisterType formulaRegisterType)
		{
			switch (formulaRegisterType)
			{
				case FormulaRegisterType.Bit:
					InitializeBit();
					break;
				case FormulaRegisterType.Word:
					InitializeWord();
					break;
				case FormulaRegisterType.Index:
					InitializeIndex();
					break;
				case FormulaRegisterType.WordIndex:
					InitializeWordIndex();
					break;
				case FormulaRegisterType.BitIndex:
					InitializeBitIndex();
					break;
				default:
					throw new InvalidEnumArgumentException("formulaRegisterType", (int)formulaRegisterType, typeof(FormulaRegisterType));
			}
		}

		/// <summary>
		/// Bit registers use the BitAddressRangeId range with bit addressing and a sub-address of
		/// length 4.
		/// </summary>
		void InitializeBit()
		{
			AddressWidth = Configuration.AddressWidthType.Bit;
			HasSubAddr = true;
			HasSubIndex = false;
			Id = _formulaInfo.NormalInfo.BitAddressRangeId;
			RegisterId = _formulaInfo.NormalInfo.BitAddressRangeId;
			MainAddressingMode = Configuration.AddressingModeType.Bit;
			MainType = Configuration.HexType.Dec;
			RefreshMaxAddress(FormulaRegisterType.Bit);
			MinAddress = 0;
			RefreshName(FormulaRegisterType.Bit);
			SubAddrLen = 4;
			SubIndexMax = 0;
			SubIndexMin = 0;
			SubIndexType = Configuration.HexType.Dec;
			SubType = Configuration.HexType.Dec;
		}

		void InitializeWord()
		{
			AddressWidth = Configuration.AddressWidthType.Word;
			HasSubAddr = false;
			HasSubIndex = false;
			Id = _formulaInfo.NormalInfo.WordAddressRangeId;
			RegisterId = _formulaInfo.NormalInfo.WordAddressRangeId;
			MainAddressingMode = Configuration.AddressingModeType.Word;
			MainType = Configuration.HexType.Dec;
			RefreshMaxAddress(FormulaRegisterType.Word);
			MinAddress = 0;
			RefreshName(FormulaRegisterType.Word);
			SubAddrLen = 0;
			SubIndexMax = 0;
			SubIndexMin = 0;
			SubIndexType = Configuration.HexType.Dec;
			SubType = Configuration.HexType.Dec;
		}

		/// <summary>
		/// The index register has one address: MaxAddress is fixed at 0 here and RefreshMaxAddress
		/// leaves it alone for Index.
		/// </summary>
		void InitializeIndex()
		{
			AddressWidth = Configuration.AddressWidthType.Word;
			HasSubAddr = false;
			HasSubIndex = false;
			Id = _formulaInfo.NormalInfo.CurrentFormulaRegId;
			RegisterId = _formulaInfo.NormalInfo.CurrentFormulaRegId;
			MainAddressingMode = Configuration.AddressingModeType.Word;
			MainType = Configuration.HexType.Dec;
			MaxAddress = 0;
			MinAddress = 0;
			RefreshName(FormulaRegisterType.Index);
			SubAddrLen = 0;
			SubIndexMax = 0;
			SubIndexMin = 0;
			SubIndexType = Configuration.HexType.Dec;
			SubType = Configuration.HexType.Dec;
		}

		/// <summary>
		/// Same layout as a word register, but its address range covers only one group (see
		/// RefreshMaxAddress).
		/// </summary>
		void InitializeWordIndex()
		{
			AddressWidth = Configuration.AddressWidthType.Word;
			HasSubAddr = false;
			HasSubIndex = false;
			Id = _formulaInfo.NormalInfo.WordAddressRangeId;
			RegisterId = _formulaInfo.NormalInfo.WordAddressRangeId;
			MainAddressingMode = Configuration.AddressingModeType.Word;
			MainType = Configuration.HexType.Dec;
			RefreshMaxAddress(FormulaRegisterType.WordIndex);
			MinAddress = 0;
			RefreshName(FormulaRegisterType.WordIndex);
			SubAddrLen = 0;
			SubIndexMax = 0;
			SubIndexMin = 0;
			SubIndexType = Configuration.HexType.Dec;
			SubType = Configuration.HexType.Dec;
		}

		/// <summary>
		/// Same layout as a bit register, but its address range covers only one group.
		/// </summary>
		void InitializeBitIndex()
		{
			AddressWidth = Configuration.AddressWidthType.Bit;
			HasSubAddr = true;
			HasSubIndex = false;
			Id = _formulaInfo.NormalInfo.BitAddressRangeId;
			RegisterId = _formulaInfo.NormalInfo.BitAddressRangeId;
			MainAddressingMode = Configuration.AddressingModeType.Bit;
			MainType = Configuration.HexType.Dec;
			RefreshMaxAddress(FormulaRegisterType.BitIndex);
			MinAddress = 0;
			RefreshName(FormulaRegisterType.BitIndex);
			SubAddrLen = 4;
			SubIndexMax = 0;
			SubIndexMin = 0;
			SubIndexType = Configuration.HexType.Dec;
			SubType = Configuration.HexType.Dec;
		}

		public FormulaRegisterKey Key { get; private set; }
		public uint Id { get; private set; }
		public uint RegisterId { get; private set; }

		public string Name
		{
			get { return _name; }
			private set
			{
				// Skipping equal values keeps a refresh that recomputes the same name from raising
				// PropertyChanged.
				if (_name == value) return;
				_name = value;
				OnPropertyChanged("Name");
			}
		}

		public Configuration.AddressWidthType AddressWidth { get; private set; }
		public uint MinAddress { get; private set; }

		public uint MaxAddress
		{
			get { return _maxAddress; }
			private set
			{
				if (_maxAddress == value) return;
				_maxAddress = value;
				OnPropertyChanged("MaxAddress");
			}
		}

		public Configuration.AddressingModeType MainAddressingMode { get; private set; }
		public Configuration.HexType MainType { get; private set; }
		public bool HasSubAddr { get; private set; }
		public bool HasSubIndex { get; private set; }
		public Configuration.HexType SubType { get; private set; }
		public uint SubAddrLen { get; private set; }
		public Configuration.HexType SubIndexType { get; private set; }
		public uint SubIndexMin { get; private set; }
		public uint SubIndexMax { get; private set; }
		public uint BigEndian { get; private set; }
		public DataType DefaultDataType { get; }
		public string OpcUaAlias { get; }

		/// <summary>
		/// Detaches from NormalInfo; without it the formula keeps this register referenced and
		/// keeps refreshing it.
		/// </summary>
		public void Dispose()
		{
			_formulaInfo.NormalInfo.PropertyChanged -= NormalInfo_PropertyChanged;
		}

		/// <summary>
		/// Plain registers span all groups, indexed ones a single group. Example: FormulaLength 10
		/// and GroupCount 3 give MaxAddress 29 for Bit or Word and 9 for BitIndex or WordIndex,
		/// with addresses starting at 0.
		/// </summary>
		private void RefreshMaxAddress(FormulaRegisterType formulaRegisterType)
		{
			switch (formulaRegisterType)
			{
				case FormulaRegisterType.Bit:
				case FormulaRegisterType.Word:
					MaxAddress = (uint)(_formulaInfo.NormalInfo.FormulaLength * _formulaInfo.NormalInfo.GroupCount - 1);
					break;

				case FormulaRegisterType.BitIndex:
				case FormulaRegisterType.WordIndex:
					MaxAddress = (uint)(_formulaInfo.NormalInfo.FormulaLength - 1);
					break;

				case FormulaRegisterType.Index:
					break;

				default:
					throw new InvalidEnumArgumentException("formulaRegisterType", (int)formulaRegisterType, typeof(FormulaRegisterType));
			}
		}

		/// <summary>
		/// Name is a fixed prefix per register type plus the formula name, e.g. formula Mix as a
		/// word register becomes RPW_Mix.
		/// </summary>
		private void RefreshName(FormulaRegisterType formulaRegisterType)
		{
			switch (formulaRegisterType)
			{
				case FormulaRegisterType.Bit:
					Name = string.Concat("RPB_", _formulaInfo.NormalInfo.Name);
					break;

				case FormulaRegisterType.Word:
					Name = string.Concat("RPW_", _formulaInfo.NormalInfo.Name);
					break;

				case FormulaRegisterType.BitIndex:
					Name = string.Concat("RPBI_", _formulaInfo.NormalInfo.Name);
					break;

				case FormulaRegisterType.Index:
					Name = string.Concat("RPI_", _formulaInfo.NormalInfo.Name);
					break;

				case FormulaRegisterType.WordIndex:
					Name = string.Concat("RPWI_", _formulaInfo.NormalInfo.Name);
					break;

				default:
					throw new InvalidEnumArgumentException("formulaRegisterType", (int)formulaRegisterType, typeof(FormulaRegisterType));
			}
		}
	}
}
