/*
 * One email recipient entry: a group number, an enabled flag and a mailbox string, copied to and
 * from ReceiverItemDto. Load rejects null, creates an empty model and lets the private LoadCore
 * copy the three fields. Save writes the same three fields into a DTO the caller supplies, so a
 * loaded entry saves back unchanged.
 */
using System;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using Torvoto.Annotations;
namespace FenviDor.Hmi.Models.Configurations.Email
{
	/// <summary>
	/// 收件人模型。
	/// </summary>
	public class ReceiverItemModel : ModelBaseModel, IReceiverItemModel
	{

		#region 非接口成员
		/// <summary>
		/// 组编号。
		/// </summary>
		public int GroupSerialId { get; set; }

		/// <summary>
		/// 启用。
		/// </summary>
		public bool IsUse { get; set; }

		/// <summary>
		/// 收件箱。
		/// </summary>
		public string ReceiverMail { get; set; }
		
		/// <summary>
		/// 从Dto读取。
		/// </summary>
		/// <param name="receiverItemDto">Dto实例。</param>
		/// <returns>实例。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="receiverItemDto"/> 为 null。</exception>
		[NotNull]
		public static ReceiverItemModel Load(ReceiverItemDto receiverItemDto)
		{
			// The null check runs before construction, so a null DTO never produces a partly
			// filled entry.
			if (receiverItemDto == null) throw new ArgumentNullException("receiverItemDto");

			var emailConfigModel = new ReceiverItemModel();
			emailConfigModel.LoadCore(receiverItemDto);
			return emailConfigModel;
		}
		/// <summary>
		/// Each field is copied directly, with no check on the group number or the mail string.
		/// </summary>
		void LoadCore(ReceiverItemDto receiverItemDto)
		{
			this.GroupSerialId = receiverItemDto.GroupSerialId;
			this.IsUse = receiverItemDto.IsUse;
			this.ReceiverMail = receiverItemDto.ReceiverMail;
		}

		/// <summary>
		/// 保存到Dto。
		/// </summary>
		/// <param name="receiverItemDto">Dto实例。</param>
		public void Save(ReceiverItemDto receiverItemDto)
		{
			// The argument is not checked; the caller must supply a non-null DTO, whose values are
			// overwritten in place.
			receiverItemDto.GroupSerialId = this.GroupSerialId;
			receiverItemDto.IsUse = this.IsUse;
			receiverItemDto.ReceiverMail = this.ReceiverMail;			
		}
		#endregion
	}
}
