/*
 * Holds one collection of data transmission item infos as a CSLA child object and converts it to
 * and from its DTO form. CreateAsChild goes through the data portal to Child_Create, which starts
 * the object with an empty collection. FetchAsChild goes through the data portal to Child_Fetch,
 * which builds the collection from a DTO. Save copies the collection back into a DTO. The only
 * state is the registered child property DataTransmission, which is also exposed read-only through
 * IDataTransmissionListModel.
 */
namespace FenviDor.Components.Parts.DataTransmissionPart
{
  using System;
  using System.Collections.Generic;
  using System.Diagnostics.CodeAnalysis;
  using System.Reflection;
  using Csla;
  using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
  using FenviDor.Model;

  /// <summary>
  /// 传送单元信息组(业务对象)
  /// </summary>
  [Serializable]
  public class DataTransmissionListInfo : XmlModelBase<DataTransmissionListInfo>, IDataTransmissionListModel
  {
    #region Business Properties

    #region 概述信息

    #region 信息

    /// <summary>
    /// 传送单元信息组
    /// </summary>
    public DataTransmissionItemInfoCollection DataTransmission
    {
      // Reads the managed field registered as DataTransmissionProperty, which stays null until
      // Child_Create, or a Child_Fetch whose DTO list is non-null, assigns it.
      get { return this.GetProperty(DataTransmissionProperty); }
      // The setter is private, so only the data access methods in this class replace the
      // collection.
      private set { this.SetProperty(DataTransmissionProperty, value); }
    }

    /// <summary>
    /// This explicit interface implementation returns the same collection as a sequence of item
    /// models, and the interface offers no way to assign it.
    /// </summary>
    System.Collections.Generic.IEnumerable<IDataTransmissionItemModel> IDataTransmissionListModel.DataTransmission
    {
      get { return DataTransmission; }
    }
    #endregion
    #endregion

    #endregion


    #region Factory Methods

    /// <summary>
    /// The constructor is private, so instances come only from the data portal factories that run
    /// the Child_ methods.
    /// </summary>
    private DataTransmissionListInfo() { }

    /// <summary>
    /// 作为子对象建立新的<see cref="DataTransmissionListInfo"/>对象。
    /// </summary>
    /// <returns>The new object.</returns>
    public static DataTransmissionListInfo CreateAsChild()
    {
      // DataPortal.CreateChild makes the instance and invokes Child_Create on it.
      return DataPortal.CreateChild<DataTransmissionListInfo>();
    }

    #endregion

    #region Data Access

    /// <summary>
    /// 自状态为“已建立并带有数据库列所对应的属性初始值”的子对象开始。
    /// </summary>
    protected override void Child_Create()
    {
      // BypassPropertyChecks lets the property be assigned during initialization without the usual
      // property checks.
      using (BypassPropertyChecks)
      {
        // 初始化传送单元信息组
        this.DataTransmission = DataTransmissionItemInfoCollection.CreateAsChild();
      }
      // The base handling runs after the collection has been assigned.
      base.Child_Create();
    }

    /// <summary>
    /// 从DTO作为子对象建立<see cref="DataTransmissionListInfo"/>对象。
    /// </summary>
    /// <param name="dataTransmissionListInfoDto">传送单元信息组DTO对象</param>
    /// <returns>新建子对象实体</returns>
    public static DataTransmissionListInfo FetchAsChild(DataTransmissionListInfoDto dataTransmissionListInfoDto)
    {
      // DataPortal.FetchChild passes the DTO to the private Child_Fetch, which CSLA finds by
      // reflection.
      return DataPortal.FetchChild<DataTransmissionListInfo>(dataTransmissionListInfoDto);
    }

    /// <summary>
    /// 从DTO作为子对象建立<see cref="DataTransmissionListInfo"/>对象。
    /// </summary>
    /// <param name="dataTransmissionListInfoDto">传送单元信息组DTO对象</param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoCollection.op_Inequality(GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoCollection,System.Object)", Justification = "<挂起>")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoCollection.FetchAsChild(System.Collections.Generic.List`1<GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoDto>)", Justification = "<挂起>")]
    [SuppressMessage("Microsoft.Usage", "CA1806:DoNotIgnoreMethodResults", Justification = "<挂起>")]
    [Obfuscation]
    private void Child_Fetch(DataTransmissionListInfoDto dataTransmissionListInfoDto)
    {
      // A null DTO is rejected before any property is touched.
      if (dataTransmissionListInfoDto == null)
      {
        throw new ArgumentNullException("dataTransmissionListInfoDto");
      }
      using (this.BypassPropertyChecks)
      {
        // 从传送单元信息组DTO对象填充传送单元信息组信息
        if (dataTransmissionListInfoDto.DataTransmission != null)
        {
          // When the DTO's list is null this assignment is skipped, so the property stays null
          // instead of holding an empty collection as in Child_Create.
          this.DataTransmission = DataTransmissionItemInfoCollection.FetchAsChild(dataTransmissionListInfoDto.DataTransmission);
        }
      }
    }

    /// <summary>
    /// 将传送单元信息组信息保存到传送单元信息组DTO对象。
    /// </summary>
    /// <param name="dataTransmissionListInfoDto">传送单元信息组DTO对象</param>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "dataTransmissionListInfoDto", Justification = "<挂起>")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoCollection.op_Inequality(GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoCollection,System.Object)", Justification = "<挂起>")]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoCollection.Save(System.Collections.Generic.List`1<GD.Parts.RemoteControlGroup.DataTransmissionBase.DataTransmissionItemInfoDto>)", Justification = "<挂起>")]
    public void Save(DataTransmissionListInfoDto dataTransmissionListInfoDto)
    {
      if (dataTransmissionListInfoDto == null)
      {
        throw new ArgumentNullException("dataTransmissionListInfoDto");
      }
      // With a null collection nothing is written, and the DTO keeps whatever list it already had,
      // including null.
      if (this.DataTransmission != null)
      {
        if (dataTransmissionListInfoDto.DataTransmission == null)
        {
          // A missing list is created with capacity equal to the item count, e.g. 5 items give
          // capacity 5; an existing list is passed on as it is.
          dataTransmissionListInfoDto.DataTransmission = new List<DataTransmissionItemInfoDto>(this.DataTransmission.Count);
        }
        // The collection writes its items into the DTO's list.
        this.DataTransmission.Save(dataTransmissionListInfoDto.DataTransmission);
      }
    }
    #endregion

    #region Static fields

    /// <summary>
    /// 传送单元信息组
    /// </summary>
    public static readonly PropertyInfo<DataTransmissionItemInfoCollection> DataTransmissionProperty = RegisterProperty<DataTransmissionItemInfoCollection>(c => c.DataTransmission, RelationshipTypes.Child);

    #endregion
  }
}
