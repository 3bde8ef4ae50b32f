using FenviDor.Hmi.Address;

namespace FenviDor.Hmi.Components.Parts.UserRightsBrowserPart.QueryProperty {
	/// <summary>
	/// The trigger bit starts a query, and the query register controls it.
	/// </summary>
	public interface IUserRightQueryPropertyModel {
		/// <summary>
		/// データベース検索使用
		/// </summary>
		bool IsUsedQuery { get; }
		/// <summary>
		/// ユーザーカウント
		/// </summary>
		bool UserQuery { get; }
		/// <summary>
		/// 照会トリガービット
		/// </summary>
		IWritableAddress QueryTriggerBit { get; }
		/// <summary>
		/// 照会コントロール
		/// </summary>
		IWritableAddress QueryRegister { get; }
	}
}
