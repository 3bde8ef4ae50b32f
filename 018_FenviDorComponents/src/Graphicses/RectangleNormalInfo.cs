/*
 * Holds a rectangle shape's settings as a CSLA child object: its type and six child objects for
 * the border dash style, corner radius, position, rotation, fill and shadow. An instance gets
 * default children through CreateAsChild and Child_Create, or is loaded from a DTO through
 * FetchAsChild and Child_Fetch, and is written back with Save. Init hooks the PropertyChanged
 * events of BorderStyle and Fill to re-run rules that keep at least one of line or fill switched
 * on. When the type is Square, the type rule and OnChildChanged keep width and height equal. The
 * height from before squaring is kept in _preHeight, and its changes are recorded in a
 * Transaction.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.ComponentModel;
using Torvoto.Presentation;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using FenviDor.Components.Rules;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Graphicses.Rectangle;
using FenviDor.Model;
using Reversible;


namespace FenviDor.Components.Graphicses
{
	/// <summary>
	/// RectangleNormalInfo (工业正常矩形大小信息)。
	/// </summary>
	[Serializable]
	public class RectangleNormalInfo : XmlModelBase<RectangleNormalInfo>, IRectangleNormalModel
	{
		#region RectangleType 属性

			/// <summary>
			/// 定义RectangleType属性。
			/// </summary>
			public static readonly PropertyInfo<RectangleType> 
				RectangleTypeProperty = RegisterProperty<RectangleType>(c => c.RectangleType);

			/// <summary>
			/// 矩形类型
			/// </summary>
			public RectangleType RectangleType
			{
				get { return GetProperty(RectangleTypeProperty); }
				// Assigning through SetProperty runs the RectangleType rule registered in
				// AddBusinessRules, so changing the type can resize Position.
				set { SetProperty(RectangleTypeProperty, value); }
			}

		#endregion
		#region BorderStyle 属性

			/// <summary>
			/// 定义BorderStyle属性。
			/// </summary>
			public static readonly PropertyInfo<GraphicsDashStyle> 
				BorderStyleProperty = RegisterProperty<GraphicsDashStyle>(c => c.BorderStyle, RelationshipTypes.Child);

			/// <summary>
			/// 边框样式
			/// </summary>
			public GraphicsDashStyle BorderStyle
			{
				get { return GetProperty(BorderStyleProperty); }
				// The setter is private, so a child object is replaced only in Child_Create or
				// Child_Fetch; callers edit the child's own properties instead.
				private set { SetProperty(BorderStyleProperty, value); }
			}

		#endregion
		#region Radius 属性

			/// <summary>
			/// 定义Radius属性。
			/// </summary>
			public static readonly PropertyInfo<GraphicsRadius> 
				RadiusProperty = RegisterProperty<GraphicsRadius>(c => c.Radius, RelationshipTypes.Child);

			/// <summary>
			/// 圆角矩形角半径可配置
			/// </summary>
			public GraphicsRadius Radius
			{
				get { return GetProperty(RadiusProperty); }
				private set { SetProperty(RadiusProperty, value); }
			}

		#endregion
		#region Position 属性

			/// <summary>
			/// 定义Position属性。
			/// </summary>
			public static readonly PropertyInfo<GraphicsPosition> 
				PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);

			/// <summary>
			/// 支持坐标系，宽高，真实点集配置
			/// </summary>
			public GraphicsPosition Position
			{
				get { return GetProperty(PositionProperty); }
				private set { SetProperty(PositionProperty, value); }
			}

		#endregion
		#region Rotate 属性

			/// <summary>
			/// 定义Rotate属性。
			/// </summary>
			public static readonly PropertyInfo<GraphicsRotate> 
				RotateProperty = RegisterProperty<GraphicsRotate>(c => c.Rotate, RelationshipTypes.Child);

			/// <summary>
			/// 旋转
			/// </summary>
			public GraphicsRotate Rotate
			{
				get { return GetProperty(RotateProperty); }
				private set { SetProperty(RotateProperty, value); }
			}

		#endregion
		#region Fill 属性

			/// <summary>
			/// 定义Fill属性。
			/// </summary>
			public static readonly PropertyInfo<GraphicsFill> 
				FillProperty = RegisterProperty<GraphicsFill>(c => c.Fill, RelationshipTypes.Child);

			/// <summary>
			/// 色彩填充
			/// </summary>
			public GraphicsFill Fill
			{
				get { return GetProperty(FillProperty); }
				private set { SetProperty(FillProperty, value); }
			}

		#endregion
		#region Shadow 属性

			/// <summary>
			/// 定义Shadow属性。
			/// </summary>
			public static readonly PropertyInfo<GraphicsShadow> 
				ShadowProperty = RegisterProperty<GraphicsShadow>(c => c.Shadow, RelationshipTypes.Child);

			/// <summary>
			/// 离子阴影
			/// </summary>
			public GraphicsShadow Shadow
			{
				get { return GetProperty(ShadowProperty); }
				private set { SetProperty(ShadowProperty, value); }
			}

		#endregion
		#region Constructors
		
			/// <summary>
			/// 防止外部创建新的Model
			/// </summary>
			private RectangleNormalInfo()
			{ 
			}
		
		#endregion
		#region Factory Methods

			/// <summary>
			/// 创建新的 <see cref="RectangleNormalInfo" /> 实体。
			/// </summary>
			/// <returns>
			/// <see cref="RectangleNormalInfo" /> 实体>
			/// </returns>
			public static RectangleNormalInfo CreateAsChild()
			{
				// The data portal routes this call to Child_Create, which fills in every child
				// with its default.
				return DataPortal.CreateChild<RectangleNormalInfo>();
			}

			/// <summary>
			/// 从DTO中获取 <see cref="RectangleNormalInfo" /> 实体。
			/// </summary>
			/// <param name="rectangleNormalInfoDto">数据实例</param>
			/// <returns>
			/// <see cref="RectangleNormalInfo" /> 实体>
			/// </returns>
			public static RectangleNormalInfo FetchAsChild(RectangleNormalInfoDto rectangleNormalInfoDto)
			{
				// The data portal passes the DTO on to Child_Fetch.
				return DataPortal.FetchChild<RectangleNormalInfo>(rectangleNormalInfoDto);
			}


		#endregion
		#region Factory Hook-Up

			#region Data Access

			/// <summary>
			/// Initializes a new child object.
			/// </summary>
			protected override void Child_Create()
			{
				// Rule checks are bypassed here because RectangleType is set before Position
				// exists, and the type rule reads Position.Height.
				using (BypassPropertyChecks)
				{
				   RectangleType = RectangleType.Rectangle;
				   BorderStyle = GraphicsDashStyle.CreateAsChild();
				   Radius = GraphicsRadius.CreateAsChild();
				   Position = GraphicsPosition.CreateAsChild();
				   Rotate = GraphicsRotate.CreateAsChild();
				   Fill = GraphicsFill.CreateAsChild();
				   Shadow = GraphicsShadow.CreateAsChild();
				   // A new rectangle starts with its outline on, which meets the rule pair that
				   // requires line or fill to be used.
				   BorderStyle.IsLineUsed = true;
				   // Init subscribes to events on BorderStyle and Fill, so it must run after both
				   // are assigned.
				   Init();

				   // The field is written directly rather than through PreHeight, so seeding the
				   // starting height records no transaction change.
				   _preHeight = Position.Height;
				}

			   base.Child_Create();
			}

			/// <summary>
			/// 从DTO中读取数据。
			/// </summary>
			/// <param name="rectangleNormalInfoDto">数据实例</param>
			[Obfuscation]
			private void Child_Fetch(RectangleNormalInfoDto rectangleNormalInfoDto)
			{
				if (rectangleNormalInfoDto == null)
					throw new ArgumentNullException("rectangleNormalInfoDto");

				using (BypassPropertyChecks)
				{
					// The DTO stores the type in its own form, so FromDto converts it back to
					// RectangleType.
					RectangleType = rectangleNormalInfoDto.RectangleType.FromDto();
					// A child missing from the DTO is left unset rather than created, so that
					// property stays null and the null checks in Save skip it. BorderStyle, Fill and
					// Position are the exception: Init, the rules and the height read in OnFetched
					// need them, so they get the Child_Create default.
					if(rectangleNormalInfoDto.BorderStyle != null)
					   BorderStyle = GraphicsDashStyle.FetchAsChild(rectangleNormalInfoDto.BorderStyle);
					else
					{
					   BorderStyle = GraphicsDashStyle.CreateAsChild();
					   BorderStyle.IsLineUsed = true;
					}
  					if(rectangleNormalInfoDto.Radius != null)
					   Radius = GraphicsRadius.FetchAsChild(rectangleNormalInfoDto.Radius);
  					if(rectangleNormalInfoDto.Position != null)
					   Position = GraphicsPosition.FetchAsChild(rectangleNormalInfoDto.Position);
					else
					   Position = GraphicsPosition.CreateAsChild();
  					if(rectangleNormalInfoDto.Rotate != null)
					   Rotate = GraphicsRotate.FetchAsChild(rectangleNormalInfoDto.Rotate);
  					if(rectangleNormalInfoDto.Fill != null)
					   Fill = GraphicsFill.FetchAsChild(rectangleNormalInfoDto.Fill);
					else
					   Fill = GraphicsFill.CreateAsChild();
  					if(rectangleNormalInfoDto.Shadow != null)
					   Shadow = GraphicsShadow.FetchAsChild(rectangleNormalInfoDto.Shadow);
				}

				// OnFetched calls Init and reads Position.Height, which is why BorderStyle, Fill
				// and Position are never left null above.
				OnFetched();
			}

			/// <summary>
			/// 将属性值保存到DTO中。
			/// </summary>
			/// <param name="rectangleNormalInfoDto">数据实例</param>
			public void Save(RectangleNormalInfoDto rectangleNormalInfoDto)
			{
				if (rectangleNormalInfoDto == null)
					throw new ArgumentNullException("rectangleNormalInfoDto");

				// ToDto converts the type into the DTO's own form, the reverse of FromDto in
				// Child_Fetch.
				rectangleNormalInfoDto.RectangleType = RectangleType.ToDto();
				// Only non-null children are written. A sub-DTO that already exists is reused and
				// overwritten in place, and a new one is made only when it is missing. Radius,
				// Rotate or Shadow can be null after a fetch, and then the DTO's entry for that
				// child is left untouched.
				if (BorderStyle != null)
				{
					if (rectangleNormalInfoDto.BorderStyle == null)
						rectangleNormalInfoDto.BorderStyle = new GraphicsDashStyleDto();
					BorderStyle.Save(rectangleNormalInfoDto.BorderStyle);
				}
				if (Radius != null)
				{
					if (rectangleNormalInfoDto.Radius == null)
						rectangleNormalInfoDto.Radius = new GraphicsRadiusDto();
					Radius.Save(rectangleNormalInfoDto.Radius);
				}
				if (Position != null)
				{
					if (rectangleNormalInfoDto.Position == null)
						rectangleNormalInfoDto.Position = new GraphicsPositionDto();
					Position.Save(rectangleNormalInfoDto.Position);
				}
				if (Rotate != null)
				{
					if (rectangleNormalInfoDto.Rotate == null)
						rectangleNormalInfoDto.Rotate = new GraphicsRotateDto();
					Rotate.Save(rectangleNormalInfoDto.Rotate);
				}
				if (Fill != null)
				{
					if (rectangleNormalInfoDto.Fill == null)
						rectangleNormalInfoDto.Fill = new GraphicsFillDto();
					Fill.Save(rectangleNormalInfoDto.Fill);
				}
				if (Shadow != null)
				{
					if (rectangleNormalInfoDto.Shadow == null)
						rectangleNormalInfoDto.Shadow = new GraphicsShadowDto();
					Shadow.Save(rectangleNormalInfoDto.Shadow);
				}
			}

			#endregion
			#region DataPortal_OnDeserialized

		   protected override void OnDeserialized(StreamingContext context)
		   {
			   base.OnDeserialized(context);
			   // Init hooks the BorderStyle and Fill events again on the deserialized instance so
			   // the line and fill rules keep firing.
			   Init();
		   }

		   protected override void OnFetched()
		   {
			   base.OnFetched();
			   Init();
			   // The remembered height is reset to the loaded height, so a later switch to a
			   // non-square type does not restore a height from before the fetch.
			   _preHeight = Position.Height;
		   }

		   #endregion
		#endregion
		#region Business Rules

		/// <summary>
		/// Adds the business rules.
		/// </summary>
		protected override void AddBusinessRules()
		{
			base.AddBusinessRules();
			AddBorderStyleRule();
			AddFillRule();
			// This rule runs when RectangleType changes. Example: a Rectangle 40 wide and 100 high
			// becomes Square, so PreHeight becomes 100 and Height becomes 40. Switching to another
			// type that is neither Rectangle nor Square then sets Height back to 100. Switching
			// back to Rectangle keeps Height at 40 and stores 40 as PreHeight.
			Lambda bizRuleRectangleTypeChanged = new Lambda(RectangleTypeProperty,
                                                   ctx =>
                                                   {
                                                       var model = ctx.Target as RectangleNormalInfo;
                                                       // When the type change is being reversed, the rule
                                                       // returns early, so an undo neither resizes the
                                                       // rectangle nor records a new PreHeight.
                                                       if (model == null || model.IsPropertyReversing(RectangleTypeProperty))
                                                           return;

                                                       switch (model.RectangleType)
                                                       {
                                                           case RectangleType.Rectangle:
                                                               {
                                                                   // Going through the PreHeight setter, rather than
                                                                   // the field, records the change in the current
                                                                   // transaction.
                                                                   model.PreHeight = model.Position.Height;
                                                                   break;
                                                               }
                                                           case RectangleType.Square:
                                                               {
                                                                   model.PreHeight = model.Position.Height;
                                                                   // Writing Height raises OnChildChanged, which copies
                                                                   // the height back to Width; the two values are
                                                                   // already equal at that point.
                                                                   model.Position.Height = model.Position.Width;
                                                                   break;
                                                               }
                                                           default:
                                                               {
                                                                   // The stored height is read straight from the field,
                                                                   // so this restore is not itself recorded through
                                                                   // PreHeight.
                                                                   model.Position.Height = model._preHeight;
                                                                   break;
                                                               }
                                                       }
                                                   });

			BusinessRules.AddRule(bizRuleRectangleTypeChanged);
		}
		private void AddBorderStyleRule()
		{
			// Besides an assignment to BorderStyle, BorderStylePropertyChanged also triggers this
			// rule whenever a property of the border child changes.
			Lambda bizRuleLine = new Lambda(BorderStyleProperty, ctx =>
			{
				var target = ctx.Target as RectangleNormalInfo;
               // Turning the line off forces the fill on, so the rectangle never ends up with
               // neither line nor fill.
               if (target != null && !target.BorderStyle.IsLineUsed)
               {
                   target.Fill.UseFill = true;
               }
			});
			BusinessRules.AddRule(bizRuleLine);
		}
		private void AddFillRule()
		{
			Lambda bizRuleFill = new Lambda(FillProperty, ctx =>
			{
				var target = ctx.Target as RectangleNormalInfo;
				// This mirrors the border rule. Example: with the line off, turning the fill off
				// makes this rule turn the line back on.
				if (target != null && !target.Fill.UseFill)
				{
				  target.BorderStyle.IsLineUsed = true;
				}
			});
			BusinessRules.AddRule(bizRuleFill);
		}

		#endregion
		#region private methods
		/// <summary>
		/// 初始化非初始型字段
		/// </summary>
		private void Init()
		{
			// Each call adds another handler, and the handlers forward child changes into rule
			// checks on this object.
			BorderStyle.PropertyChanged += BorderStylePropertyChanged;
			Fill.PropertyChanged += FillPropertyChanged;
		}

		private void FillPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The fill rule registered in AddFillRule runs whenever any property of Fill changes.
			BusinessRules.CheckRules(FillProperty);
		}

		private void BorderStylePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The border rule registered in AddBorderStyleRule runs whenever any property of
			// BorderStyle changes.
			BusinessRules.CheckRules(BorderStyleProperty);
		}

		protected override void OnChildChanged(ChildChangedEventArgs e)
		{
			base.OnChildChanged(e);
			if (e.ChildObject == null)
			{
				return;
			}

			// Only changes that name a property are handled; other kinds of child change are
			// ignored.
			if (e.PropertyChangedArgs == null)
				return;

			// For a Square, editing one side copies it to the other. Example: setting Width to 60
			// sets Height to 60.
			if (e.ChildObject == Position)
			{
				if (e.PropertyChangedArgs.PropertyName == GraphicsPositionBase<GraphicsPosition>.WidthProperty.Name)
				{
					// Edits that come from reversing Width are skipped, so an undo does not
					// overwrite the other side as well.
					if (!Position.IsPropertyReversing(GraphicsPositionBase<GraphicsPosition>.WidthProperty))
					{
						if (RectangleType == RectangleType.Square)
						{
						  Position.Height = Position.Width;
						  // The method returns at once, so the Height branch below is not checked
						  // for the same change event.
						  return;
						}
					}
				}
				if (e.PropertyChangedArgs.PropertyName == GraphicsPositionBase<GraphicsPosition>.HeightProperty.Name)
				{
					if (!Position.IsPropertyReversing(GraphicsPositionBase<GraphicsPosition>.HeightProperty))
					{
						if (RectangleType == RectangleType.Square)
						{
						   Position.Width = Position.Height;
						   return;
						}
					}
				}
			}
		}

		/// <summary>
		/// This is the height remembered before a switch to Square. The default branch of the type
		/// rule restores it when the rectangle switches to a type that is neither Rectangle nor
		/// Square.
		/// </summary>
		private double _preHeight;
		private double PreHeight
		{
			set
			{
				// A value close to the current one is ignored, so a no-op assignment records
				// nothing in the transaction.
				if(DoubleUtil.AreClose(value, _preHeight))
					return;

				var oldValue = _preHeight;
				_preHeight = value;

				// The change is recorded with a setter, the old value and the new value, so
				// reversing the transaction can write the old height back into the field.
				Transaction.AddPropertyChange(t=> _preHeight=t, oldValue, value);
			}
		}

		#endregion

	}
}
