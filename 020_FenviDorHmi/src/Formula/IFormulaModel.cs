/*
 * Recipe (formula) model contracts. A formula has an Id, a Normal part and a DataProperty part.
 * The Normal part pairs optional addresses with bool flags and carries CSV export and import
 * parts. The data property part holds the recipe name, the command address and the data items,
 * each with a type, format, limits and address.
 */
namespace FenviDor.Hmi.Formula {
  using System.Collections.Generic;
  using Address;
  using Components.Parts.Recipe.Query;
  using System;
  using Hmi.Components.Common;

  public interface IFormulaModel {
    Guid Id { get; }

    IFormulaNormalModel Normal { get; }
    IFormulaDataPropertyModel DataProperty { get; }
  }

  public interface IFormulaNormalModel {

    string Name { get;}

    //外部地址
    bool IsUseExternalAddress { get;}
    IWritableAddress ExternalAddress { get; }

    //指令地址
    IWritableAddress OperationAddress { get;}

    //状态地址
    bool IsUseStatusAddress { get;}
    IWritableAddress StatusAddress { get;}

    //配方区地址
    bool IsClearCurrentFormulaAddress { get; }
    IWritableAddress CurrentFormulaAddress { get; }

    //配方区地址-所有
    bool IsClearAllFormulaAddress { get;}
    IWritableAddress AllFormulaAddress { get;}

    //使用写入成功/失败提示地址
    bool IsUseOperationAddress { get; }

    //允许CSV上传和下载
    bool IsEnableCsv { get; }

    IGuiExport GuiExport { get; }
    IGuiImport GuiImport { get; }
  }

  public interface IFormulaDataModel {

    System.Guid Id { get; }

    string Name { get; }

    bool IsDataGroup { get; }

    //数据组长度
    int GroupLength { get; }

    DataType DataType { get; }

    int StringLength { get; }

    bool IsLeadZero { get; }

    int DecimalPlace { get; }
    int IntergerPlace { get; }

    string IndexAddress { get; }
    string AddressName { get; }

    int DisContinNumber { get; }

    /// <summary>
    /// The limits are IVariable values rather than plain numbers.
    /// </summary>
    IVariable MinLimit { get; }
    IVariable MaxLimit { get; }

    /// <summary>
    /// The member named IAddress is of type IWritableAddress.
    /// </summary>
    IWritableAddress IAddress { get; }
  }

  public interface IFormulaDataPropertyModel {

    //配方名称
    string FormulaName { get; }

    //是否设置配方名称
    bool IsSetRecipeName { get; }

    /// <summary>
    /// FormulaDataInfos is the only settable member in these formula interfaces.
    /// </summary>
    IEnumerable<IFormulaDataModel> FormulaDataInfos { get; set; }

    int DisContinNumber { get; }

    IWritableAddress ICommandOperationAddress { get; }
  }
}
