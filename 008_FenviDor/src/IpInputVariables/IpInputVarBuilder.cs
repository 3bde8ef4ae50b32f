/*
 * Converts an IPAddressInputModel into a Var. A Fixed address is turned into its numeric value and
 * wrapped by ValueConverter2.ToVarFromUInt32. A Dynamic address is bound to its variable through
 * RegisterAddressBuilder.CreateVar, using the five services the caller passes. The helpers below
 * are one-line casts or delegations used by BuildVar.
 */
using VarConversion;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.IPAddressInput;
using System.Runtime.CompilerServices;
using VariableFactories;

namespace IpInputVariables
{
	internal static class IpInputVarBuilder
	{
		/// <summary>
		/// Expects ipAddressInput to be an IPAddressInputModel, or the cast throws
		/// InvalidCastException; the five service arguments are forwarded unchanged and used only
		/// on the Dynamic path.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Var BuildVar(this object ipAddressInput, object tempStore, object hmiProjectBuilder, object addressLabelService, object variableProvider, object tagLibraryUpdater)
		{
			// An input type other than Fixed or Dynamic returns this default Var unchanged.
			Var result = new Var();
			IPAddressInputType ipaddressInputType = GetIpInputType(ipAddressInput);
			if (ipaddressInputType == IPAddressInputType.Fixed)
			{
				result = (Var)CreateVarFromIp(ParseIpValue(GetIpInputFixed(ipAddressInput)));
			}
			else if (ipaddressInputType == IPAddressInputType.Dynamic)
			{
				result = (Var)CreateVarWithFactory(GetIpInputVariable2(ipAddressInput), tempStore, hmiProjectBuilder, addressLabelService, variableProvider, tagLibraryUpdater);
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static IPAddressInputType GetIpInputType(object ipAddressInput)
		{
			return ((IPAddressInputModel)ipAddressInput).Type;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetIpInputFixed(object ipAddressInput)
		{
			return ((IPAddressInputModel)ipAddressInput).Fixed;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static uint ParseIpValue(object ip)
		{
			return ((string)ip).GetIpValue();
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateVarFromIp(uint ipValue)
		{
			return ValueConverter2.ToVarFromUInt32(ipValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object GetIpInputVariable2(object ipAddressInput)
		{
			return ((IPAddressInputModel)ipAddressInput).Variable;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object CreateVarWithFactory(object variable, object tempStore, object hmiProjectBuilder, object addressLabelService, object variableProvider, object tagLibraryUpdater)
		{
			return RegisterAddressBuilder.CreateVar(variable, tempStore, hmiProjectBuilder, addressLabelService, variableProvider, tagLibraryUpdater);
		}
	}
}
