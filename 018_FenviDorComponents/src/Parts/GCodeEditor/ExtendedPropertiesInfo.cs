/*
 * Holds the extended settings of a G-code editor part as a CSLA child business object: display
 * colors and border, plus optional open-file, save-as, progress, custom file name, password and
 * export-name settings, several of them tied to device addresses held as AddressInfo children. New
 * objects get their defaults in Child_Create through CreateAsChild, and stored ones are loaded
 * from an ExtendedPropertiesInfoDto in Child_Fetch through FetchAsChild. Save copies the state
 * back into a DTO. Validation is built in CustomRule: each address is required only while the
 * flags that enable it are on. Dependency rules and OnChildChanged re-run those checks when a flag
 * or a child address changes.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Components.Parts.GCodeEditorPart;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.GCodeEditorPart;
using FenviDor.Hmi.Reference;
using FenviDor.Model;
using FenviDor.Reference;
using ICSharpCode.Core;
using System.Collections.Generic;
using FenviDor.Models.HMI;
using System;

namespace FenviDor.Components.Parts.GCodeEditor
{
  /// <summary>
  /// GCodeエディタ拡張設定
  /// </summary>
  [Serializable]
  public class ExtendedPropertiesInfo : XmlModelBase<ExtendedPropertiesInfo>, IGCodeExtendedPropertiesModel
  {

    #region プロパティ

    /// <summary>
    /// Every property here follows the CSLA managed-property pattern. A static PropertyInfo is
    /// registered once per type, and the wrapper reads and writes through GetProperty/SetProperty,
    /// so business rules and change notification apply to each set made outside a
    /// BypassPropertyChecks block.
    /// </summary>
    public static readonly PropertyInfo<string> BackgroundColorProperty =
           RegisterProperty<string>(c => c.BackgroundColor);
    public string BackgroundColor
    {
      get { return GetProperty(BackgroundColorProperty); }
      set { SetProperty(BackgroundColorProperty, value); }
    }

    public static readonly PropertyInfo<string> RowBackgroundColorProperty =
           RegisterProperty<string>(c => c.RowBackgroundColor);
    public string RowBackgroundColor
    {
      get { return GetProperty(RowBackgroundColorProperty); }
      set { SetProperty(RowBackgroundColorProperty, value); }
    }

    public static readonly PropertyInfo<bool> UseLineNumberProperty =
           RegisterProperty<bool>(c => c.UseLineNumber);
    public bool UseLineNumber
    {
      get { return GetProperty(UseLineNumberProperty); }
      set { SetProperty(UseLineNumberProperty, value); }
    }

    public static readonly PropertyInfo<bool> UseOuterFrameProperty =
           RegisterProperty<bool>(c => c.UseOuterFrame);
    public bool UseOuterFrame
    {
      get { return GetProperty(UseOuterFrameProperty); }
      set { SetProperty(UseOuterFrameProperty, value); }
    }

    public static readonly PropertyInfo<DashStyleType> OutlineBorderDashStyleProperty =
           RegisterProperty<DashStyleType>(c => c.OutlineBorderDashStyle);
    public DashStyleType OutlineBorderDashStyle
    {
      get { return GetProperty(OutlineBorderDashStyleProperty); }
      set { SetProperty(OutlineBorderDashStyleProperty, value); }
    }

    public static readonly PropertyInfo<double> OutlineBorderSizeProperty =
           RegisterProperty<double>(c => c.OutlineBorderSize);
    public double OutlineBorderSize
    {
      get { return GetProperty(OutlineBorderSizeProperty); }
      set { SetProperty(OutlineBorderSizeProperty, value); }
    }

    public static readonly PropertyInfo<string> OutlineBorderColorProperty =
           RegisterProperty<string>(c => c.OutlineBorderColor);
    public string OutlineBorderColor
    {
      get { return GetProperty(OutlineBorderColorProperty); }
      set { SetProperty(OutlineBorderColorProperty, value); }
    }

    public static readonly PropertyInfo<bool> UseOpenFileProperty =
           RegisterProperty<bool>(c => c.UseOpenFile);
    public bool UseOpenFile
    {
      get { return GetProperty(UseOpenFileProperty); }
      set { SetProperty(UseOpenFileProperty, value); }
    }

    /// <summary>
    /// Registered with RelationshipTypes.Child, so the AddressInfo belongs to this object's graph
    /// and edits made inside it reach this object through OnChildChanged rather than through this
    /// property's setter. The other AddressInfo properties are registered the same way.
    /// </summary>
    public static readonly PropertyInfo<AddressInfo> TriggerAddressProperty =
           RegisterProperty<AddressInfo>(c => c.TriggerAddress, RelationshipTypes.Child);
    public AddressInfo TriggerAddress
    {
      get { return GetProperty(TriggerAddressProperty); }
      set { SetProperty(TriggerAddressProperty, value); }
    }

    public static readonly PropertyInfo<AddressInfo> PathAddressProperty =
           RegisterProperty<AddressInfo>(c => c.PathAddress, RelationshipTypes.Child);
    public AddressInfo PathAddress
    {
      get { return GetProperty(PathAddressProperty); }
      set { SetProperty(PathAddressProperty, value); }
    }

    public static readonly PropertyInfo<bool> UseFileSaveAsProperty =
           RegisterProperty<bool>(c => c.UseFileSaveAs);
    public bool UseFileSaveAs
    {
      get { return GetProperty(UseFileSaveAsProperty); }
      set { SetProperty(UseFileSaveAsProperty, value); }
    }

    public static readonly PropertyInfo<AddressInfo> TriggerSaveAsAddressProperty =
           RegisterProperty<AddressInfo>(c => c.TriggerSaveAsAddress, RelationshipTypes.Child);
    public AddressInfo TriggerSaveAsAddress
    {
      get { return GetProperty(TriggerSaveAsAddressProperty); }
      set { SetProperty(TriggerSaveAsAddressProperty, value); }
    }

    /// <summary>
    /// Only CSVExportLocationType.RegisterLocation makes PositionAddress mandatory, and only while
    /// UseFileSaveAs is also true. Any other value leaves PositionAddress unchecked.
    /// </summary>
    public static readonly PropertyInfo<CSVExportLocationType> LocationTypeProperty =
           RegisterProperty<CSVExportLocationType>(c => c.LocationType);
    public CSVExportLocationType LocationType
    {
      get { return GetProperty(LocationTypeProperty); }
      set { SetProperty(LocationTypeProperty, value); }
    }

    public static readonly PropertyInfo<CSVSaveTargetType> SaveTargetTypeProperty =
           RegisterProperty<CSVSaveTargetType>(c => c.SaveTargetType);
    public CSVSaveTargetType SaveTargetType
    {
      get { return GetProperty(SaveTargetTypeProperty); }
      set { SetProperty(SaveTargetTypeProperty, value); }
    }

    public static readonly PropertyInfo<AddressInfo> PositionAddressProperty =
           RegisterProperty<AddressInfo>(c => c.PositionAddress, RelationshipTypes.Child);
    public AddressInfo PositionAddress
    {
      get { return GetProperty(PositionAddressProperty); }
      set { SetProperty(PositionAddressProperty, value); }
    }

    /// <summary>
    /// Together with UseFileSaveAs, this flag decides whether SubDirAddress must be filled in.
    /// SubDir itself has no rule in this class.
    /// </summary>
    public static readonly PropertyInfo<bool> UseRegSubDirProperty =
           RegisterProperty<bool>(c => c.UseRegSubDir);
    public bool UseRegSubDir
    {
      get { return GetProperty(UseRegSubDirProperty); }
      set { SetProperty(UseRegSubDirProperty, value); }
    }

    public static readonly PropertyInfo<string> SubDirProperty =
           RegisterProperty<string>(c => c.SubDir);
    public string SubDir
    {
      get { return GetProperty(SubDirProperty); }
      set { SetProperty(SubDirProperty, value); }
    }

    public static readonly PropertyInfo<AddressInfo> SubDirAddressProperty =
           RegisterProperty<AddressInfo>(c => c.SubDirAddress, RelationshipTypes.Child);
    public AddressInfo SubDirAddress
    {
      get { return GetProperty(SubDirAddressProperty); }
      set { SetProperty(SubDirAddressProperty, value); }
    }
    
    /// <summary>
    /// UseProgress is checked together with UseFileSaveAs. ProgressAddress is required only when
    /// both are true.
    /// </summary>
    public static readonly PropertyInfo<bool> UseProgressProperty =
           RegisterProperty<bool>(c => c.UseProgress);
    public bool UseProgress
    {
      get { return GetProperty(UseProgressProperty); }
      set { SetProperty(UseProgressProperty, value); }
    }

    public static readonly PropertyInfo<AddressInfo> ProgressAddressProperty =
           RegisterProperty<AddressInfo>(c => c.ProgressAddress, RelationshipTypes.Child);
    public AddressInfo ProgressAddress
    {
      get { return GetProperty(ProgressAddressProperty); }
      set { SetProperty(ProgressAddressProperty, value); }
    }
    
    /// <summary>
    /// SaveMethod reuses the history-data save enum and defaults to SingleFile.
    /// </summary>
    public static readonly PropertyInfo<HistoryDataSaveMethod> SaveMethodProperty =
           RegisterProperty<HistoryDataSaveMethod>(c => c.SaveMethod);
    public HistoryDataSaveMethod SaveMethod
    {
      get { return GetProperty(SaveMethodProperty); }
      set { SetProperty(SaveMethodProperty, value); }
    }

    /// <summary>
    /// UseCustomFileName works like UseProgress. With UseFileSaveAs it makes CustomFileNameAddress
    /// mandatory, and that address is created with a 16-word size.
    /// </summary>
    public static readonly PropertyInfo<bool> UseCustomFileNameProperty =
           RegisterProperty<bool>(c => c.UseCustomFileName);
    public bool UseCustomFileName
    {
      get { return GetProperty(UseCustomFileNameProperty); }
      set { SetProperty(UseCustomFileNameProperty, value); }
    }

    public static readonly PropertyInfo<AddressInfo> CustomFileNameAddressProperty =
           RegisterProperty<AddressInfo>(c => c.CustomFileNameAddress, RelationshipTypes.Child);
    public AddressInfo CustomFileNameAddress
    {
      get { return GetProperty(CustomFileNameAddressProperty); }
      set { SetProperty(CustomFileNameAddressProperty, value); }
    }


    #region Password

    /// <summary>
    /// UsePassword and Password are plain properties with no rule in this class linking them.
    /// Password is copied unchanged in both Child_Fetch and Save.
    /// </summary>
    public static readonly PropertyInfo<bool> UsePasswordProperty =
      RegisterProperty<bool>(c => c.UsePassword);
    public bool UsePassword
    {
      get { return GetProperty(UsePasswordProperty); }
      set { SetProperty(UsePasswordProperty, value); }
    }
    public static readonly PropertyInfo<string> PasswordProperty =
  RegisterProperty<string>(c => c.Password);
    public string Password
    {
      get { return GetProperty(PasswordProperty); }
      set { SetProperty(PasswordProperty, value); }
    }

    #endregion

    #region 表示エクスポート名

    public static readonly PropertyInfo<string> DisplayExportNameProperty = RegisterProperty<string>(c => c.DisplayExportName);
    public string DisplayExportName
    {
      get { return GetProperty(DisplayExportNameProperty); }
      set { SetProperty(DisplayExportNameProperty, value); }
    }

    #endregion

    #region 現在内部値

    /// <summary>
    /// Starts at 0 in Child_Create and round-trips through Child_Fetch and Save. Nothing else in
    /// this class reads or changes it.
    /// </summary>
    public static readonly PropertyInfo<int> RefreshRegValueProperty = RegisterProperty<int>(c => c.RefreshRegValue);
    public int RefreshRegValue
    {
      get { return GetProperty(RefreshRegValueProperty); }
      set { SetProperty(RefreshRegValueProperty, value); }
    }

    #endregion

    #endregion

    /// <summary>
    /// 子レジスタにてBusinessModelBase.OnChildChangedから呼び出される.
    /// Dependencyにしていて子レジスタで更新した場合はActionが呼ばれない.
    /// </summary>
    /// <param name="e"></param>
    protected override void OnChildChanged(ChildChangedEventArgs e)
    {
      // The base handler runs first. Then all seven address properties are rechecked, whichever
      // child actually changed, so an edit inside any AddressInfo refreshes every address error.
      // Without these calls, an address fixed from inside its child object could keep a stale
      // error.
      base.OnChildChanged(e);
      CheckRulesAndNotifyChanged(TriggerAddressProperty);
      CheckRulesAndNotifyChanged(PathAddressProperty);
      CheckRulesAndNotifyChanged(TriggerSaveAsAddressProperty);
      CheckRulesAndNotifyChanged(PositionAddressProperty);
      CheckRulesAndNotifyChanged(SubDirAddressProperty);
      CheckRulesAndNotifyChanged(ProgressAddressProperty);
      CheckRulesAndNotifyChanged(CustomFileNameAddressProperty);
    }

    /// <summary>
    /// Pairs each address property with the flag properties that switch it on, using
    /// ReferenceTypes.Address. The pairs match the conditions in CustomRule. For example,
    /// PositionAddress is tied to both UseFileSaveAs and LocationType, and SubDirAddress to
    /// UseFileSaveAs and UseRegSubDir.
    /// </summary>
    protected override void InitializeReferenceRelations(IList<ReferenceRelationInfo> referenceRelations)
    {
      base.InitializeReferenceRelations(referenceRelations);

      referenceRelations.Add(new ReferenceRelationInfo(TriggerAddressProperty, UseOpenFileProperty, ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(PathAddressProperty, UseOpenFileProperty, ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(TriggerSaveAsAddressProperty, UseFileSaveAsProperty, ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(PositionAddressProperty, new IPropertyInfo[] { UseFileSaveAsProperty, LocationTypeProperty }, ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(SubDirAddressProperty, new[] { UseFileSaveAsProperty, UseRegSubDirProperty }, ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(ProgressAddressProperty, new[] { UseFileSaveAsProperty, UseProgressProperty }, ReferenceTypes.Address));
      referenceRelations.Add(new ReferenceRelationInfo(CustomFileNameAddressProperty, new[] { UseFileSaveAsProperty, UseCustomFileNameProperty }, ReferenceTypes.Address));
    }


    #region RuleCustom

    /// <summary>
    /// For each address it builds two pieces: Dependency rules, so that changing an enabling flag
    /// re-runs the address rule, and a Lambda rule that adds an error result when the address is
    /// enabled but incomplete. When the enabling condition is false, no error is added, whatever
    /// the address holds.
    /// </summary>
    private void CustomRule()
    {
      // トリガアドレス
      this.BusinessRules.AddRule(new Dependency(UseOpenFileProperty, TriggerAddressProperty));
      // This check treats the trigger address as missing when it is null or its Abbreviation is
      // empty. Unlike the other six address rules, it does not look at DeviceId.
      var hack_RuleForTriggerAddress = new Lambda(TriggerAddressProperty, t =>
      {
        var info = t.Target as ExtendedPropertiesInfo;
        if (info.UseOpenFile)
        {
          if (info.TriggerAddress == null
            || string.IsNullOrEmpty(info.TriggerAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
          }
        }
      });
      this.BusinessRules.AddRule(hack_RuleForTriggerAddress);
      // ファイルパス
      this.BusinessRules.AddRule(new Dependency(UseOpenFileProperty, PathAddressProperty));
      // Example: with UseOpenFile true and a PathAddress whose DeviceId is Guid.Empty, an error is
      // added even if Abbreviation is filled in. With UseOpenFile false, the same address passes.
      var hack_RuleForPathAddress = new Lambda(PathAddressProperty, t =>
      {
        var info = t.Target as ExtendedPropertiesInfo;
        if (info.UseOpenFile)
        {
          if (info.PathAddress == null
            || info.PathAddress.DeviceId == Guid.Empty
            || string.IsNullOrEmpty(info.PathAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
          }
        }
      });
      this.BusinessRules.AddRule(hack_RuleForPathAddress);
      // ファイル取得事象
      this.BusinessRules.AddRule(new Dependency(UseFileSaveAsProperty, TriggerSaveAsAddressProperty));
      // The save-as trigger uses the same message resource as the two open-file addresses. The
      // four addresses that follow use a different resource key.
      var hack_RuleForTriggerSaveAsAddress = new Lambda(TriggerSaveAsAddressProperty, t =>
      {
        var info = t.Target as ExtendedPropertiesInfo;
        if (info.UseFileSaveAs)
        {
          if (info.TriggerSaveAsAddress == null
            || info.TriggerSaveAsAddress.DeviceId == Guid.Empty
            || string.IsNullOrEmpty(info.TriggerSaveAsAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.HMI.SingleSelectorSetting.EnableControlAddresNull}"));
          }
        }
      });
      this.BusinessRules.AddRule(hack_RuleForTriggerSaveAsAddress);
      // アドレス指定362
      this.BusinessRules.AddRule(new Dependency(UseFileSaveAsProperty, LocationTypeProperty, PositionAddressProperty));
      this.BusinessRules.AddRule(new Dependency(LocationTypeProperty, PositionAddressProperty));
      var hack_RuleForPositionAddress = new Lambda(PositionAddressProperty, t =>
      {
        var info = t.Target as ExtendedPropertiesInfo;
        // Example: UseFileSaveAs true with LocationType RegisterLocation and PositionAddress null
        // gives an error. Changing LocationType to another value clears it on the next recheck,
        // because the condition is no longer met.
        if (info.UseFileSaveAs && info.LocationType == CSVExportLocationType.RegisterLocation)
        {
          if (info.PositionAddress == null
            || info.PositionAddress.DeviceId == Guid.Empty
            || string.IsNullOrEmpty(info.PositionAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
          }
        }
      });
      this.BusinessRules.AddRule(hack_RuleForPositionAddress);
      // 下位階層への出力366
      this.BusinessRules.AddRule(new Dependency(UseFileSaveAsProperty, UseRegSubDirProperty, SubDirAddressProperty));
      this.BusinessRules.AddRule(new Dependency(UseRegSubDirProperty, SubDirAddressProperty));
      var hack_RuleForSubDirAddress = new Lambda(SubDirAddressProperty, t =>
      {
        var info = t.Target as ExtendedPropertiesInfo;
        // Both flags must be true. With UseFileSaveAs false, an enabled UseRegSubDir and an empty
        // SubDirAddress still produce no error.
        if (info.UseFileSaveAs && info.UseRegSubDir)
        {
          if (info.SubDirAddress == null
            || info.SubDirAddress.DeviceId == Guid.Empty
            || string.IsNullOrEmpty(info.SubDirAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
          }
        }
      });
      this.BusinessRules.AddRule(hack_RuleForSubDirAddress);
      // 進捗状況通知アドレス368
      this.BusinessRules.AddRule(new Dependency(UseFileSaveAsProperty, UseProgressProperty, ProgressAddressProperty));
      this.BusinessRules.AddRule(new Dependency(UseProgressProperty, ProgressAddressProperty));
      var hack_RuleForProgressAddress = new Lambda(ProgressAddressProperty, t =>
      {
        var info = t.Target as ExtendedPropertiesInfo;
        if (info.UseFileSaveAs && info.UseProgress)
        {
          if (info.ProgressAddress == null
            || info.ProgressAddress.DeviceId == Guid.Empty
            || string.IsNullOrEmpty(info.ProgressAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
          }
        }
      });
      this.BusinessRules.AddRule(hack_RuleForProgressAddress);
      // カスタムファイル名生成用アドレス
      this.BusinessRules.AddRule(new Dependency(UseFileSaveAsProperty, UseCustomFileNameProperty, CustomFileNameAddressProperty));
      this.BusinessRules.AddRule(new Dependency(UseCustomFileNameProperty, CustomFileNameAddressProperty));
      var hack_RuleForCustomFileNameAddress = new Lambda(CustomFileNameAddressProperty, t =>
      {
        var info = t.Target as ExtendedPropertiesInfo;
        // The address counts as incomplete when it is null, has an empty DeviceId, or has no
        // Abbreviation. Any one of the three is enough to add the error.
        if (info.UseFileSaveAs && info.UseCustomFileName)
        {
          if (info.CustomFileNameAddress == null
            || info.CustomFileNameAddress.DeviceId == Guid.Empty
            || string.IsNullOrEmpty(info.CustomFileNameAddress.Abbreviation))
          {
            t.AddErrorResult(StringParser.Parse("${res:FenviDor.Components.Parts.AlertAndEventPart.AlertAndEventQueryInfo.Error_Address}"));
          }
        }
      });
      this.BusinessRules.AddRule(hack_RuleForCustomFileNameAddress);
    }

    #endregion
		
    /// <summary>
    /// Only forwards to the base implementation and adds no behavior of its own.
    /// </summary>
    protected override void OnPropertyChanged(IPropertyInfo propertyInfo)
    {
      base.OnPropertyChanged(propertyInfo);
    
    }

    /// <summary>
    /// Public entry point that runs the business rules attached to one property. Callers outside
    /// the object can use it to refresh a single property's errors without changing its value.
    /// </summary>
    public void CheckRule(IPropertyInfo property)
    {
      this.BusinessRules.CheckRules(property);
    }

    protected override void AddBusinessRules()
    {
      // The custom rules are added before the base class adds its own. Both sets end up on the
      // same BusinessRules instance.
      this.CustomRule();

      base.AddBusinessRules();
    }

    #region Factory Methods

    /// <summary>
    /// 拡張設定情報を子要素として生成します。
    /// </summary>
    /// <returns>The CreateAsChild.</returns>
    public static ExtendedPropertiesInfo CreateAsChild()
    {
      // DataPortal.CreateChild builds a new instance and invokes Child_Create on it, so callers
      // get a fully defaulted object rather than one with unset properties.
      return DataPortal.CreateChild<ExtendedPropertiesInfo>();
    }

    /// <summary>
    /// Called when [create].
    /// </summary>
    protected override void Child_Create()
    {
      // Defaults are assigned inside BypassPropertyChecks, so the setters do not run rules for
      // each assignment while the object is still half built.
      using (BypassPropertyChecks)
      {
        this.BackgroundColor = "White";
        this.RowBackgroundColor = "#F4F4F4";
        this.RefreshRegValue = 0;
        this.UseLineNumber = true;
        this.UseOuterFrame = false;
        this.OutlineBorderDashStyle = DashStyleType.Solid;
        this.OutlineBorderSize = 1.0;
        this.OutlineBorderColor = "Black";

        this.UseOpenFile = false;
        // Each address gets a fresh child AddressInfo before its AddressType is set. The property
        // is read back right after assignment, so the child must exist at this point.
        this.TriggerAddress = AddressInfo.CreateAsChild();
        // Trigger addresses start as bit addresses, while path, position, subfolder, progress and
        // file-name addresses start as word addresses.
        this.TriggerAddress.AddressType = AddressType.Bit;
        this.PathAddress = AddressInfo.CreateAsChild();
        this.PathAddress.AddressType = AddressType.Word;

        this.UseFileSaveAs = false;
        this.TriggerSaveAsAddress = AddressInfo.CreateAsChild();
        this.TriggerSaveAsAddress.AddressType = AddressType.Bit;
        // LocationType takes the enum's default value rather than a named member. SaveTargetType
        // starts as Txt.
        this.LocationType = default(CSVExportLocationType);
        this.SaveTargetType = CSVSaveTargetType.Txt;
        
        this.PositionAddress = AddressInfo.CreateAsChild();
        this.PositionAddress.AddressType = AddressType.Word;
        this.UseRegSubDir = false;
        this.SubDir = "";
        this.SubDirAddress = AddressInfo.CreateAsChild();
        this.SubDirAddress.AddressType = AddressType.Word;
        // The subfolder address is sized to 16 words, as is the custom file name address below.
        // The other word addresses keep whatever size AddressInfo.CreateAsChild gives them.
        this.SubDirAddress.SetWordCount(16);

        this.UseProgress = false;
        this.ProgressAddress = AddressInfo.CreateAsChild();
        this.ProgressAddress.AddressType = AddressType.Word;

        this.SaveMethod = HistoryDataSaveMethod.SingleFile;
        this.UseCustomFileName = false;
        this.CustomFileNameAddress = AddressInfo.CreateAsChild();
        this.CustomFileNameAddress.AddressType = AddressType.Word;
        this.CustomFileNameAddress.SetWordCount(16);
        this.UsePassword = false;
        this.Password = "";
        this.DisplayExportName = "";
      }

      // In CSLA the base Child_Create runs the business rules once, after all defaults are set.
      // Because every Use flag starts false, none of the address rules adds an error at this
      // point.
      base.Child_Create();
    }
    #endregion

    /// <summary>
    /// DataPortal.FetchChild locates the private Child_Fetch overload that takes this DTO type and
    /// calls it with the given DTO.
    /// </summary>
    public static ExtendedPropertiesInfo FetchAsChild(ExtendedPropertiesInfoDto extendedPropertiesInfoDto)
    {
      return DataPortal.FetchChild<ExtendedPropertiesInfo>(extendedPropertiesInfoDto);
    }

    /// <summary>
    /// Copies every DTO field inside BypassPropertyChecks, so loading stored settings does not
    /// trigger rule checks for each assignment.
    /// </summary>
    private void Child_Fetch(ExtendedPropertiesInfoDto extendedPropertiesInfo)
    {
      using (this.BypassPropertyChecks)
      {
        this.BackgroundColor = extendedPropertiesInfo.BackgroundColor;
        this.RowBackgroundColor = extendedPropertiesInfo.RowBackgroundColor;
        this.UseLineNumber = extendedPropertiesInfo.UseLineNumber;
        this.UseOuterFrame = extendedPropertiesInfo.UseOuterFrame;
        // Enum fields are converted from their DTO form with FromDto. The same applies to
        // LocationType, SaveTargetType and SaveMethod below.
        this.OutlineBorderDashStyle = extendedPropertiesInfo.OutlineBorderDashStyle.FromDto();
        this.OutlineBorderSize = extendedPropertiesInfo.OutlineBorderSize;
        this.OutlineBorderColor = extendedPropertiesInfo.OutlineBorderColor;

        this.UseOpenFile = extendedPropertiesInfo.UseOpenFile;
        // Each address is fetched only when the DTO holds one. For a null DTO address the property
        // is not assigned and keeps whatever value it had before the fetch. No default AddressInfo
        // is created here, unlike in Child_Create.
        if (extendedPropertiesInfo.TriggerAddress != null)
        {
          this.TriggerAddress = AddressInfo.FetchAsChild(extendedPropertiesInfo.TriggerAddress);
        }
        if (extendedPropertiesInfo.PathAddress != null)
        {
          this.PathAddress = AddressInfo.FetchAsChild(extendedPropertiesInfo.PathAddress);
        }
        this.UseFileSaveAs = extendedPropertiesInfo.UseFileSaveAs;
        if (extendedPropertiesInfo.TriggerSaveAsAddress != null)
        {
          this.TriggerSaveAsAddress = AddressInfo.FetchAsChild(extendedPropertiesInfo.TriggerSaveAsAddress);
        }
        // LocationType and SaveTargetType are converted independently of UseFileSaveAs. They are
        // restored even when save-as is off.
        this.LocationType = extendedPropertiesInfo.LocationType.FromDto();
        this.SaveTargetType = extendedPropertiesInfo.SaveTargetType.FromDto();
      
        if (extendedPropertiesInfo.PositionAddress != null)
        {
          this.PositionAddress = AddressInfo.FetchAsChild(extendedPropertiesInfo.PositionAddress);
        }
        this.UseRegSubDir = extendedPropertiesInfo.UseRegSubDir;
        this.SubDir = extendedPropertiesInfo.SubDir;
        if (extendedPropertiesInfo.SubDirAddress != null)
        {
          this.SubDirAddress = AddressInfo.FetchAsChild(extendedPropertiesInfo.SubDirAddress);
        }

        this.UseProgress = extendedPropertiesInfo.UseProgress;
        if (extendedPropertiesInfo.ProgressAddress != null)
        {
          this.ProgressAddress = AddressInfo.FetchAsChild(extendedPropertiesInfo.ProgressAddress);
        }

        // SaveMethod is read like the other enum fields. The address that follows uses the same
        // null check as the earlier ones.
        this.SaveMethod = extendedPropertiesInfo.SaveMethod.FromDto();
        this.UseCustomFileName = extendedPropertiesInfo.UseCustomFileName;
        
        if (extendedPropertiesInfo.CustomFileNameAddress != null)
        {
          this.CustomFileNameAddress = AddressInfo.FetchAsChild(extendedPropertiesInfo.CustomFileNameAddress);
        }
        this.UsePassword = extendedPropertiesInfo.UsePassword;
        this.Password = extendedPropertiesInfo.Password;
        this.DisplayExportName = extendedPropertiesInfo.DisplayExportName;
        this.RefreshRegValue = extendedPropertiesInfo.RefreshRegValue;
      }
    }

    /// <summary>
    /// gManagerへ保存するためのDtoに変換
    /// </summary>
    /// <param name="extendedPropertiesInfoDto"></param>
    public void Save(ExtendedPropertiesInfoDto extendedPropertiesInfoDto)
    {
      extendedPropertiesInfoDto.BackgroundColor = this.BackgroundColor;
      extendedPropertiesInfoDto.RowBackgroundColor = this.RowBackgroundColor;
      extendedPropertiesInfoDto.UseLineNumber = this.UseLineNumber;
      extendedPropertiesInfoDto.UseOuterFrame = this.UseOuterFrame;
      extendedPropertiesInfoDto.OutlineBorderDashStyle = this.OutlineBorderDashStyle.ToDto();
      extendedPropertiesInfoDto.OutlineBorderSize = this.OutlineBorderSize;
      extendedPropertiesInfoDto.OutlineBorderColor = this.OutlineBorderColor;

      extendedPropertiesInfoDto.UseOpenFile = this.UseOpenFile;
      // When this address is null, the matching DTO field is left as the caller supplied it. When
      // the DTO has no address object yet, a new AddressInfoDto is created first, so
      // AddressInfo.Save always receives a non-null target.
      if (this.TriggerAddress != null)
      {
        if (extendedPropertiesInfoDto.TriggerAddress == null)
        {
          extendedPropertiesInfoDto.TriggerAddress = new AddressInfoDto();
        }
        this.TriggerAddress.Save(extendedPropertiesInfoDto.TriggerAddress);
      }
      if (this.PathAddress != null)
      {
        if (extendedPropertiesInfoDto.PathAddress == null)
        {
          extendedPropertiesInfoDto.PathAddress = new AddressInfoDto();
        }
        this.PathAddress.Save(extendedPropertiesInfoDto.PathAddress);
      }
      extendedPropertiesInfoDto.UseFileSaveAs = this.UseFileSaveAs;
      if (this.TriggerSaveAsAddress != null)
      {
        if (extendedPropertiesInfoDto.TriggerSaveAsAddress == null)
        {
          extendedPropertiesInfoDto.TriggerSaveAsAddress = new AddressInfoDto();
        }
        this.TriggerSaveAsAddress.Save(extendedPropertiesInfoDto.TriggerSaveAsAddress);
      }
      // Enum fields are written back with ToDto, the reverse of the FromDto calls in Child_Fetch.
      extendedPropertiesInfoDto.LocationType = this.LocationType.ToDto();
      extendedPropertiesInfoDto.SaveTargetType = this.SaveTargetType.ToDto();
      if (this.PositionAddress != null)
      {
        if (extendedPropertiesInfoDto.PositionAddress == null)
        {
          extendedPropertiesInfoDto.PositionAddress = new AddressInfoDto();
        }
        this.PositionAddress.Save(extendedPropertiesInfoDto.PositionAddress);
      }
      extendedPropertiesInfoDto.UseRegSubDir = this.UseRegSubDir;
      extendedPropertiesInfoDto.SubDir = this.SubDir;
      if (this.SubDirAddress != null)
      {
        if (extendedPropertiesInfoDto.SubDirAddress == null)
        {
          extendedPropertiesInfoDto.SubDirAddress = new AddressInfoDto();
        }
        this.SubDirAddress.Save(extendedPropertiesInfoDto.SubDirAddress);
      }
      extendedPropertiesInfoDto.UseProgress = this.UseProgress;
      if (this.ProgressAddress != null)
      {
        if (extendedPropertiesInfoDto.ProgressAddress == null)
        {
          extendedPropertiesInfoDto.ProgressAddress = new AddressInfoDto();
        }
        this.ProgressAddress.Save(extendedPropertiesInfoDto.ProgressAddress);
      }
      extendedPropertiesInfoDto.SaveMethod = this.SaveMethod.ToDto();
      extendedPropertiesInfoDto.UseCustomFileName = this.UseCustomFileName;
      if (this.CustomFileNameAddress != null)
      {
        if (extendedPropertiesInfoDto.CustomFileNameAddress == null)
        {
          extendedPropertiesInfoDto.CustomFileNameAddress = new AddressInfoDto();
        }
        this.CustomFileNameAddress.Save(extendedPropertiesInfoDto.CustomFileNameAddress);
      }
      // The last fields are copied as they are. Together with the lines above, Save writes every
      // field that Child_Fetch reads, so a fetch followed by a save round-trips the full settings.
      extendedPropertiesInfoDto.UsePassword = this.UsePassword;
      extendedPropertiesInfoDto.Password = this.Password;
      extendedPropertiesInfoDto.DisplayExportName = this.DisplayExportName;
      extendedPropertiesInfoDto.RefreshRegValue = this.RefreshRegValue;
    }

  }
}
