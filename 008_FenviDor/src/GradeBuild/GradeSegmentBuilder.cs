/*
 * Builds a user grade segment from a build context in the same way as the authorization builder.
 * The context is unwrapped to its services container, then to that container's configuration
 * store, and then to the store's user level config. That config and the original context go to the
 * level compiler, and the returned object is cast to the grade segment type. Static setup hooks
 * embedded resources once per type, and each instance constructor runs a warmup. Since every
 * helper works on object, a mismatched type shows up as InvalidCastException in the helper that
 * casts it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AuthBuild;
using GradeBuild;

namespace GradeBuild
{
	/// <summary>
	/// 提供 <see cref="FenviDor.Build.Common.Structs.UserGrdSeg"/> 数据集类型的构建器。
	/// </summary>
	internal partial class GradeSegmentBuilder
	{
		/// <summary>
		/// 构建 <see cref="FenviDor.Build.Common.Structs.UserGrdSeg"/> 数据集类型。
		/// </summary>
		/// <param name="buildContext">构建目标所使用的构建上下文。</param>
		/// <returns>构建完成的结构。</returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::Torvoto.Annotations.NotNullAttribute()]
		public FenviDor.Build.Common.Structs.UserGrdSeg Build([global::Torvoto.Annotations.NotNullAttribute()] BuildContexts.IBuildContext buildContext)
		{
            // Without this check a null context would reach GetGradeServices, where reading
            // Services throws NullReferenceException instead of naming the parameter.
            if (buildContext == null) {
                throw new global::System.ArgumentNullException("buildContext");
            }
			// The chain is read inside out. The same buildContext feeds both the unwrapping chain
			// and, directly, the second argument of ResolveGradeSegment.
			return (FenviDor.Build.Common.Structs.UserGrdSeg)ResolveGradeSegment(GetGradeSegmentSource(GetGradeServiceProvider(GetGradeServices(buildContext))), buildContext);
		}

			/// <summary>
		/// 初始化 <see cref="GradeBuild.GradeSegmentBuilder"/> 类的新实例。
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GradeSegmentBuilder()
        {
            // Warmup runs on every instance constructed, not once per type.
            InitializeRuntime();
		}
        static GradeSegmentBuilder()
        {
            // Guaranteed to finish before the first instance or static member access, so resources
            // are hooked before Build runs.
            InitializeStaticState();
        }

        internal static object GetGradeServices(object a)
        {
            return ((BuildContexts.IBuildContext)a).Services;
        }
        internal static object GetGradeServiceProvider(object a)
        {
            // The cast requires the Services value to be an HmiServiceContainer.
            return ((BuildServices.HmiServiceContainer)a).ConfigurationStore();
        }
        internal static object GetGradeSegmentSource(object a)
        {
            // UserLevelConfig is the only source that differs from the authorization builder,
            // which reads UserPermissionConfig.
            return ((ConfigRules.IConfigRules)a).UserLevelConfig;
        }
        internal static object ResolveGradeSegment(object a, object b)
        {
            return UserLevelCompiler.UserLevelBuilder.BuildUserLevelSegment(a, b);
        }
        internal static void InitializeRuntime()
        {
            Startup.StartupHelper.Warmup();
        }
        internal static void InitializeStaticState()
        {
            EmbeddedResources.EmbeddedResourceLoader.EnsureHooked();
        }
    }
}
