using System;
using System.Collections.Generic;
using Torvoto.Annotations;

namespace FenviDor.Model
{
    /// <summary>
    /// Provides methods to operate behaviors relative to a specified instance.
    /// </summary>
    public interface IModelBehaviorManager
    {
        /// <summary>
        /// Returns the first behavior instance whose type is specified by
        /// parameter <param name="behaviorType">behaviorType</param>.
        /// </summary>
        /// <param name="behaviorType">Specifies the type of the behavior instance we want to get.</param>
        /// <returns>Returns the behavior instance if exists.</returns>
        [NotNull]
        Object GetBehavior([NotNull] Type behaviorType);

        /// <summary>
        /// Strong-typed version of <see cref="GetBehavior"/>.
        /// </summary>
        /// <typeparam name="TType">Type of the behavior object we want to get.</typeparam>
        /// <returns>Returns the behavior instance if exists.</returns>
        [NotNull]
        TType GetBehavior<TType>();

        /// <summary>
        /// Returns a set of behavior instances whose types are specified by
        /// parameter <param name="behaviorType">behaviorType</param>.
        /// </summary>
        /// <param name="behaviorType">Specifies the type of the behavior instance we want to get.</param>
        /// <returns>Returns a set of behaviors if exist.</returns>
        [NotNull]
        IEnumerable<Object> GetBehaviors([NotNull] Type behaviorType);

        /// <summary>
        /// Strong-typed version of <see cref="GetBehaviors"/>.
        /// </summary>
        /// <typeparam name="TType">Type of behavior object we want to get.</typeparam>
        /// <returns>Returns a set of behavior instances if exist.</returns>
        [NotNull]
        IEnumerable<TType> GetBehaviors<TType>();

        /// <summary>
        /// Registers a behavior instance; the GetBehavior and GetBehaviors lookups search by type
        /// among the behaviors added here.
        /// </summary>
        void AddBehavior([NotNull] Object behavior);
    }
}
