/*
 * Gives address search and replace access to the email configuration's two writable status
 * addresses, the send status and the return status. They are exposed only when email is in use and
 * output mode is set; in any other state, enumeration and search yield nothing. Search adds the
 * matching EmailConfigLocationTable frame to the parent location before handing off to each
 * address. Replace finds its target through EmailConfigLocationManager, which reads those same
 * frames, so locations produced by a search can be resolved again.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Rule;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.Locating;
using Torvoto.Annotations;
namespace FenviDor.Hmi.Models.Configurations.Email
{
	/// <summary>
	/// 邮件寄存器地址提供器。
	/// </summary>
	public class EmailConfigAddressProvider : AddressProvider
	{
		readonly IEmailConfigModel _model;

		/// <summary>
		/// 初始化<see cref="EmailConfigAddressProvider"/>类的新实例。
		/// </summary>
		/// <param name="model">邮件配置的模型。</param>
		/// <exception cref="ArgumentNullException"><paramref name="model"/> 为 null。</exception>
		public EmailConfigAddressProvider([NotNull] IEmailConfigModel model)
		{
			if (model == null) throw new ArgumentNullException("model");

			_model = model;
		}

		/// <summary>
		/// 获取地址。
		/// </summary>
		/// <returns>容器数据地址。</returns>
		public override IEnumerable<IWritableAddress> GetAddresses()
		{
			// This is an iterator, so the conditions are read when the caller enumerates, not when
			// the method is called.
			if (_model.UseEmail)
			{
				if (_model.IsOutput)
				{
					yield return _model.SendStatus;
					yield return _model.ReturnStatus;
				}
			}
		}

		/// <summary>
		/// 提供对象的核心查找功能。
		/// </summary>
		/// <param name="parentLocation">父位置。</param>
		/// <param name="filter">筛选条件。</param>
		/// <returns>检索结果。</returns>
		protected override IEnumerable<AddressSearchResult> FindAddressesCore(Location parentLocation, Func<IAddress, bool> filter)
		{
			if (_model.UseEmail)
			{
				if (_model.IsOutput)
				{
					// The send status is searched before the return status. Each result's location
					// is the parent location plus that address's frame.
					foreach (
						var item in
							_model.SendStatus.FindAddress(parentLocation.AppendNew(EmailConfigLocationTable.SendStatus),
							                             filter))
						yield return item;
					foreach (
						var item in
							_model.ReturnStatus.FindAddress(parentLocation.AppendNew(EmailConfigLocationTable.ReturnStatus),
							                              filter))
						yield return item;
				}
			}
		}

		#region Overrides of AddressProvider

		/// <summary>
		/// 替换定位到的地址。
		/// </summary>
		/// <param name="locatingContext">定位上下文示例。</param>
		/// <param name="options">空间地址的替换选项。</param>
		/// <returns>替换内容。</returns>
		protected override IAddress ReplaceAddressCore(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			// A new manager is created on every call. It resolves the address that the locating
			// context points to, and options.Replace receives that address with null as its second
			// argument.
			var manager = new EmailConfigLocationManager(_model);
			return options.Replace(manager.GetData<IWritableAddress>(locatingContext), null);
		}

		#endregion
	}
}
