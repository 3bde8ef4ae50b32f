/*
 * Serializable data contracts describe a camera component and a media player component. Each
 * top-level info type derives from ComponentBaseDto and holds its settings in nested objects, such
 * as normal or common info, graph property and display settings, rather than in flat fields. Every
 * member is a plain auto-property marked EmitDefaultValue=false, so null references, false, 0 and
 * default enum or TimeSpan values are left out of the serialized form and read back as the same
 * defaults. The types contain no logic. The contract names and the shared namespace fix the
 * serialized shape, not the C# property names, so renaming a property is harmless while changing a
 * Name string stops earlier data from being read into that member.
 */
namespace FenviDor.Components.Parts.VideoMediaPart
{
    /// <summary>
    /// カメラ情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="CameraInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class CameraInfoDto : ComponentBaseDto
    {

		/// <summary>
		/// カメラ標準情報
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CameraNormalInfo", EmitDefaultValue=false)]
		public CameraNormalInfoDto CameraNormalInfo
		{
			// Members without an Order are written after the base type's members and in
			// alphabetical order of contract name, whatever the declaration order. Here that order
			// is CameraNormalInfo, DisplaySettings, GraphProperty, VideoInfo.
			get;
			set;
		}
        /// <summary>
        /// 映像情報
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="VideoInfo", EmitDefaultValue=false)]
        public VideoInfoDto VideoInfo
        {
            // VideoInfo and the other nested objects are null on a new instance, and a null member
            // is omitted from the output. Data read back without a section therefore yields null,
            // not an empty object.
            get;
            set;
        }
        /// <summary>
        /// 図形プロパティ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="GraphProperty", EmitDefaultValue=false)]
        public FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto GraphProperty
        {
            get;
            set;
        }

        /// <summary>
        /// 画面表示設定情報
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DisplaySettings", EmitDefaultValue=false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings
        {
            get;
            set;
        }

        /// <summary>
        /// DataContractSerializer creates instances without running constructors, so a default
        /// assigned here would not reach deserialized objects; a default of that kind needs an
        /// OnDeserializing callback instead.
        /// </summary>
        public CameraInfoDto()
        {
        }
    }
    
    /// <summary>
    /// カメラ標準情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="CameraNormalInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class CameraNormalInfoDto
    {
        
        /// <summary>
        /// Open/Close制御
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="OpenAndClose", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto OpenAndClose
        {
            // OpenAndClose, ChannelSwitchControl and BitAddressControl share one address type, and
            // each is stored on its own, apart from any flag. An address can therefore stay in the
            // data while its matching flag is false.
            get;
            set;
        }
        
        /// <summary>
        /// 映像ソース
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="VideoSource", EmitDefaultValue=false)]
        public int VideoSource
        {
            get;
            set;
        }
        
        /// <summary>
        /// 監視方式
        /// </summary>
        /// <remarks>
        /// カメラの映像方式を指定する。(映像はチャネルで指定する)
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="MonitoringSystem", EmitDefaultValue=false)]
        public CameraMonitoringSystemTypeDto MonitoringSystem
        {
            // The enum member with value 0 is not written, so a missing MonitoringSystem element
            // and one set to the zero member read back the same.
            get;
            set;
        }
        
        /// <summary>
        /// チャネル切替制御
        /// </summary>
        /// <remarks>
        /// チャネル切替用のアドレスを使用する
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IsChannelSwitchControl", EmitDefaultValue=false)]
        public bool IsChannelSwitchControl
        {
            // Nothing in this type ties IsChannelSwitchControl to ChannelSwitchControl. Like every
            // false bool here, a false flag is dropped from the output and reads back as false.
            get;
            set;
        }
        
        /// <summary>
        /// チャネル切替アドレス
        /// </summary>
        /// <remarks>
        /// チャネル切替用アドレスの指定、チャネルは0から
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ChannelSwitchControl", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto ChannelSwitchControl
        {
            get;
            set;
        }
        
        /// <summary>
        /// ダブルクリック制御
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IsDoubleClickScreen", EmitDefaultValue=false)]
        public bool IsDoubleClickScreen
        {
            get;
            set;
        }
        
        /// <summary>
        /// ビットアドレス制御
        /// </summary>
        /// <remarks>
        /// ビットアドレスでの制御を使用するかどうかを指定する
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="IsBitAddressControl", EmitDefaultValue=false)]
        public bool IsBitAddressControl
        {
            get;
            set;
        }
        
        /// <summary>
        /// ビットアドレス制御
        /// </summary>
        /// <remarks>
        /// ビットアドレスで制御するアドレスの指定
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="BitAddressControl", EmitDefaultValue=false)]
        public FenviDor.Models.HMI.AddressInfoDto BitAddressControl
        {
            get;
            set;
        }
        
        /// <summary>
        /// Members are written in ordinal name order: BitAddressControl, ChannelSwitchControl,
        /// IsBitAddressControl, IsChannelSwitchControl, IsDoubleClickScreen, MonitoringSystem,
        /// OpenAndClose, VideoSource.
        /// </summary>
        public CameraNormalInfoDto()
        {
        }
    }
    
    /// <summary>
    /// メディアファイル一覧
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MediaFileCollection", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class MediaFileCollectionDto
    {
        /// <summary>
        /// This collection type declares no data members, so an instance serializes as an element
        /// with no content. Playlist entries travel in the MediaFiles list of
        /// MediaPlayerCommonInfoDto.
        /// </summary>
        public MediaFileCollectionDto()
        {
        }
    }
    
    /// <summary>
    /// メディアファイル項目
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MediaFileItem", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class MediaFileItemDto
    {
        
        /// <summary>
        /// ファイル名
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileName", EmitDefaultValue=false)]
        public string FileName
        {
            get;
            set;
        }
        
        /// <summary>
        /// ファイルサイズ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="FileSize", EmitDefaultValue=false)]
        public long FileSize
        {
            // FileSize is a long, so sizes above int's 2,147,483,647 bytes still fit. A size of 0
            // is omitted and reads back as 0.
            get;
            set;
        }
        
        /// <summary>
        /// 映像横幅
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="VideoWidth", EmitDefaultValue=false)]
        public int VideoWidth
        {
            // A width or height of 0 is not written. A 1920 by 1080 item writes both elements,
            // while an item left at 0 by 0 writes neither.
            get;
            set;
        }
        
        /// <summary>
        /// 映像縦幅
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="VideoHeight", EmitDefaultValue=false)]
        public int VideoHeight
        {
            get;
            set;
        }
        
        /// <summary>
        /// メディアファイルの長さ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="MediaLength", EmitDefaultValue=false)]
        public System.TimeSpan MediaLength
        {
            // TimeSpan.Zero is the default value and is omitted, so a zero-length item and an item
            // whose length was never assigned look the same once serialized.
            get;
            set;
        }
        
        /// <summary>
        /// 取付元ファイルパス
        /// </summary>
        /// <remarks>
        /// [ツールバー＞ファイル＞設定＞チェック＞コンパイル時にメディアファイルを移動する]が有効場合、コンパイルが完了すると、本変数の内容が[""]にリセットされる。
        /// </remarks>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="OriginalFilePath", EmitDefaultValue=false)]
        public string OriginalFilePath
        {
            // Only a null path is skipped; any other string value is written out as it stands.
            get;
            set;
        }
        
        public MediaFileItemDto()
        {
        }
    }
    
    /// <summary>
    /// メディアプレーヤー標準情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MediaPlayerCommonInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class MediaPlayerCommonInfoDto
    {
        
        /// <summary>
        /// 取付対象のメディアファイルを利用する
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseImportedMediaFiles", EmitDefaultValue=false)]
        public bool UseImportedMediaFiles
        {
            // UseImportedMediaFiles and UseDirectoryAutoDiscovery are independent booleans, and
            // nothing in this type stops both from being true at once.
            get;
            set;
        }
        
        /// <summary>
        /// ディレクトリ以下の同一拡張子のファイルを再生する
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="UseDirectoryAutoDiscovery", EmitDefaultValue=false)]
        public bool UseDirectoryAutoDiscovery
        {
            get;
            set;
        }

		/// <summary>
		/// メディアファイルプレイリスト
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="MediaFiles", EmitDefaultValue=false)]
		public global::System.Collections.Generic.List<MediaFileItemDto> MediaFiles
		{
			// A null list is omitted, while an empty list is written as an empty element, so the
			// two stay distinguishable after a round trip; item order in the list is kept.
			get;
			set;
		}
        /// <summary>
        /// メディアファイルソース
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="MediaFileSource", EmitDefaultValue=false)]
        public string MediaFileSource
        {
            get;
            set;
        }
        
        /// <summary>
        /// 自動検索ディレクトリ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="AutoDiscoveryDirectory", EmitDefaultValue=false)]
        public string AutoDiscoveryDirectory
        {
            // MediaFileSource and AutoDiscoveryDirectory are plain strings with no path check in
            // this type. Null values are left out of the output.
            get;
            set;
        }
        
        public MediaPlayerCommonInfoDto()
        {
        }
    }
    
    /// <summary>
    /// メディアプレーヤー情報
    /// </summary>
    [global::System.Runtime.Serialization.DataContractAttribute(Name="MediaPlayerInfo", Namespace="http://schemas.torvoto.com/fs/model/1")]
    public class MediaPlayerInfoDto : ComponentBaseDto
    {

		/// <summary>
		/// メディアプレーヤー標準情報
		/// </summary>
		[global::System.Runtime.Serialization.DataMemberAttribute(Name="CommonInfo", EmitDefaultValue=false)]
		public MediaPlayerCommonInfoDto CommonInfo
		{
			// After the base type's members, the members here are written as CommonInfo,
			// ControlSettingsProperty, DisplaySettings, GraphProperty, PlayControl.
			get;
			set;
		}
        /// <summary>
        /// 再生と停止
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="PlayControl", EmitDefaultValue=false)]
        public PlayControlInfoDto PlayControl
        {
            get;
            set;
        }
        /// <summary>
        /// 図形プロパティ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="GraphProperty", EmitDefaultValue=false)]
        public FenviDor.Components.Parts.SwitchPart.GraphPropertyInfoDto GraphProperty
        {
            get;
            set;
        }
        /// <summary>
        /// 表示設定プロパティ
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="ControlSettingsProperty", EmitDefaultValue=false)]
        public ControlSettingsPropertyInfoDto ControlSettingsProperty
        {
            get;
            set;
        }

        /// <summary>
        /// 画面表示設定情報
        /// </summary>
        [global::System.Runtime.Serialization.DataMemberAttribute(Name="DisplaySettings", EmitDefaultValue=false)]
        public DisplaySettingsWithConditionInfoDto DisplaySettings
        {
            get;
            set;
        }

        public MediaPlayerInfoDto()
        {
        }
    }
}
