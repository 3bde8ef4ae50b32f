
namespace FenviDor.Build.Views.CloudDownLoad
{
	/// <summary>
	/// 工程快照模型
	/// </summary>
	public class ProjectSnapshotModel
	{
		/// <summary>
		/// 工程快照名称
		/// </summary>
		public string ProjectName { get; set; }

		/// <summary>
		/// 工程快照生成时间
		/// </summary>
		public string BuildTime { get; set; }

		/// <summary>
		/// 工程快照说明
		/// </summary>
		public string Description { get; set; }

		/// <summary>
		/// 组态软件版本
		/// </summary>
		public string FsVersion { get; set; }

		/// <summary>
		/// 工程快照包含内容
		/// </summary>
		public FolderDescriptorModel DescriptorModel { get; set; }

		/// <summary>
		/// 云下载设置选项
		/// </summary>
		public DownloadProjectSettingsDto DownloadSettings { get; set; }
	}
}
