/*
 * Walks nested graphic containers depth first, either to find a graphic by id or to run an action
 * on every graphic at any depth. It also builds a component's combined name-and-number string and
 * its location frame.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Components;

namespace FenviDor.Hmi.Models.Components
{
/// <summary>
/// 図形の拡張メソッドを提供します。
/// </summary>
public static class GraphicExtensions
{
	/// <summary>コンテナか探索して、指定IDの図形を返します。見つからない場合はnullになります。</summary>
	/// <param name="container"> コンテナ。 </param>
	/// <param name="id"> 図形ID。 </param>
	/// <returns> 図形。 </returns>
	[CanBeNull]
	public static IGraphicModel Find([NotNull] this IGraphicContainerModel container, Guid id)
	{
		if (container == null)
		{
			throw new ArgumentNullException("container");
		}
		IdentifierConstraint.Windows.CheckIdArgument(id, "id");
		return FindCore(id, container);
	}

	/// <summary>
	/// Searches the children in order, recursing into containers, and returns the first match. A
	/// container's own UniqueId is never compared, so only graphics that are not containers can be
	/// found.
	/// </summary>
	private static IGraphicModel FindCore(Guid id, IGraphicContainerModel container)
	{
		foreach (IGraphicModel graphicModel in container.Graphics)
		{
			if (graphicModel is IGraphicContainerModel)
			{
				IGraphicModel found = FindCore(id, graphicModel as IGraphicContainerModel);
				if (found != null)
				{
					return found;
				}
			}
			else if (graphicModel.UniqueId == id)
			{
				return graphicModel;
			}
		}
		return null;
	}

	/// <summary>部品名と部品番号を結合して取得する。</summary>
	/// <param name="component">部品情報。</param>
	/// <returns>部品名部品番号結合文字列。</returns>
	public static string GetComponentNameWithId([NotNull] this IComponentModel component)
	{
		if (component == null)
		{
			throw new ArgumentNullException("component");
		}
		return ComponentBaseModel.GetComponentNameWithId(component.GraphicName, component.ComponentId);
	}

	/// <summary>部品情報から部品位置情報を生成する。</summary>
	/// <param name="component">部品情報。</param>
	/// <returns>部品位置情報。</returns>
	[NotNull]
	public static ComponentLocationFrame GetLocationFrame([NotNull] this IComponentModel component)
	{
		if (component == null)
		{
			throw new ArgumentNullException("component");
		}
		// The frame pairs the component's UniqueId with the same name-and-number string that
		// GetComponentNameWithId returns.
		return new ComponentLocationFrame(component.UniqueId, component.GetComponentNameWithId());
	}

	/// <summary>
	/// 全図形のforeachのような操作を行います。
	/// </summary>
	/// <param name="container">コンテナ。</param>
	/// <param name="action">操作。</param>
	public static void Foreach([NotNull] this IGraphicContainerModel container, [NotNull] Action<IGraphicModel> action)
	{
		if (container == null)
		{
			throw new ArgumentNullException("container");
		}
		if (action == null)
		{
			throw new ArgumentNullException("action");
		}
		ForeachCore(container.Graphics, action);
	}

	/// <summary>
	/// Visits in post-order: a container's children, nested ones included, receive the action
	/// before the container itself. For example, container A holding B and C yields B, C, A.
	/// </summary>
	private static void ForeachCore(IEnumerable<IGraphicModel> graphics, Action<IGraphicModel> action)
	{
		foreach (IGraphicModel graphicModel in graphics)
		{
			IGraphicContainerModel graphicContainerModel = graphicModel as IGraphicContainerModel;
			if (graphicContainerModel != null)
			{
				ForeachCore(graphicContainerModel.Graphics, action);
			}
			// The action runs on containers as well as on leaf graphics.
			action(graphicModel);
		}
	}
}
}
