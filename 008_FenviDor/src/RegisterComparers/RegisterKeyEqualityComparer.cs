/*
 * Decides when two AddressModel keys count as the same register, so it can serve as the comparer
 * of hash-based collections. Equals checks reference identity, nulls and exact runtime type, then
 * compares a fixed sequence of accessor values and stops at the first that differs. GetHashCode
 * folds the same values into one int. Each static helper casts an object to AddressModel and reads
 * one accessor. A value added to or dropped from Equals must change GetHashCode too, or equal keys
 * could hash differently.
 */
namespace RegisterComparers
{
	using FenviDor.Hmi.Address;
	using FenviDor.Hmi.Device.Configuration;
	using FenviDor.Hmi.FormulaLibrary;
	using System.Collections.Generic;
	using System.Runtime.CompilerServices;

	/// <summary>
	/// The register key comparer.
	/// </summary>
	internal class RegisterKeyEqualityComparer : IEqualityComparer<AddressModel>
	{
		#region Methods

		[MethodImpl(MethodImplOptions.NoInlining)]
		public bool Equals(AddressModel x, AddressModel y)
		{
			if (object.ReferenceEquals(x, y))
			{
				return true;
			}

			if (x == null)
			{
				return false;
			}

			if (y == null)
			{
				return false;
			}

			// Different subtypes of AddressModel never match, even when every compared value
			// agrees. The hash leaves the type out, which is allowed because unequal keys may
			// share a hash.
			if (x.GetType() != y.GetType())
			{
				return false;
			}

			if (GetAddressType(x) != GetAddressType(y))
			{
				return false;
			}

			System.Guid xGroupId = GetGuid(x);
			if (!xGroupId.Equals(GetGuid(y)))
			{
				return false;
			}

			// Nullable Equals treats two nulls as equal and a null against a value as unequal. The
			// == checks on the nullable values below behave the same way.
			System.Nullable<RegisterIdentity> xID = x.xwbm79hBWq();
			if (!xID.Equals(y.xwbm79hBWq()))
			{
				return false;
			}

			System.Nullable<FormulaRegisterKey> xFormulaRegisterKey = x.GromBBNtOs();
			if (!xFormulaRegisterKey.Equals(y.GromBBNtOs()))
			{
				return false;
			}

			System.Nullable<FenviDor.Hmi.DataType> xDataType = x.girmU8hX26();
			System.Nullable<FenviDor.Hmi.DataType> yDataType = y.girmU8hX26();
			if (xDataType != yDataType)
			{
				return false;
			}

			System.Nullable<SpeedType> xSpeedType = x.WvOmtHRrpH();
			System.Nullable<SpeedType> ySpeedType = y.WvOmtHRrpH();
			if (xSpeedType != ySpeedType)
			{
				return false;
			}

			if (GetIndex(x) != GetIndex(y))
			{
				return false;
			}

			if (GetFlag(x) != GetFlag(y))
			{
				return false;
			}

			if (GetSecondFlag(x) != GetSecondFlag(y))
			{
				return false;
			}

			if (GetFirstCode(x) != GetFirstCode(y))
			{
				return false;
			}

			if (GetSecondCode(x) != GetSecondCode(y))
			{
				return false;
			}

			if (GetThirdCode(x) != GetThirdCode(y))
			{
				return false;
			}

			return GetLastIndex(x) == GetLastIndex(y);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public int GetHashCode(AddressModel key)
		{
			// Each step multiplies the running value by 397 and XORs in the next field. For
			// example, address type 2 and a Guid hash of 5 give 2*397=794, then 794^5=799. A null
			// nullable field hashes to 0. The key must not be null.
			return ((((((((((((int)GetAddressType(key) * 397 ^ GetGuid(key).GetHashCode()) * 397 ^ key.xwbm79hBWq().GetHashCode()) * 397 ^ key.GromBBNtOs().GetHashCode()) * 397 ^ key.girmU8hX26().GetHashCode()) * 397 ^ key.WvOmtHRrpH().GetHashCode()) * 397 ^ GetIndex(key)) * 397 ^ GetFlag(key).GetHashCode()) * 397 ^ GetSecondFlag(key).GetHashCode()) * 397 ^ (int)GetFirstCode(key)) * 397 ^ (int)GetSecondCode(key)) * 397 ^ (int)GetThirdCode(key)) * 397 ^ GetLastIndex(key);
		}

		/// <summary>
		/// Each helper casts its argument, so passing anything other than an AddressModel throws
		/// InvalidCastException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static AddressType GetAddressType(object a)
		{
			return ((AddressModel)a).Qp3mTBp9Wm();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static System.Guid GetGuid(object a)
		{
			return ((AddressModel)a).pbomRmLVD5();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetIndex(object a)
		{
			return ((AddressModel)a).XGrm512ago();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetFlag(object a)
		{
			return ((AddressModel)a).Jhcm6lDVkB();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool GetSecondFlag(object a)
		{
			return ((AddressModel)a).j26mgMlo3u();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetFirstCode(object a)
		{
			return ((AddressModel)a).EkPmbcsvxy();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetSecondCode(object a)
		{
			return ((AddressModel)a).AFimSlfX67();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetThirdCode(object a)
		{
			return ((AddressModel)a).oT0mxOqWYb();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetLastIndex(object a)
		{
			return ((AddressModel)a).zK8mGxJLjJ();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint GetHashSeed(object a)
		{
			return ((AddressModel)a).Ugkm1OGTGt();
		}

		#endregion
	}
}
