/*
 * Holds the editable state of one drawn line as a CSLA child object: two endpoint coordinates, a
 * line type, a point-collection string, and child objects for border style, arrow, rotation and
 * position. New instances come from CreateAsChild, which builds all four child objects, and stored
 * ones come from FetchAsChild, which copies a LineNormalInfoDto in. Save writes the state back out
 * to such a DTO. Changing LineType through its setter runs a business rule that moves and resizes
 * Position between the LineType.Any, horizontal and vertical forms. That rule relies on the
 * previous type captured in OnPropertyChanging and on the bounds stored when leaving LineType.Any.
 */
using System;
using System.Xml.Linq;
using System.Reflection;

using Torvoto.Core;
using FenviDor.Model;
using FenviDor.Components;

using Csla;
using Csla.Rules.CommonRules;
using Csla.Reflection;

using System.Windows;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses;

namespace FenviDor.Components.Graphicses
{
  /// <summary>
  /// 线条
  /// </summary>
  [Serializable]
  public class LineNormalInfo : XmlModelBase<LineNormalInfo>
  {
    /// <summary>
    /// Each property is registered with CSLA and accessed through GetProperty and SetProperty, so a
    /// normal set raises change notification and runs any rule attached to that property.
    /// </summary>
    public static readonly PropertyInfo<double> X1Property = RegisterProperty<double>(c => c.X1);
    /// <summary>
    /// X1
    /// </summary>
    public double X1
    {
      get { return GetProperty(X1Property); }
      set { SetProperty(X1Property, value); }
    }

    public static readonly PropertyInfo<double> X2Property = RegisterProperty<double>(c => c.X2);
    /// <summary>
    /// X2
    /// </summary>
    public double X2
    {
      get { return GetProperty(X2Property); }
      set { SetProperty(X2Property, value); }
    }

    public static readonly PropertyInfo<double> Y1Property = RegisterProperty<double>(c => c.Y1);
    /// <summary>
    /// Y1
    /// </summary>
    public double Y1
    {
      get { return GetProperty(Y1Property); }
      set { SetProperty(Y1Property, value); }
    }

    public static readonly PropertyInfo<double> Y2Property = RegisterProperty<double>(c => c.Y2);
    /// <summary>
    /// Y2
    /// </summary>
    public double Y2
    {
      get { return GetProperty(Y2Property); }
      set { SetProperty(Y2Property, value); }
    }

    public static readonly PropertyInfo<LineType> LineTypeProperty = RegisterProperty<LineType>(c => c.LineType);
    /// <summary>
    /// 线条类型
    /// </summary>
    public LineType LineType
    {
      // Setting this outside BypassPropertyChecks triggers the Lambda rule in AddBusinessRules,
      // which rewrites Position.
      get { return GetProperty(LineTypeProperty); }
      set { SetProperty(LineTypeProperty, value); }
    }

    #region 图形基本属性

    /// <summary>
    /// The four child objects have private setters and are assigned only in Child_Create and
    /// Child_Fetch. After a fetch, a child stays null when the DTO lacks it, and Save skips a null
    /// child.
    /// </summary>
    public static readonly PropertyInfo<GraphicsDashStyle> BorderStyleProperty = RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);
    /// <summary>
    /// 边框
    /// </summary>
    public GraphicsDashStyle BorderStyle
    {
      get { return GetProperty(BorderStyleProperty); }
      private set { SetProperty(BorderStyleProperty, value); }
    }

    public static readonly PropertyInfo<GraphicsArrow> GraphicsArrowProperty = RegisterProperty<GraphicsArrow>(c => c.GraphicsArrow, RelationshipTypes.Child);
    /// <summary>
    /// 箭头
    /// </summary>
    public GraphicsArrow GraphicsArrow
    {
      get { return GetProperty(GraphicsArrowProperty); }
      private set { SetProperty(GraphicsArrowProperty, value); }
    }

