/*
 * Resolves one identity frame that names an address setting of a moving part into the matching
 * address on an IMovePartNormalModel. GetDataCore dequeues one IdentityLocationFrame from the
 * LocatingContext and checks it against the MovePartNormalLocationTable entries in turn. Each
 * entry is gated on the model's axis, ratio and value-type settings. If this was the last frame,
 * the address itself goes to the getData callback; if more frames follow, the rest of the context
 * is resolved by a new AddressLocationManager built on that address. A frame that matches no entry
 * raises NotRecognizedLocationFrameException.
 */
using System;
using FenviDor.Locating;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Locating;
using Torvoto.Annotations;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Components.Parts.MovePart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Hmi.Models.Components.Parts.MovePart.Normal
{
  /// <summary>
  /// 移動部品(標準)の座標管理
  /// </summary>
  public class MovePartNormalLocationManager : LocationManager
  {
    #region フィールド

    /// <summary>
    /// Model whose flags and addresses decide every lookup; its properties are read again on each
    /// call, so later lookups see changes made to the model after construction.
    /// </summary>
    private readonly IMovePartNormalModel _model;

    #endregion

    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="model">移動部品(標準)の情報を持つもの</param>
    public MovePartNormalLocationManager([NotNull] IMovePartNormalModel model)
    {
      // Every branch of GetDataCore dereferences the model, so rejecting null here makes the error
      // appear at construction instead of at the first lookup.
      if (model == null)
      {
        throw new ArgumentNullException("model");
      }
      _model = model;
    }

    /// <summary>
    /// データの取得を試行します
    /// </summary>
    /// <param name="locatingContext">ターゲット</param>
    /// <param name="getData">目的地でデータの取得を行うデリゲート</param>
    /// <returns>試行が成功したら真</returns>
    protected override bool GetDataCore(LocatingContext locatingContext, Action<object> getData = null)
    {
      if (locatingContext == null)
      {
        throw new ArgumentNullException("locatingContext");
      }
      // Dequeue takes this frame off the context, and each branch then uses HasFrame to tell
      // whether this frame is the target or only the first step of a longer path.
      var locationFrame = locatingContext.Dequeue<IdentityLocationFrame>();

      // With the X axis off, the frame resolves to false like the other table entries.
      if (locationFrame == MovePartNormalLocationTable.XReadAddress)
      {
        if (!_model.IsUseXAxis)
        {
          return false;
        }
        // This frame is the target, so the address itself is the result. The lookup succeeds even
        // when getData is null, and the value handed over is null when the model holds no address
        // here.
        if (!locatingContext.HasFrame)
        {
          if (getData != null)
          {
            getData(_model.XReadAddress);
          }
          return true;
        }
        // More frames follow, so they locate something inside the X read address. The remaining
        // context is resolved by an AddressLocationManager wrapped around that address, and its
        // true or false becomes this method's result.
        return new AddressLocationManager(_model.XReadAddress).TryGetData(locatingContext, getData);
      }
      // An axis limit resolves only while the X axis is used and the limit's type is Variables.
      // For example, with IsUseXAxis true and XAxisUpperValueType set to any other value, the
      // frame gives false instead of an exception.
      if (locationFrame == MovePartNormalLocationTable.XAxisUpperVariablesValue)
      {
        if (_model.IsUseXAxis)
        {
          if (_model.XAxisUpperValueType == ScaleValueType.Variables)
          {
            if (!locatingContext.HasFrame)
            {
              if (getData != null)
              {
                getData(_model.XAxisUpperVariablesValue);
              }
              return true;
            }
            return new AddressLocationManager(_model.XAxisUpperVariablesValue).TryGetData(locatingContext, getData);
          }
          return false;
        }
        return false;
      }
      if (locationFrame == MovePartNormalLocationTable.XAxisLowerVariablesValue)
      {
        if (_model.IsUseXAxis)
        {
          if (_model.XAxisLowerValueType == ScaleValueType.Variables)
          {
            if (!locatingContext.HasFrame)
            {
              if (getData != null)
              {
                getData(_model.XAxisLowerVariablesValue);
              }
              return true;
            }
            return new AddressLocationManager(_model.XAxisLowerVariablesValue).TryGetData(locatingContext, getData);
          }
          return false;
        }
        return false;
      }
      // Input limits carry one more gate than axis limits: IsUseXRatio must also be true. The
      // frame resolves only when the axis flag, the ratio flag and the Variables type all hold,
      // and returns false if any one of them does not.
      if (locationFrame == MovePartNormalLocationTable.XInputUpperVariablesValue)
      {
        if (_model.IsUseXAxis)
        {
          if (_model.IsUseXRatio)
          {
            if (_model.XInputUpperValueType == ScaleValueType.Variables)
            {
              if (!locatingContext.HasFrame)
              {
                if (getData != null)
                {
                  getData(_model.XInputUpperVariablesValue);
                }
                return true;
              }
              return new AddressLocationManager(_model.XInputUpperVariablesValue).TryGetData(locatingContext, getData);
            }
            return false;
          }
          return false;
        }
        return false;
      }
      if (locationFrame == MovePartNormalLocationTable.XInputLowerVariablesValue)
      {
        if (_model.IsUseXAxis)
        {
          if (_model.IsUseXRatio)
          {
            if (_model.XInputLowerValueType == ScaleValueType.Variables)
            {
              if (!locatingContext.HasFrame)
              {
                if (getData != null)
                {
                  getData(_model.XInputLowerVariablesValue);
                }
                return true;
              }
              return new AddressLocationManager(_model.XInputLowerVariablesValue).TryGetData(locatingContext, getData);
            }
            return false;
          }
          return false;
        }
        return false;
      }
      // This matches the X read-address case: when the axis flag is off, the frame resolves to
      // false.
      if (locationFrame == MovePartNormalLocationTable.YReadAddress)
      {
        if (!_model.IsUseYAxis)
        {
          return false;
        }
        if (!locatingContext.HasFrame)
        {
          if (getData != null)
          {
            getData(_model.YReadAddress);
          }
          return true;
        }
        return new AddressLocationManager(_model.YReadAddress).TryGetData(locatingContext, getData);
      }
      // The Y entries repeat the X logic with the Y flags and addresses; the two axes are checked
      // independently, so Y frames can resolve while the X axis is off.
      if (locationFrame == MovePartNormalLocationTable.YAxisUpperVariablesValue)
      {
        if (_model.IsUseYAxis)
        {
          if (_model.YAxisUpperValueType == ScaleValueType.Variables)
          {
            if (!locatingContext.HasFrame)
            {
              if (getData != null)
              {
                getData(_model.YAxisUpperVariablesValue);
              }
              return true;
            }
            return new AddressLocationManager(_model.YAxisUpperVariablesValue).TryGetData(locatingContext, getData);
          }
          return false;
        }
        return false;
      }
      if (locationFrame == MovePartNormalLocationTable.YAxisLowerVariablesValue)
      {
        if (_model.IsUseYAxis)
        {
          if (_model.YAxisLowerValueType == ScaleValueType.Variables)
          {
            if (!locatingContext.HasFrame)
            {
              if (getData != null)
              {
                getData(_model.YAxisLowerVariablesValue);
              }
              return true;
            }
            return new AddressLocationManager(_model.YAxisLowerVariablesValue).TryGetData(locatingContext, getData);
          }
          return false;
        }
        return false;
      }
      // As on X, the Y input limits also need IsUseYRatio in addition to IsUseYAxis and the
      // Variables type.
      if (locationFrame == MovePartNormalLocationTable.YInputUpperVariablesValue)
      {
        if (_model.IsUseYAxis)
        {
          if (_model.IsUseYRatio)
          {
            if (_model.YInputUpperValueType == ScaleValueType.Variables)
            {
              if (!locatingContext.HasFrame)
              {
                if (getData != null)
                {
                  getData(_model.YInputUpperVariablesValue);
                }
                return true;
              }
              return new AddressLocationManager(_model.YInputUpperVariablesValue).TryGetData(locatingContext, getData);
            }
            return false;
          }
          return false;
        }
        return false;
      }
      if (locationFrame == MovePartNormalLocationTable.YInputLowerVariablesValue)
      {
        if (_model.IsUseYAxis)
        {
          if (_model.IsUseYRatio)
          {
            if (_model.YInputLowerValueType == ScaleValueType.Variables)
            {
              if (!locatingContext.HasFrame)
              {
                if (getData != null)
                {
                  getData(_model.YInputLowerVariablesValue);
                }
                return true;
              }
              return new AddressLocationManager(_model.YInputLowerVariablesValue).TryGetData(locatingContext, getData);
            }
            return false;
          }
          return false;
        }
        return false;
      }
      // Only a frame that matches none of the table entries ends here.
      throw new NotRecognizedLocationFrameException(locationFrame);
    }
  }
}
