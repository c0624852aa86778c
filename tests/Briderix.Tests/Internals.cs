/*
 * Gives the tests reflection access to the library's Briderix.Internal types and to the non-public
 * members of any object. Type finds a name inside the assembly that holds Telnet, and New builds
 * an instance of it through a constructor that may be non-public. Call invokes a method chosen by
 * the runtime types of its arguments. Get, Set and Listen read or write members, and fields are
 * looked up on the object's class and then on each base class.
 */
using System;
using System.Reflection;
using Briderix.Emulation;

namespace Briderix.Tests
{
	/// <summary>
	/// Reaches the library's internal classes, which the tests cannot name.
	/// </summary>
	static class Internals
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static Type Type(string name)
		{
			// Passing true makes GetType throw on an unknown name instead of returning null, so a
			// misspelled name fails the test at once.
			return typeof(Telnet).Assembly.GetType("Briderix.Internal." + name, true);
		}

		public static object New(string name, params object[] arguments)
		{
			return Activator.CreateInstance(Type(name), All, null, arguments, null);
		}

		public static object Call(object target, string method, params object[] arguments)
		{
			try
			{
				// Argument types come from a.GetType(), so a null argument throws here before any
				// method is looked up.
				return target.GetType().GetMethod(method, All, null, Array.ConvertAll(arguments, a => a.GetType()), null).Invoke(target, arguments);
			}
			catch (TargetInvocationException e)
			{
				// Rethrows the invoked method's own exception, so tests can assert on its real
				// type rather than on the reflection wrapper.
				throw e.InnerException;
			}
		}

		public static object Get(object target, string member)
		{
			PropertyInfo property = target.GetType().GetProperty(member, All);
			return property != null ? property.GetValue(target) : Field(target, member).GetValue(target);
		}

		public static void Set(object target, string field, object value)
		{
			Field(target, field).SetValue(target, value);
		}

		static FieldInfo Field(object target, string name)
		{
			for (Type type = target.GetType(); type != null; type = type.BaseType)
			{
				// DeclaredOnly together with the walk up BaseType reaches private fields declared
				// by base classes, which GetField on the derived type alone does not return.
				FieldInfo field = type.GetField(name, All | BindingFlags.DeclaredOnly);
				if (field != null)
				{
					return field;
				}
			}
			throw new MissingFieldException(name);
		}

		/// <summary>
		/// Sets a callback field of an internal delegate type to the given handler.
		/// </summary>
		public static void Listen(object target, string field, Action<object, EventArgs> handler)
		{
			FieldInfo info = Field(target, field);
			info.SetValue(target, Delegate.CreateDelegate(info.FieldType, handler.Target, handler.Method));
		}
	}
}