    public static readonly PropertyInfo<GraphicsRotate> RotateProperty = RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);
    /// <summary>
    /// 图形旋转
    /// </summary>
    public GraphicsRotate Rotate
    {
      get { return GetProperty(RotateProperty); }
      private set { SetProperty(RotateProperty, value); }
    }

    public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);
    /// <summary>
    /// 位置
    /// </summary>
    public GraphicsPosition Position
    {
      get { return GetProperty(PositionProperty); }
      private set { SetProperty(PositionProperty, value); }
    }

    public static readonly PropertyInfo<string> PointCollectProperty = RegisterProperty<string>(c => c.PointCollect, RelationshipTypes.Child);
    /// <summary>
    /// 点集合
    /// </summary>
    public string PointCollect
    {
      get { return GetProperty(PointCollectProperty); }
      set { SetProperty(PointCollectProperty, value); }
    }

    #endregion

    /// <summary>
    /// Holds the LineType from just before the latest change, so the rule can tell which switch is
    /// happening. NonSerialized and NotUndoable keep it out of serialization and out of CSLA undo
    /// snapshots, so it survives neither.
    /// </summary>
    [NonSerialized, NotUndoable]
    private LineType _lastLineType;

    /// <summary>
    /// 上次保存的Bound
    /// </summary>
    private Rect _lastPostionBound = Rect.Empty;

    #region 工厂方法

    /// <summary>
    /// 创建
    /// </summary>
    /// <returns></returns>
    static public LineNormalInfo CreateAsChild()
    {
      return DataPortal.CreateChild<LineNormalInfo>();
    }

    /// <summary>
    /// Private so that callers use the factory methods, while the data portal still constructs the
    /// object itself.
    /// </summary>
    private LineNormalInfo()
    {
      /* require use of factory methods */
    }

    /// <summary>
    /// Runs for CreateAsChild only, and fetched objects skip it. Checks are bypassed so that
    /// assigning the children runs no rules.
    /// </summary>
    protected override void Child_Create()
    {
      using (BypassPropertyChecks)
      {
        this.BorderStyle = GraphicsDashStyle.CreateAsChild();
        this.Position = GraphicsPosition.CreateAsChild();
        this.Rotate = GraphicsRotate.CreateAsChild();
        this.GraphicsArrow = GraphicsArrow.CreateAsChild();

        this.BorderStyle.IsLineUsed = true;
      }
      base.Child_Create();
    }

    /// <summary>
    /// 获取X、Y的偏移量
    /// </summary>
    /// <returns></returns>
    public Vector GetLeftTopOffset()
    {
      // Each axis starts at 0 and takes any smaller endpoint coordinate, so neither component is
      // ever positive. For example, X1 = 5, X2 = -3, Y1 = 2 and Y2 = 4 give (-3, 0).
      var xOffset = 0.0;
      if (this.X1 < xOffset)
      {
        xOffset = this.X1;
      }
      if (this.X2 < xOffset)
      {
        xOffset = this.X2;
      }

      var yOffset = 0.0;
      if (this.Y1 < yOffset)
      {
        yOffset = this.Y1;
      }
      if (this.Y2 < yOffset)
      {
        yOffset = this.Y2;
      }

      return new Vector(xOffset, yOffset);
    }
    #endregion

    #region 数据交互方法

    protected override void OnPropertyChanging(Csla.Core.IPropertyInfo propertyInfo)
    {
      base.OnPropertyChanging(propertyInfo);

      // Only LineType changes are recorded. This runs before the new value is stored, so the field
      // still holds the old type when the rule runs afterwards.
      if (propertyInfo == LineTypeProperty)
      {
        this._lastLineType = this.LineType;
      }
    }

    protected override void AddBusinessRules()
      {
          base.AddBusinessRules();
          #region 添加规则

          // The rule edits the properties of the Position child, not this object's own properties,
          // so it does not re-trigger itself.
          BusinessRules.AddRule(new Lambda(LineTypeProperty, t =>
          {
              var lineNormalInfo = t.Target as LineNormalInfo;
              if (lineNormalInfo == null)
              {
                  return;
              }
              //横线、竖线来回切换，一次切换完成；禁止多次的来回切换修改
              //订正已经改变的Bound
              if (lineNormalInfo._lastLineType == LineType.Any)
              {
                  #region 修正为横线哪怕竖线
                  // 记录上次的Bound信息，供还原使用
                  lineNormalInfo._lastPostionBound = new Rect(lineNormalInfo.Position.X, lineNormalInfo.Position.Y, lineNormalInfo.Position.Width, lineNormalInfo.Position.Height);
                  // When leaving LineType.Any, the line length is the diagonal of the old box, and
                  // the straight line is centred on that box. Width 30 and Height 40 give a length
                  // of 50. For Horizontal, X moves left by (int)(20 / 2) = 10 and Y moves down by
                  // (int)(40 / 2) = 20, and the box becomes 50 by 1.
                  var lineLen = Math.Sqrt(lineNormalInfo.Position.Width * lineNormalInfo.Position.Width + lineNormalInfo.Position.Height * lineNormalInfo.Position.Height);
                  if (lineNormalInfo.LineType == LineType.Horizontal)
                  {
                      // The (int) casts truncate each shift toward zero, so an odd difference
                      // loses half a unit.
                      lineNormalInfo.Position.X = lineNormalInfo.Position.X - (int)((lineLen - lineNormalInfo.Position.Width) / 2.0);
                      lineNormalInfo.Position.Y = lineNormalInfo.Position.Y + (int)((lineNormalInfo.Position.Height - LineNormalInfo.MinGap) / 2.0);
                      lineNormalInfo.Position.Height = 1.0;
                      lineNormalInfo.Position.Width = lineLen;
                  }
                  else if (lineNormalInfo.LineType == LineType.Vertical)
                  {
                      // Vertical mirrors the horizontal case. With the same 30 by 40 box, X moves
                      // right by 15 and Y moves up by (int)(10 / 2) = 5, and the box becomes 1
                      // wide and 50 high.
                      lineNormalInfo.Position.X = lineNormalInfo.Position.X + (int)((lineNormalInfo.Position.Width - LineNormalInfo.MinGap) / 2.0);
                      lineNormalInfo.Position.Y = lineNormalInfo.Position.Y - (int)((lineLen - lineNormalInfo.Position.Height) / 2.0);
                      lineNormalInfo.Position.Width = 1.0;
                      lineNormalInfo.Position.Height = lineLen;
                  }
                  #endregion
              }
              else
              {
                  // Rect.Empty means no diagonal bounds were ever recorded. In that case a switch
                  // back to Diagonal leaves Position unchanged. _lastPostionBound is set only when
                  // leaving Diagonal.
                  if (lineNormalInfo._lastPostionBound == Rect.Empty && lineNormalInfo.LineType == LineType.Any)
                  {
                      return;
                  }
                  if (lineNormalInfo._lastLineType == LineType.Horizontal)
                  {
                      #region 由横线修正为斜线
                      if (lineNormalInfo.LineType == LineType.Any)
                      {
                          // Returning to Any copies back the bounds saved when Any was last left.
                          // Any moves made to Position while the line was straight are replaced.
                          lineNormalInfo.Position.X = lineNormalInfo._lastPostionBound.X;
                          lineNormalInfo.Position.Y = lineNormalInfo._lastPostionBound.Y;
                          lineNormalInfo.Position.Height = lineNormalInfo._lastPostionBound.Height;
                          lineNormalInfo.Position.Width = lineNormalInfo._lastPostionBound.Width;
                      }
                      else if (lineNormalInfo.LineType == LineType.Vertical)
                      {
                          // Horizontal to Vertical turns the line about its centre and keeps its
                          // length. A 50-wide line moves right by 25 and up by 25, then becomes 50
                          // high and MinGap wide. Leaving Any instead sets the thickness to 1.0.
                          lineNormalInfo.Position.X = lineNormalInfo.Position.X + (int)((lineNormalInfo.Position.Width - LineNormalInfo.MinGap) / 2.0);
                          lineNormalInfo.Position.Y = lineNormalInfo.Position.Y - (int)((lineNormalInfo.Position.Width) / 2.0);
                          lineNormalInfo.Position.Height = lineNormalInfo.Position.Width;
                          lineNormalInfo.Position.Width = LineNormalInfo.MinGap;
                      }
                      #endregion
                  }
                  else if (lineNormalInfo._lastLineType == LineType.Vertical)
                  {
                      #region 由竖线修为正斜线
                      if (lineNormalInfo.LineType == LineType.Any)
                      {
                          lineNormalInfo.Position.X = lineNormalInfo._lastPostionBound.X;
                          lineNormalInfo.Position.Y = lineNormalInfo._lastPostionBound.Y;
                          lineNormalInfo.Position.Height = lineNormalInfo._lastPostionBound.Height;
                          lineNormalInfo.Position.Width = lineNormalInfo._lastPostionBound.Width;
                      }
                      else if (lineNormalInfo.LineType == LineType.Horizontal)
                      {
                          // Vertical to Horizontal is the mirror case. A 50-high line moves left
                          // by 25 and down by 25, then becomes 50 wide and MinGap high.
                          lineNormalInfo.Position.X = lineNormalInfo.Position.X - (int)((lineNormalInfo.Position.Height) / 2.0);
                          lineNormalInfo.Position.Y = lineNormalInfo.Position.Y + (int)((lineNormalInfo.Position.Height - LineNormalInfo.MinGap) / 2.0);
                          lineNormalInfo.Position.Width = lineNormalInfo.Position.Height;
                          lineNormalInfo.Position.Height = LineNormalInfo.MinGap;
                      }
                      #endregion
                  }
              }
          }));

          #endregion
      }
    #endregion

    #region CRUD

    /// <summary>
    /// Loads state from a DTO with checks bypassed, so setting LineType here runs no rule and does
    /// not reshape Position. A null child DTO leaves the matching child unset, and that child stays
    /// null because Child_Create is not run on fetch.
    /// </summary>
    [Obfuscation]
    private void Child_Fetch(LineNormalInfoDto lineNormalInfoDto)
    {
      if (lineNormalInfoDto == null)
        throw new ArgumentNullException("lineNormalInfoDto");

      using (BypassPropertyChecks)
      {
        this.X1 = lineNormalInfoDto.X1;
        this.X2 = lineNormalInfoDto.X2;
        this.Y1 = lineNormalInfoDto.Y1;
        this.Y2 = lineNormalInfoDto.Y2;
        this.LineType = LineTypeExtension.FromDto(lineNormalInfoDto.LineType);

        if (lineNormalInfoDto.BorderStyle != null)
          this.BorderStyle = GraphicsDashStyle.FetchAsChild(lineNormalInfoDto.BorderStyle);
        if (lineNormalInfoDto.GraphicsArrow != null)
          this.GraphicsArrow = GraphicsArrow.FetchAsChild(lineNormalInfoDto.GraphicsArrow);
        if (lineNormalInfoDto.Rotate != null)
          this.Rotate = GraphicsRotate.FetchAsChild(lineNormalInfoDto.Rotate);
        if (lineNormalInfoDto.Position != null)
          this.Position =  GraphicsPosition.FetchAsChild(lineNormalInfoDto.Position);
        
        this.PointCollect = lineNormalInfoDto.PointCollect;
      }
    }

    static public LineNormalInfo FetchAsChild(LineNormalInfoDto lineNormalInfoDto)
    {
      // The data portal creates the instance and passes the DTO on to Child_Fetch.
      return DataPortal.FetchChild<LineNormalInfo>(lineNormalInfoDto);
    }

    public void Save(LineNormalInfoDto lineNormalInfoDto)
    {
      if (lineNormalInfoDto==null)
        throw new ArgumentNullException("lineNormalInfoDto");

      // Writes into a DTO supplied by the caller. An existing child DTO is reused and filled in,
      // and a missing one is created first. A null child on this object leaves the DTO's child as
      // it was.
      lineNormalInfoDto.X1 = this.X1;
      lineNormalInfoDto.X2 = this.X2;
      lineNormalInfoDto.Y1 = this.Y1;
      lineNormalInfoDto.Y2 = this.Y2;

      lineNormalInfoDto.LineType = LineTypeExtension.ToDto(this.LineType);

      if (this.BorderStyle != null)
      {
        if (lineNormalInfoDto.BorderStyle == null)
          lineNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
        this.BorderStyle.Save(lineNormalInfoDto.BorderStyle);
      }
      if (this.GraphicsArrow != null)
      {
        if (lineNormalInfoDto.GraphicsArrow == null)
          lineNormalInfoDto.GraphicsArrow = new GraphicsArrowDto();
        this.GraphicsArrow.Save(lineNormalInfoDto.GraphicsArrow);
      }
      if (this.Rotate != null)
      {
        if (lineNormalInfoDto.Rotate == null)
          lineNormalInfoDto.Rotate = new GraphicsRotateDto();
        this.Rotate.Save(lineNormalInfoDto.Rotate);
      }
      if (this.Position != null)
      {
        if (lineNormalInfoDto.Position == null)
          lineNormalInfoDto.Position = new GraphicsPositionDto();
        this.Position.Save(lineNormalInfoDto.Position);
      }

      lineNormalInfoDto.PointCollect = this.PointCollect;
    }
    #endregion

    #region 私有方法
    /// <summary>
    /// Thickness given to the line when switching directly between Horizontal and Vertical. It is
    /// also subtracted from the span before halving in the centring offsets.
    /// </summary>
    private const double MinGap = 0.0;
    #endregion
  }
}
