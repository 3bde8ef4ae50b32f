/*
 * Holds the email settings: server, credentials, sender, output mode, two status addresses,
 * receiver list and current receiver group. It loads these from and saves them to a configuration
 * file through EmailConfigInfoDto. Loading from a file returns a default model when the file is
 * missing. Otherwise it deserializes the DTO and runs LoadCore, which first upgrades older DTO
 * versions in place and then copies the fields. Save always produces a version 2 DTO, and the file
 * overload serializes it. The explicit interface members expose the addresses as IWritableAddress
 * and the receivers as IReceiverItemModel.
 */
using System;
using System.Collections.Generic;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Configurations.Email;
using FenviDor.Hmi.Models.Address;
using FenviDor.Models.HMI;
using FenviDor.Utility;
using System.IO;
using Torvoto.Annotations;
using Torvoto;

namespace FenviDor.Hmi.Models.Configurations.Email
{
	/// <summary>
	/// 邮箱配置模型。
	/// </summary>
	public class EmailConfigModel : IEmailConfigModel
	{
		#region 实现IEmailConfigModel接口
		/// <summary>
		/// 文件保存路径。
		/// </summary>
		public string RelativeFileName
		{
			// This is a fixed path using backslash separators, independent of any instance state.
			get { return "HMI\\System\\EmailConfigInfo.cfg"; }
		}

		/// <summary>
		/// 是否使用邮件功能。
		/// </summary>
		public bool UseEmail { get; set; }

		/// <summary>
		/// 服务器地址。
		/// </summary>
		public string Server { get; set; }

		/// <summary>
		/// 端口。
		/// </summary>
		public int Port { get; set; }

		/// <summary>
		/// 账号。
		/// </summary>
		public string Account { get; set; }

		/// <summary>
		/// 密码。
		/// </summary>
		public string Password { get; set; }

		/// <summary>
		/// 使用服务器验证。
		/// </summary>
		public bool UseServerVerification { get; set; }

		/// <summary>
		/// 服务器验证方式。
		/// </summary>
		public ServerVerificationType ServerVerificationType { get; set; }

		/// <summary>
		/// 发件人。
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// 发件人邮箱。
		/// </summary>
		public string SenderMail { get; set; }

		/// <summary>
		/// 是否主机模式。
		/// </summary>
		public bool IsOutput { get; set; }

		/// <summary>
		/// 发送状态位地址。
		/// </summary>
		public AddressModel SendStatus { get; set; }

		/// <summary>
		/// 返回状态位地址。
		/// </summary>
		public AddressModel ReturnStatus { get; set; }

		/// <summary>
		/// 收件人列表。
		/// </summary>
		public List<ReceiverItemModel> ReceiverItems { get; set; }

		/// <summary>
		/// 当前组。
		/// </summary>
		public int CurrentReceiverGroup { get; set; }
		#endregion

		#region Implementation of IEmailConfigModel
		/// <summary>
		/// 发送状态位地址。
		/// </summary>
		IWritableAddress IEmailConfigModel.SendStatus
		{
			// Returns the AddressModel itself; this is null on a model made by the default
			// constructor.
			get { return SendStatus; }
		}

		/// <summary>
		/// 返回状态位地址。
		/// </summary>
		IWritableAddress IEmailConfigModel.ReturnStatus
		{
			get { return ReturnStatus; }
		}

		/// <summary>
		/// 收件人列表。
		/// </summary>
		IEnumerable<IReceiverItemModel> IEmailConfigModel.ReceiverItems
		{
			// Returns the live list without copying it, through IEnumerable covariance. Changes
			// made to ReceiverItems later are visible through this view.
			get { return ReceiverItems; }
		}
		#endregion

		/// <summary>
		/// 从文件读取。
		/// </summary>
		/// <param name="fileName">路径。</param>
		/// <returns>实例。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="fileName"/> 为 null。</exception>
		[NotNull]
		public static EmailConfigModel Load([NotNull] FileName fileName)
		{
			if (fileName == null) throw new ArgumentNullException("fileName");

			// A missing file yields default property values: UseEmail false, null addresses, null
			// ReceiverItems and CurrentReceiverGroup 0.
			if (!File.Exists(fileName))
			{
				return new EmailConfigModel();
			}
			var dto = DataContractSerializerHelper.LoadDto<EmailConfigInfoDto>(fileName);
			return Load(dto);
		}

		/// <summary>
		/// 从Dto读取。
		/// </summary>
		/// <param name="emailConfigInfoDto">Dto实例。</param>
		/// <returns>实例。</returns>
		/// <exception cref="ArgumentNullException"><paramref name="emailConfigInfoDto"/> 为 null。</exception>
		static EmailConfigModel Load(EmailConfigInfoDto emailConfigInfoDto)
		{
			if (emailConfigInfoDto == null) throw new ArgumentNullException("emailConfigInfoDto");

			var emailConfigModel = new EmailConfigModel();
			emailConfigModel.LoadCore(emailConfigInfoDto);
			return emailConfigModel;
		}
		
