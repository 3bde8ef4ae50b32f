/*
 * Maps string keys to public static methods named in a binary configuration file, and calls those
 * methods through reflection. The static constructor finds the file beside the application base
 * directory, creates the lock object and loads every ServiceConfig into a dictionary keyed by
 * service name, which is then only read. A lookup goes from key to ServiceConfig, then to an
 * AppServiceCallBack that is built on first use and cached under a lock. Invoke returns null or
 * default only for an unknown key, while TryInvoke turns any failure into false.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

using ICSharpCode.Core;
using DesignModeDetection;
namespace Torvoto.Core
{
    /// <summary>
    ///     应用服务
    /// </summary>
    public class AppService
    {
        #region 成员字段

        private static readonly string _serviceConfigFilePath;

        /// <summary>
        /// Lock used only while creating the callback cache; the static constructor assigns it
        /// before any callback can be requested.
        /// </summary>
        private static object _callBacksSynObject;
        /// <summary>
        /// Cache of built callbacks keyed by ServiceName, so each method is resolved by reflection
        /// once.
        /// </summary>
        private static Dictionary<string, AppServiceCallBack> _callBacks;
        /// <summary>
        /// Filled once by LoadServiceConfig; Exists and GetCallBack only read it, so it needs no
        /// lock.
        /// </summary>
        private static readonly Dictionary<string, ServiceConfig> _serviceConfigs;

        static Dictionary<string, AppServiceCallBack> CallBacks
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once the cache exists,
                // and the inner test stops two threads that both saw null from each creating a
                // dictionary.
                if( _callBacks == null )
                {
                    lock( _callBacksSynObject )
                    {
                        if( _callBacks == null )
                        {
                            _callBacks = new Dictionary<string, AppServiceCallBack>();
                        }
                    }
                }
                return _callBacks;
            }
        }

        #endregion

        #region 构造方法
        
        /// <summary>
        ///     静态初始化器
        /// </summary>
        static AppService()
        {
            _serviceConfigFilePath = Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "ASC.dll" );
            _callBacksSynObject = new object();
            // If loading throws outside design mode, the exception leaves the static constructor
            // and every later use of AppService fails.
            _serviceConfigs = LoadServiceConfig();
        }

        #endregion

        #region 成员方法

        /// <summary>
        ///     调用指定服务
        /// </summary>
        /// <param name="aKey">服务键值</param>
        /// <param name="args">服务参数</param>
        /// <returns>服务结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object Invoke( string aKey, params object[] args )
        {
            try
            {
                // Only an unknown or null key is turned into null; an InvalidOperationException
                // from building the callback and a ServiceInvokeException from the call still
                // propagate.
                return GetCallBack( aKey ).Invoke( args );
            }
            catch( ServiceNotFoundException )
            {
                return null;
            }
        }

        /// <summary>
        ///     尝试调用指定服务
        /// </summary>
        /// <param name="aKey">服务键值</param>
        /// <param name="result">服务结果</param>
        /// <param name="args">服务参数</param>
        /// <returns>调用成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryInvoke( string aKey, out object result, params object[] args )
        {
            result = null;

            // Gives false both for an unconfigured key and for a callback that could not be built.
            if( !TryGetCallBack( aKey, out AppServiceCallBack callback ) )
            {
                return false;
            }

            try
            {
                result = callback.Invoke( args );

                return true;
            }
            catch
            {
                // Any exception from the service, including ServiceInvokeException, becomes false
                // with result left null.
                return false;
            }
        }

        /// <summary>
        ///     调用指定服务
        /// </summary>
        /// <param name="aKey">服务键值</param>
        /// <param name="args">服务参数</param>
        /// <returns>服务结果</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static T Invoke<T>( string aKey, params object[] args )
        {
            try
            {
                // The cast is outside the catch, so a result of the wrong type throws
                // InvalidCastException, and a null result with a value-type T throws
                // NullReferenceException.
                return (T)GetCallBack( aKey ).Invoke( args );
            }
            catch( ServiceNotFoundException )
            {
                return default( T );
            }
        }

        /// <summary>
        ///     尝试调用指定服务
        /// </summary>
        /// <param name="aKey">服务键值</param>
        /// <param name="result">服务结果</param>
        /// <param name="args">服务参数</param>
        /// <returns>调用成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryInvoke<T>( string aKey, out T result, params object[] args )
        {
            if( !TryInvoke( aKey, out object o, args ) )
            {
                result = default( T );

                return false;
            }

            // The cast sits outside TryInvoke, so a type mismatch throws rather than returning
            // false.
            result = (T)o;

            return true;
        }

        /// <summary>
        ///     判断服务是否存在
        /// </summary>
        /// <param name="aKey">服务键值</param>
        /// <returns>服务是否存在</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool Exists( string aKey )
        {
            // Checks configuration only, so true does not promise that the type or method can be
            // resolved; a null key makes ContainsKey throw ArgumentNullException.
            return _serviceConfigs.ContainsKey( aKey );
        }

        /// <summary>
        ///     获取服务回调
        /// </summary>
        /// <param name="aKey">服务键值</param>
        /// <returns>服务回调</returns>
        /// <exception cref="ServiceNotFoundException">当服务不存在时引发</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AppServiceCallBack GetCallBack( string aKey )
        {
            ServiceConfig sc;
            try
            {
                sc = _serviceConfigs[aKey];
            }
            catch( Exception ex )
            {
                // Both a missing key and a null key reach this catch, and the original exception
                // is kept as the inner exception.
                throw new ServiceNotFoundException( aKey, ex );
            }

            return GetCallBack( sc );
        }

        /// <summary>
        ///     获取服务回调
        /// </summary>
        /// <param name="aKey">服务键值</param>
        /// <param name="result">服务回调</param>
        /// <returns>服务是否成功</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool TryGetCallBack( string aKey, out AppServiceCallBack result )
        {
            result = null;

            if( !Exists( aKey ) )
            {
                return false;
            }

            try
            {
                result = GetCallBack( aKey );

                return true;
            }
            catch
            {
                result = null;

                return false;
            }
        }

        /// <summary>
        ///     获取服务回调集
        /// </summary>
        /// <param name="predicate">服务键值筛选</param>
        /// <returns>服务回调集</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static IEnumerable<AppServiceCallBack> GetCallBacks( Predicate<string> predicate )
        {
            // Evaluated lazily: the predicate and callback creation run during each enumeration,
            // so a service whose type or method cannot be resolved throws partway through the
            // loop.
            return from aSrv in _serviceConfigs
                   where predicate( aSrv.Key )
                   select GetCallBack( aSrv.Value );
        }

        /// <summary>
        ///     获取或创建服务回调
        /// </summary>
        /// <param name="o">服务配置</param>
        /// <returns>服务回调</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AppServiceCallBack GetCallBack( object o )
        {
            AppServiceCallBack result;

            //锁住待创建回调，获取或创建回调
            lock( CallBacks )
            {
                // Lookup and Add share one lock on the cache, so concurrent first calls for a name
                // build a single callback; a failed build adds nothing, so the next call tries
                // again.
                if( CallBacks.TryGetValue( ( (ServiceConfig)o ).ServiceName, out result ) )
                {
                    return result;
                }

                result = CreateCallBack( o );

                CallBacks.Add( ( (ServiceConfig)o ).ServiceName, result );
            }

            return result;
        }

        /// <summary>
        ///     创建服务回调
        /// </summary>
        /// <param name="o">服务配置</param>
        /// <returns>服务回调</returns>
        /// <exception cref="InvalidOperationException">当服务提供者不存在或获取失败时引发</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static AppServiceCallBack CreateCallBack( object o )
        {
            Type type = ObjectCreator.GetType( ( (ServiceConfig)o ).ServiceTypeName );
            // A null type means the configured type name could not be resolved.
            if( type == null )
            {
                throw new InvalidOperationException( string.Format( ICSharpCode.Core.StringParser.Parse("${res:Torvoto.Core.AppService.CanNotGetType}"),
                                                                    ( (ServiceConfig)o ).ServiceTypeName ) );
            }

            // Only public static methods qualify; if the name is overloaded, GetMethod throws
            // AmbiguousMatchException, which is not wrapped here.
            MethodInfo mi = type.GetMethod( ( (ServiceConfig)o ).MethodName, BindingFlags.Static | BindingFlags.Public );
            if( mi == null )
            {
                throw new InvalidOperationException( string.Format( ICSharpCode.Core.StringParser.Parse("${res:Torvoto.Core.AppService.CanNotGetMethod}"),
                                                                    ( (ServiceConfig)o ).ServiceTypeName, ( (ServiceConfig)o ).MethodName ) );
            }

            return new AppServiceCallBack( v =>
            {
                try
                {
                    // The arguments are passed in one of three ways: a method with no parameters
                    // ignores args; a method whose first parameter is object[] gets the whole
                    // array as one argument; any other method gets args spread out, so Invoke("k",
                    // "x", 3) calls M("x", 3).
                    if( mi.GetParameters().Count() == 0 )
                    {
                        return mi.Invoke( null, null );
                    }

                    if( mi.GetParameters().First().ParameterType == typeof( object[] ) )
                    {
                        return mi.Invoke( null, new object[] { v } );
                    }

                    return mi.Invoke( null, v );
                }
                catch( Exception ex )
                {
                    // Wraps everything, including reflection's TargetInvocationException and
                    // parameter count errors, together with the service name and the arguments
                    // given.
                    throw new ServiceInvokeException( ( (ServiceConfig)o ).ServiceName, v, ex );
                }
            } );
        }

        /// <summary>
        ///     加载服务配置文件
        /// </summary>
        /// <returns>服务配置数据</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dictionary<string, ServiceConfig> LoadServiceConfig()
        {
            try
            {
                Dictionary<string, ServiceConfig> sdic = new Dictionary<string, ServiceConfig>();
                //从文件流中获取配置数据
                foreach( ServiceConfig sc in GetServiceConfigFromStream( GetServiceConfigStream() ) )
                {
                    // A repeated service name aborts the whole load rather than keeping either
                    // entry.
                    if( sdic.ContainsKey( sc.ServiceName ) )
                    {
                        throw new ServiceConfigException( string.Format( StringParser.Parse( "${res:Torvoto.Core.AppService.ServiceAlreadyExists}" ), sc.ServiceName ) );
                    }

                    sdic.Add( sc.ServiceName, sc );
                }

                return sdic;
            }
            catch
            {
                // In design mode a failed load gives an empty configuration, so every key is
                // reported as missing instead of the type failing to initialize.
                if( !DesignModeDetector.IsInDesignMode )
                {
                    throw;
                }

                return new Dictionary<string, ServiceConfig>();
            }
        }

        /// <summary>
        ///     获取服务数据配置文件流
        /// </summary>
        /// <returns>数据配置文件流</returns>
        /// <exception cref="ServiceConfigException">服务配置文件无法正常被读取时引发</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static FileStream GetServiceConfigStream()
        {
            FileStream fs = null;

            //打开配置文件
            try
            {
                fs = new FileStream( _serviceConfigFilePath, FileMode.Open, FileAccess.Read );
            }
            catch( FileNotFoundException fnfex )
            {
                // Only a missing file gets this message; a missing directory or denied access
                // falls through to the general catch below.
                throw new ServiceConfigException( ICSharpCode.Core.StringParser.Parse("${res:Torvoto.Core.AppService.ServiceConfigFileNotFound}"), fnfex );
            }
            catch( Exception ex )
            {
                throw new ServiceConfigException( ICSharpCode.Core.StringParser.Parse("${res:Torvoto.Core.AppService.CanNotOpenServiceConfigFile}"), ex );
            }

            return fs;
        }

        /// <summary>
        ///     从文件流中读取服务配置数据
        /// </summary>
        /// <param name="fs">服务配置文件</param>
        /// <returns>服务配置数据</returns>
        /// <exception cref="ServiceConfigException">当配置文件结构不合法时引发</exception>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Collection<ServiceConfig> GetServiceConfigFromStream( FileStream fs )
        {
            Collection<ServiceConfig> c;
            try
            {
                c = new Collection<ServiceConfig>();

                // The Archive reads the collection in binary form through a BinaryReader on the
                // opened stream.
                Archive ar = new Archive( new BinaryReader( fs ) );

                c.Serialize<ServiceConfig>( ar, true );
            }
            catch( Exception ex )
            {
                // Any read or format error is reported as invalid content, with the cause kept as
                // the inner exception.
                throw new ServiceConfigException( StringParser.Parse( "${res:Torvoto.Core.AppService.WrongServiceConfigContent}" ), ex );
            }
            finally
            {
                // The stream is disposed whether or not reading succeeds, so the file is not held
                // open after loading.
                fs?.Dispose();
            }

            return c;
        }
        #endregion
    }
    
}
