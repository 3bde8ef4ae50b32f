using System;
using System.Collections.Concurrent;
using System.Reflection;

namespace Torvoto.Core
{
	/// <summary>
	/// Finds types by name and creates objects of them: the type names that <see cref="Archive"/> writes
	/// and the service types that <see cref="AppService"/> reads from its configuration.
	/// </summary>
	public static class ObjectCreator
	{
		private static readonly ConcurrentDictionary<string, Type> s_types = new ConcurrentDictionary<string, Type>();

		/// <summary>
		/// "Namespace.Type, Assembly": the full name with the assembly's simple name, without version,
		/// culture or key, so the name stays valid across versions of the assembly.
		/// </summary>
		public static string GetShortTypeName( Type a_type )
		{
			ArgumentCheck.IsNotNull( a_type, "a_type" );

			return a_type.FullName + ", " + a_type.Assembly.GetName().Name;
		}

		/// <summary>
		/// The type of an assembly-qualified or short type name, or of a bare full name in any loaded
		/// assembly; null when there is none.
		/// </summary>
		public static Type GetType( string a_typeName )
		{
			if( string.IsNullOrEmpty( a_typeName ) )
				return null;

			Type type;
			if( !s_types.TryGetValue( a_typeName, out type ) )
			{
				// Only found types are kept: an assembly loaded later may still hold a type not found now.
				type = FindType( a_typeName );
				if( type != null )
					s_types[a_typeName] = type;
			}

			return type;
		}

		/// <summary>
		/// A new object of the named type, made by its parameterless constructor (public or not).
		/// </summary>
		public static object CreateObject( string a_typeName )
		{
			Type type = GetType( a_typeName );
			if( type == null )
				throw new TypeLoadException( string.Format( "The type {0} cannot be found.", a_typeName ) );

			return Activator.CreateInstance( type, true );
		}

		private static Type FindType( string a_typeName )
		{
			Type type = Type.GetType( a_typeName, false );
			if( type != null )
				return type;

			// The assembly named in the type name may already be loaded without being resolvable by name
			// (e.g. loaded from another folder), and a bare full name names no assembly at all.
			string fullName = a_typeName;
			string assemblyName = null;
			int comma = a_typeName.IndexOf( ',' );
			if( comma >= 0 )
			{
				fullName = a_typeName.Substring( 0, comma ).Trim();
				assemblyName = a_typeName.Substring( comma + 1 ).Split( ',' )[0].Trim();
			}

			foreach( Assembly assembly in AppDomain.CurrentDomain.GetAssemblies() )
			{
				if( assemblyName != null && assembly.GetName().Name != assemblyName )
					continue;

				type = assembly.GetType( fullName, false );
				if( type != null )
					return type;
			}

			return null;
		}
	}
}
