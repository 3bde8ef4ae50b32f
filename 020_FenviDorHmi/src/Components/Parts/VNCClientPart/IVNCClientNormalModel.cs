using System.Net;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.VNCClientPart {
	using FenviDor.Hmi.Components.Common;

	/// <summary>
	/// For each of IP, port and password, the matching VariableType chooses between the fixed value
	/// and the address.
	/// </summary>
	public interface IVNCClientNormalModel {

		/// <summary>
		/// 通信開始地址
		/// </summary>
		INewAddress StartAddress { get; }

		/// <summary>
		/// IPアドレッシング種別
		/// </summary>
		VariableType IPAddressType { get; }

		/// <summary>
		/// IPアドレス
		/// </summary>
		IPAddress IPAddressText { get; }

		/// <summary>
		/// IPアドレスのアドレス
		/// </summary>
		INewAddress IPAddress { get; }

		/// <summary>
		/// ポートアドレッシング種別
		/// </summary>
		VariableType PortType { get; }

		/// <summary>
		/// ポート番号
		/// </summary>
		uint PortNum { get; }

		/// <summary>
		/// ポート番号のアドレス
		/// </summary>
		INewAddress PortAddress { get; }

		/// <summary>
		/// パスワードアドレッシング種別
		/// </summary>
		VariableType PasswordType { get; }

		/// <summary>
		/// パスワードのテキスト
		/// </summary>
		string PasswordText { get; }

		/// <summary>
		/// パスワードのアドレス
		/// </summary>
		INewAddress PasswordAddress { get; }
	}
}
