/*
 * Copies designer graphics to and from the system clipboard through SafeClipboard, and lets
 * registered extenders claim the clipboard first. Writing drops null graphics, clears the
 * clipboard, and wraps clones in one of two collection types depending on whether any graphic,
 * nested ones included, is a graph-library vector component. It then attaches any extra data under
 * its own types and sets the data object. Reading asks each extender in registration order and
 * falls back to the plain collection, then the vector one. The presence checks log COM failures
 * and return false, while the get and set operations rethrow them as GraphicsClipboardException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Services;

using Torvoto.Presentation;

using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesign.GraphicsClipboard;
using FenviDor.Services.Fs;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.GraphicsClipboard;

namespace GraphicsClipboardImpl
{
	sealed class GraphicsClipboardService : IVectorGraphicsClipboard
	{
		readonly ILoggingService loggingService;
		/// <summary>
		/// Copied to a list once in the constructor, so the order is fixed; that order decides
		/// which extender wins in GetGraphics.
		/// </summary>
		readonly IList<IVectorClipboardExtender> vectorClipboardExtenders;

        #region IVectorGraphicsClipboard
		/// <summary>
		/// True when any extender recognises the data or the plain collection format is present;
		/// the vector collection format is not checked here.
		/// </summary>
		public bool HasGraphics
		{
			get
			{
				try
				{
					IDataObject dataObject = SafeClipboard.GetDataObject();

					if (dataObject == null)
					{
						return false;
					}

					if (vectorClipboardExtenders.Any(t => t.HasGraphics(dataObject)))
					{
						return true;
					}

					return dataObject.GetDataPresent(typeof(GraphicsCloneDataCollection));
				}
				catch (System.Runtime.InteropServices.COMException exception)
				{
					// A COM failure while opening the clipboard is logged and reported as no
					// graphics, so this getter does not throw it.
					loggingService.Error("Check graphics failed.", exception);

					return false;
				}
			}
		}
		/// <summary>
		/// Same pattern as HasGraphics, but it asks extenders for vector graphics and checks the
		/// vector collection format.
		/// </summary>
		public bool HasVectorGraphics
		{
			get
			{
				try
				{
					IDataObject dataObject = SafeClipboard.GetDataObject();

					if (dataObject == null)
					{
						return false;
					}

					if (vectorClipboardExtenders.Any(t => t.HasVectorGraphics(dataObject)))
					{
						return true;
					}

					return dataObject.GetDataPresent(typeof(VectorGraphicsCloneDataCollection));
				}
				catch (System.Runtime.InteropServices.COMException exception)
				{
					loggingService.Error("Check graphics failed.", exception);

					return false;
				}
			}
		}
		#endregion

		public GraphicsClipboardService([NotNull] ILoggingService loggingService, [NotNull] IEnumerable<IVectorClipboardExtender> extenders)
		{
			#region Validation

			if (loggingService == null)
			{
				throw new ArgumentNullException("loggingService");
			}

			if (extenders == null)
			{
				throw new ArgumentNullException("extenders");
			}
			
			#endregion

			this.loggingService = loggingService;
			// Materialises the sequence so a lazy enumerable is enumerated only once.
			vectorClipboardExtenders = extenders.ToList();
		}

        #region IVectorGraphicsClipboard
		public void SetGraphics(IEnumerable<IGraphic> graphs)
		{
			#region Validation
			if (graphs == null)
			{
				throw new ArgumentNullException("graphs");
			}
			#endregion

			// Passing null tells SetGraphicsCore to attach no extra formats.
			SetGraphicsCore(graphs, null);
		}
		public void SetGraphics(IEnumerable<IGraphic> graphs, IEnumerable<AdditionalData> additionalDatas)
		{
			#region Validation
			if (graphs == null)
			{
				throw new ArgumentNullException("graphs");
			}

			if (additionalDatas == null)
			{
				throw new ArgumentNullException("additionalDatas");
			}
			#endregion

			SetGraphicsCore(graphs, additionalDatas);
		}

		static void SetGraphicsCore(IEnumerable<IGraphic> graphs, IEnumerable<AdditionalData> additionalDatas)
		{
			// Null entries are removed before cloning; an empty or all-null input still clears the
			// clipboard and stores an empty collection.
			List<IGraphic> source = graphs.Where(graph => graph != null).ToList();
			try
			{
				// The clipboard is cleared before the data object is built, so if cloning later
				// throws, the clipboard is left empty.
				SafeClipboard.Clear();
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw new GraphicsClipboardException("Clear clipboard failed.", exception);
			}

			object cloneDatas = CreateCloneDatas(source);
			// The collection's runtime type serves as the format key, which is what the typeof
			// lookups in the readers match.
			DataObject dataObject = new DataObject(cloneDatas.GetType(), cloneDatas);

			if (!ReferenceEquals(additionalDatas, null))
			{
				foreach (AdditionalData data in additionalDatas)
				{
					// Each extra item is stored under its own DataType, and GetAdditionlData later
					// reads it back with that type.
					dataObject.SetData(data.DataType, data.Data);
				}
			}
			
			try
			{
                SafeClipboard.SetDataObject(dataObject);
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw new GraphicsClipboardException("Set data to clipboard failed.", exception);
			}
		}

		static object CreateCloneDatas(List<IGraphic> source)
		{
			object cloneDatas;
			// A single graph-library component anywhere switches the whole selection to the vector
			// collection. For example, two plain shapes plus a group that holds one library
			// component produce a VectorGraphicsCloneDataCollection.
			if (ContainsVectorGraphic(source))
			{
				VectorGraphicsCloneDataCollection graphCloneDatas = VectorGraphicsCloneDataCollection.Create();
				
				foreach (IGraphic graph in source)
				{
					graphCloneDatas.Add(GraphicsCloneData.CreateAsChild(graph));
				}

				cloneDatas = graphCloneDatas;
			}
			else
			{
				GraphicsCloneDataCollection graphCloneDatas = GraphicsCloneDataCollection.Create();

				foreach (IGraphic graph in source)
				{
					graphCloneDatas.Add(GraphicsCloneData.CreateAsChild(graph));
				}

				cloneDatas = graphCloneDatas;
			}
			return cloneDatas;
		}

		static bool ContainsVectorGraphic(IEnumerable<IGraphic> graphics)
		{
			List<IGraphic> graphicList = graphics.ToList();

            // Only non-containers are tested directly, so a container that is also a vector
            // component is judged solely by its children.
            if (graphicList.Where(t => !(t is IGraphicContainer)).OfType<IVectorComponent>().Any(component =>
            (
                component.IsGraphLibraryComponent
            )))
            {
                return true;
            }

			// Recurses into each container's Graphicses, so nesting depth is unbounded.
			return
				graphicList
					.OfType<IGraphicContainer>()
					.Any(graphicContainer => ContainsVectorGraphic(graphicContainer.Graphicses));
		}

		public IEnumerable<IGraphic> GetGraphics(GraphicsClipboardParameters parameters)
		{

			#region Validation

			if (parameters == null)
			{
				throw new ArgumentNullException("parameters");
			}

			#endregion

			try
			{
				IDataObject dataObject = SafeClipboard.GetDataObject();

				if (dataObject != null)
				{
					// The first non-null result stops the search, even if it is an empty sequence.
					foreach (IVectorClipboardExtender extender in vectorClipboardExtenders)
					{
						IEnumerable<IGraphic> currentClipboardDatas = extender.GetGraphics(dataObject, parameters);

						if (currentClipboardDatas != null)
						{
							return currentClipboardDatas;
						}
					}

					GraphicsCloneDataCollection graphCloneDatas;

					try
					{
						// Reading a large copied selection can run out of memory; in that case the
						// user sees an error and nothing is pasted.
						graphCloneDatas =
						dataObject.GetData(typeof(GraphicsCloneDataCollection)) as GraphicsCloneDataCollection;
					}
					catch (OutOfMemoryException)
					{
						MessageService.ShowError(StringParser.Parse("${res:Designer_MultiCopy_OutOfMemory_Error}"));
						return Enumerable.Empty<IGraphic>();
					}

					if (!ReferenceEquals(graphCloneDatas, null))
					{
						// Select is deferred, so Graphic is read only when the caller enumerates.
						return graphCloneDatas.Select(x => x.Graphic);
					}

					VectorGraphicsCloneDataCollection vectorGraphCloneDatas =
						dataObject.GetData(typeof(VectorGraphicsCloneDataCollection)) as VectorGraphicsCloneDataCollection;

					if (!ReferenceEquals(vectorGraphCloneDatas, null))
					{
						return vectorGraphCloneDatas.Select(x => x.Graphic);
					}
				}

				// A missing data object or an unrecognised format yields an empty sequence, never
				// null.
				return Enumerable.Empty<IGraphic>();
			}
			catch (System.Runtime.InteropServices.COMException exception)
			{
				throw new GraphicsClipboardException("Get data from clipboard failed.", exception);
			}
		}

		public object GetAdditionlData(Type dataType)
		{
			#region Validation

			if (dataType == null)
			{
				throw new ArgumentNullException("dataType");
			}

			IDataObject dataObject;

			try
			{
				dataObject = SafeClipboard.GetDataObject();
			}
			catch (System.Runtime.InteropServices.COMException ex)
			{
				throw new GraphicsClipboardException("Get data from clipboard failed.", ex);
			}
			#endregion

			if (dataObject != null)
			{
				// Returns whatever SetGraphics stored under this type, if anything.
				return dataObject.GetData(dataType);
			}

			return null;
		}
        #endregion
	}
}