		void LoadCore(EmailConfigInfoDto emailConfigInfoDto)
		{
			// Version upgrades build on each other. Example: a version 0 DTO gets
			// CurrentReceiverGroup 1 and then word counts 128 and 256; a version 1 DTO gets only
			// the word counts; a version 2 DTO gets neither. They change the DTO before the copy
			// below.
			if (emailConfigInfoDto.Version < 1)
			{
				emailConfigInfoDto.CurrentReceiverGroup = 1;
			}

			if (emailConfigInfoDto.Version < 2)
			{
				// This step requires both status DTOs to be present whenever Version is below 2.
				emailConfigInfoDto.SendStatus.WordCount = 128;
				emailConfigInfoDto.ReturnStatus.WordCount = 256;
			}

			this.UseEmail = emailConfigInfoDto.UseEmail;
			this.Server = emailConfigInfoDto.Server;
			this.Port = emailConfigInfoDto.Port;
			this.Account = emailConfigInfoDto.Account;
			this.Password = emailConfigInfoDto.Password;
			this.UseServerVerification = emailConfigInfoDto.UseServerVerification;
			this.ServerVerificationType = emailConfigInfoDto.ServerVerificationType.FromDto();
			this.Name = emailConfigInfoDto.Name;
			this.SenderMail = emailConfigInfoDto.SenderMail;
			this.IsOutput = emailConfigInfoDto.IsOutput;
			this.CurrentReceiverGroup = emailConfigInfoDto.CurrentReceiverGroup;
			
			this.SendStatus = AddressModel.Load(emailConfigInfoDto.SendStatus);
			this.ReturnStatus = AddressModel.Load(emailConfigInfoDto.ReturnStatus);

			// The DTO's receiver list must be non-null; its count sets the starting capacity.
			this.ReceiverItems = new List<ReceiverItemModel>(emailConfigInfoDto.ReceiverItems.Count);
			foreach (ReceiverItemDto receiverItemDto in emailConfigInfoDto.ReceiverItems)
			{
				this.ReceiverItems.Add(ReceiverItemModel.Load(receiverItemDto));
			}
		}

		/// <summary>
		/// 保存到Dto。
		/// </summary>
		/// <returns>实例。</returns>
		public EmailConfigInfoDto Save()
		{
			// Version is always 2, the highest value LoadCore upgrades to, so a file saved here
			// skips both upgrade steps the next time it is loaded.
			var emailConfigInfoDto = new EmailConfigInfoDto()
			{
				UseEmail = UseEmail,
				Server = Server,
				Port = Port,
				Account = Account,
				Password = Password,
				UseServerVerification = UseServerVerification,
				ServerVerificationType = ServerVerificationType.ToDto(),
				Name = Name,
				SenderMail = SenderMail,
				IsOutput = IsOutput,
				CurrentReceiverGroup = CurrentReceiverGroup,
				Version = 2
			};

			// When the model has no address, this method leaves the DTO field as the DTO
			// constructor left it. The inner check creates an AddressInfoDto only if none exists.
			if (SendStatus != null)
			{
				if (emailConfigInfoDto.SendStatus == null)
				{
					emailConfigInfoDto.SendStatus = new AddressInfoDto();
				}
				SendStatus.Save(emailConfigInfoDto.SendStatus);
			}

			if (ReturnStatus != null)
			{
				if (emailConfigInfoDto.ReturnStatus == null)
				{
					emailConfigInfoDto.ReturnStatus = new AddressInfoDto();
				}
				ReturnStatus.Save(emailConfigInfoDto.ReturnStatus);
			}

			// Receivers are added to whatever list the DTO already holds, or to a new list sized
			// to the model's count.
			if (ReceiverItems != null)
			{
				if (emailConfigInfoDto.ReceiverItems == null)
				{
					emailConfigInfoDto.ReceiverItems = new List<ReceiverItemDto>(ReceiverItems.Count);
				}
				foreach (var receiverItemModel in ReceiverItems)
				{
					var receiverItemDto = new ReceiverItemDto();
					receiverItemModel.Save(receiverItemDto);

					emailConfigInfoDto.ReceiverItems.Add(receiverItemDto);
				}
			}

			return emailConfigInfoDto;
		}
		/// <summary>
		/// 保存到文件。
		/// </summary>
		/// <param name="fileName">路径。</param>
		public void Save(string fileName)
		{
			// This overload takes a plain string path, while Load takes a FileName.
			var dto = Save();
			DataContractSerializerHelper.SaveDto(dto, fileName);
		}
	}
}
