using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    /// <summary>
    /// Maps each graphic's record to its model and back, through the model's own pair: the static
    /// FetchAsChild(TDto) that loads it and the Save(TDto) that fills a record. A record's type is
    /// paired with the graphic whose FetchAsChild takes exactly that type.
    /// </summary>
    public class GraphicsMapper : IGraphicsMapper
    {
        private readonly Dictionary<Type, MethodInfo> _fetchByDto = new Dictionary<Type, MethodInfo>();
        private readonly Dictionary<Type, Type> _dtoByGraphic = new Dictionary<Type, Type>();

        public GraphicsMapper()
        {
            var graphics = typeof(IGraphic).Assembly.GetTypes()
                .Where(t => typeof(IGraphic).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters);
            foreach (var graphic in graphics)
            {
                var fetch = graphic.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == "FetchAsChild" && m.ReturnType == graphic && m.GetParameters().Length == 1
                                         && typeof(GraphicsBaseDto).IsAssignableFrom(m.GetParameters()[0].ParameterType));
                if (fetch == null)
                {
                    continue;
                }
                var dto = fetch.GetParameters()[0].ParameterType;
                _fetchByDto[dto] = fetch;
                _dtoByGraphic[graphic] = dto;
            }
        }

        public IGraphic MapToModel([NotNull] GraphicsBaseDto dto)
        {
            if (dto == null) throw new ArgumentNullException("dto");

            MethodInfo fetch;
            if (!_fetchByDto.TryGetValue(dto.GetType(), out fetch))
            {
                throw new InvalidOperationException("No graphic loads the record type " + dto.GetType().FullName);
            }
            return (IGraphic)Invoke(fetch, null, dto);
        }

        public GraphicsBaseDto MapToDto([NotNull] IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");

            Type dtoType;
            if (!_dtoByGraphic.TryGetValue(graphic.GetType(), out dtoType))
            {
                throw new InvalidOperationException("No record type is known for the graphic " + graphic.GetType().FullName);
            }
            var save = graphic.GetType().GetMethod("Save", BindingFlags.Public | BindingFlags.Instance, null, new[] { dtoType }, null);
            if (save == null)
            {
                throw new InvalidOperationException(graphic.GetType().FullName + " does not save to " + dtoType.FullName);
            }
            var dto = (GraphicsBaseDto)Activator.CreateInstance(dtoType);
            Invoke(save, graphic, dto);
            return dto;
        }

        /// <summary>
        /// Calls the model's own method; what it throws comes out as it was thrown.
        /// </summary>
        private static object Invoke(MethodInfo method, object target, GraphicsBaseDto dto)
        {
            try
            {
                return method.Invoke(target, new object[] { dto });
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
