/*
 * Builds a user authorization segment from a build context by unwrapping the context through a
 * chain of static helpers: context to its Services, the services container to its configuration
 * store, and the store to its user permission config. That config and the untouched context then
 * go to an external compiler, and the result is cast to the segment type. The type initializer
 * hooks embedded resources once, and each construction runs a warmup first. The helpers take and
 * return object, so a wrong runtime type fails as InvalidCastException inside the helper that
 * casts it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using AuthBuild;
using GradeBuild;

namespace AuthBuild
{
	/// <summary>
	/// 提供 <see cref="FenviDor.Build.Common.Structs.UserAuthSeg"/> 数据集类型的构建器。
	/// </summary>
	internal partial class AuthSegmentBuilder
	{
		/// <summary>
		/// 构建 <see cref="FenviDor.Build.Common.Structs.UserAuthSeg"/> 数据集类型。
		/// </summary>
		/// <param name="buildContext">构建目标所使用的构建上下文。</param>
		/// <returns>构建完成的结构。</returns>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		[global::Torvoto.Annotations.NotNullAttribute()]
		public FenviDor.Build.Common.Structs.UserAuthSeg Build([global::Torvoto.Annotations.NotNullAttribute()] BuildContexts.IBuildContext buildContext)
		{
            // Rejecting null here keeps the failure an ArgumentNullException; without it, the cast
            // in GetServices would pass null through and reading Services would throw
            // NullReferenceException.
            if (buildContext == null) {
                throw new global::System.ArgumentNullException("buildContext");
            }
			// The innermost call runs first. buildContext is passed twice: once to be unwrapped
			// down to the permission config, and once unchanged as the compiler's second argument.
			return (FenviDor.Build.Common.Structs.UserAuthSeg)ResolveSegment(GetSegmentSource(GetServiceProvider(GetServices(buildContext))), buildContext);
		}

			/// <summary>
		/// 初始化 <see cref="AuthBuild.AuthSegmentBuilder"/> 类的新实例。
		/// </summary>
		[global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AuthSegmentBuilder()
        {
            // This runs on every construction, not once per type.
            InitializeRuntime();
		}
        static AuthSegmentBuilder()
        {
            // The runtime runs this once, before the first instance or static member is used, so
            // the hook exists before any Build call.
            InitializeStaticState();
        }

        internal static object GetServices(object a)
        {
            return ((BuildContexts.IBuildContext)a).Services;
        }
        internal static object GetServiceProvider(object a)
        {
            // Services must be an HmiServiceContainer at runtime, or this cast throws.
            return ((BuildServices.HmiServiceContainer)a).ConfigurationStore();
        }
        internal static object GetSegmentSource(object a)
        {
            // Only this property differs from the grade builder, which reads UserLevelConfig from
            // the same store.
            return ((ConfigRules.IConfigRules)a).UserPermissionConfig;
        }
        internal static object ResolveSegment(object a, object b)
        {
            return UserAuthCompiler.UserAuthBuilder.BuildUserAuthSegment(a, b);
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
