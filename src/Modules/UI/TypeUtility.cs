/*
 * Scans every loaded assembly except one named "Accessibility" for types assignable to a given
 * type, and returns them, or their names, as a list whose first entry is always null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Modules.UI
{
	public class TypeUtility
	{
		public static IList GetTypes(Type type, bool catchInterfaces = true)
		{
			List<Type> list = new List<Type> { null };
			foreach (Assembly assembly in from a in AppDomain.CurrentDomain.GetAssemblies()
				where a.GetName().Name != "Accessibility"
				select a)
			{
				list.AddRange((from x in assembly.GetTypes()
					where type.IsAssignableFrom(x)
					select x).Where((Type x) => x.Name != type.Name && x.IsInterface == catchInterfaces));
			}
			return list;
		}

		public static IList GetTypesAsStrings(Type type, bool useAssemblyQualifiedName = true, bool catchInterfaces = true)
		{
			List<string> list = new List<string> { null };
			foreach (Assembly assembly in from a in AppDomain.CurrentDomain.GetAssemblies()
				where a.GetName().Name != "Accessibility"
				select a)
			{
				list.AddRange((from x in from x in assembly.GetTypes()
						where type.IsAssignableFrom(x)
						select x
						where x.Name != type.Name && x.IsInterface == catchInterfaces
						select x).Select((Type x) => useAssemblyQualifiedName ? x.AssemblyQualifiedName : x.Name));
			}
			return list;
		}

		public static IList GetTypesInheritingFrom(Type baseType)
		{
			List<Type> list = new List<Type> { null };
			foreach (Assembly assembly in from a in AppDomain.CurrentDomain.GetAssemblies()
				where a.GetName().Name != "Accessibility"
				select a)
			{
				// No name or interface filter is applied here, so the base type itself and any
				// derived interfaces come after the leading null.
				list.AddRange((from x in assembly.GetTypes()
					where baseType.IsAssignableFrom(x)
					select x).ToList());
			}
			return list;
		}
	}
}
