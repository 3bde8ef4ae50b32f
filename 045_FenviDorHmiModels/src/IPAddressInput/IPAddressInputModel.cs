/*
 * Stores an IP address input's settings and copies them to and from an IPAddressInputInfoDto.
 * These are its type, fixed text, optional variable address and enabled flag. Load throws on a
 * null DTO and builds a new instance through LoadCore. Save fills an existing DTO and writes the
 * address only when the model has one.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.IPAddressInput;
using FenviDor.Models.HMI;
using FenviDor.Hmi.Models.Address;

namespace FenviDor.Hmi.Models.IPAddressInput
{
	[Serializable]
	public class IPAddressInputModel : ModelBaseModel, IIPAddressInputModel
	{
		public IPAddressInputType Type
		{
			get;
			set;
		}

		public string Fixed
		{
			get;
			set;
		}

		public AddressModel Variable
		{
			get;
			set;
		}

		IWritableAddress IIPAddressInputModel.Variable
		{
			get
			{
				return Variable;
			}
		}

		public bool IsEnable
		{
			get;
			set;
		}

		[NotNull]
		public static IPAddressInputModel Load(IPAddressInputInfoDto iPAddressInputInfoDto)
		{
			if (iPAddressInputInfoDto == null)
			{
				throw new ArgumentNullException("iPAddressInputInfoDto");
			}
			var iPAddressInputModel = new IPAddressInputModel();
			iPAddressInputModel.LoadCore(iPAddressInputInfoDto);
			return iPAddressInputModel;
		}

		/// <summary>
		/// The type is converted through IPAddressInputTypeExtension. Variable stays null when the
		/// DTO carries no address.
		/// </summary>
		private void LoadCore(IPAddressInputInfoDto iPAddressInputInfoDto)
		{
			Type = IPAddressInputTypeExtension.FromDto(iPAddressInputInfoDto.Type);
			Fixed = iPAddressInputInfoDto.Fixed;
			if (iPAddressInputInfoDto.Variable != null)
			{
				Variable = AddressModel.Load(iPAddressInputInfoDto.Variable);
			}
			IsEnable = iPAddressInputInfoDto.IsEnable;
		}

		public void Save(IPAddressInputInfoDto iPAddressInputInfoDto)
		{
			if (iPAddressInputInfoDto == null)
			{
				throw new ArgumentNullException("iPAddressInputInfoDto");
			}
			iPAddressInputInfoDto.Type = IPAddressInputTypeExtension.ToDto(Type);
			iPAddressInputInfoDto.Fixed = Fixed;
			// A null Variable leaves any address already in the DTO untouched. Otherwise the
			// existing address DTO is reused, or created when missing.
			if (Variable != null)
			{
				if (iPAddressInputInfoDto.Variable == null)
				{
					iPAddressInputInfoDto.Variable = new AddressInfoDto();
				}
				Variable.Save(iPAddressInputInfoDto.Variable);
			}
			iPAddressInputInfoDto.IsEnable = IsEnable;
		}
	}
}
