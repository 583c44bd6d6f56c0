using System.Reflection;

namespace EnhancedQuickWatch.Tests
{
	/// <summary>
	/// Reads and calls the private parts of the forms and controls under test.
	/// </summary>
	internal class Reflect
	{
		private const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

		public static T Field<T>(object target, string name)
		{
			// Private members of base types aren't found; an unknown name yields null and a
			// NullReferenceException.
			return (T)target.GetType().GetField(name, Any).GetValue(target);
		}

		public static object Call(object target, string name, params object[] args)
		{
			return target.GetType().GetMethod(name, Any).Invoke(target, args);
		}
	}
}
