// Stand-in for Visual Studio's debugger (EnvDTE.Debugger): it evaluates, against the variables
// of the program being debugged, the expressions an add-in builds, and shows their values as the
// Visual Studio 2003 watch window does. No program is really debugged: the host hands in its
// variables.
using System;
using System.Collections;
using System.Globalization;
using System.Reflection;

namespace EnvDTE
{
	/// <summary>
	/// This enum lacks dbgRunMode, which EnvDTE defines as 3, so a debugger that is running but not
	/// stopped cannot be set up with this stub.
	/// </summary>
	public enum dbgDebugMode
	{
		dbgDesignMode = 1,
		dbgBreakMode = 2
	}

	/// <summary>
	/// The debugger, stopped in a program whose variables it was given, or not debugging.
	/// </summary>
	public class Debugger
	{
		private dbgDebugMode _currentMode;
		private IDictionary _variables;
		private bool _basic;

		/// <summary>
		/// The debugger evaluates in the language of the source file it is stopped in: VB for a .vb file, else C#.
		/// </summary>
		public Debugger(dbgDebugMode currentMode, IDictionary variables, string sourceFile)
		{
			_currentMode = currentMode;
			_variables = variables;
			_basic = sourceFile.ToLower().EndsWith(".vb");
		}

		public dbgDebugMode CurrentMode
		{
			get { return _currentMode; }
		}

		/// <summary>
		/// Evaluates C# casts "((T)x)" or, in VB, "ctype(x, T)", fields, properties and parameterless calls.
		/// </summary>
		public Expression GetExpression(string expressionText, bool useAutoExpandRules, int timeout)
		{
			// The useAutoExpandRules and timeout arguments are ignored in this stub, unlike Visual
			// Studio, which stops an evaluation after timeout milliseconds.
			try
			{
				return new Expression(expressionText, new Evaluator(expressionText, _variables, _basic).Evaluate());
			}
			catch (Exception e)
			{
				return Expression.Failure(expressionText, e);
			}
		}
	}

	/// <summary>
	/// An evaluated expression: its value as text and its members.
	/// </summary>
	public class Expression
	{
		/// <summary>
		/// The rows the Visual Studio 2003 watch window listed for a System.Exception, after its base node.
		/// </summary>
		private static readonly string[] ExceptionMembers = new string[] {
			"_className", "_COMPlusExceptionCode", "_exceptionMethod", "_exceptionMethodString", "_helpURL",
			"_HResult", "_innerException", "_message", "_remoteStackIndex", "_remoteStackTraceString", "_source",
			"_stackTrace", "_stackTraceString", "_xcode", "_xptrs",
			"HelpLink", "HResult", "InnerException", "Message", "Source", "StackTrace", "TargetSite" };

		private string _name;
		private object _value;
		private string _error;

		internal Expression(string name, object value)
		{
			_name = name;
			_value = value;
		}

		internal Expression(string name, string error)
		{
			_name = name;
			_error = "{error: " + error + "}";
		}

		public string Name
		{
			get { return _name; }
		}

		/// <summary>
		/// The value as the watch window shows it: "{Type.Name}" for an object, "{ }" for null,
		/// a quoted string, a plain number or bool, or a text holding "error:".
		/// </summary>
		public string Value
		{
			get
			{
				if (_error != null)
					return _error;
				if (_value == null)
					return "{ }";
				if (_value is string)
					return "\"" + ((string)_value).Replace("\"", "\\\"").Replace("\r\n", "\n").Replace("\n", "\\r\\n") + "\"";
				if (_value is bool)
					return (bool)_value ? "true" : "false";
				if (_value.GetType().IsPrimitive || _value is decimal)
					return Convert.ToString(_value, CultureInfo.InvariantCulture);
				return "{" + _value.GetType().FullName + "}";
			}
		}

		/// <summary>
		/// The members: for an exception the watch window's 23 rows, else the public properties.
		/// </summary>
		public Expressions DataMembers
		{
			get
			{
				ArrayList members = new ArrayList();
				if (_value is Exception)
				{
					members.Add(new Expression(typeof(Exception).FullName, _value));
					foreach (string member in ExceptionMembers)
						members.Add(Member(member));
				}
				else if (_value != null)
				{
					foreach (PropertyInfo property in _value.GetType().GetProperties())
					{
						if (property.GetIndexParameters().Length == 0)
							members.Add(Member(property.Name));
					}
				}
				return new Expressions(members);
			}
		}

		private Expression Member(string name)
		{
			try
			{
				return new Expression(name, Evaluator.Member(_value, name));
			}
			catch (Exception e)
			{
				return Failure(name, e);
			}
		}

		/// <summary>
		/// The expression whose evaluation failed: the failure of a called member, else the evaluator's.
		/// </summary>
		internal static Expression Failure(string name, Exception e)
		{
			return new Expression(name, (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	/// <summary>
	/// The members of an expression, numbered from 1.
	/// </summary>
	public class Expressions
	{
		private ArrayList _items;

		internal Expressions(ArrayList items)
		{
			_items = items;
		}

		public int Count
		{
			get { return _items.Count; }
		}

		public Expression Item(object index)
		{
			return (Expression)_items[Convert.ToInt32(index) - 1];
		}
	}

	/// <summary>
	/// Reads an expression and evaluates it against the variables.
	/// </summary>
	internal class Evaluator
	{
		private const BindingFlags InstanceMembers = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		private string _text;
		private int _position = 0;
		private IDictionary _variables;
		private bool _basic;

		public Evaluator(string text, IDictionary variables, bool basic)
		{
			_text = text;
			_variables = variables;
			_basic = basic;
		}

		public object Evaluate()
		{
			object value = Chain();
			if (Peek() != '\0')
				throw new ArgumentException("syntax error at '" + _text.Substring(_position) + "'");
			return value;
		}

		/// <summary>
		/// The field or property of that name on the value's runtime type, non-public ones too.
		/// </summary>
		public static object Member(object value, string name)
		{
			if (value == null)
				throw new NullReferenceException("'" + name + "' of a null reference");

			for (Type type = value.GetType(); type != null; type = type.BaseType)
			{
				FieldInfo field = type.GetField(name, InstanceMembers);
				if (field != null)
					return field.GetValue(value);
				foreach (PropertyInfo property in type.GetProperties(InstanceMembers))
				{
					if (property.Name == name && property.GetIndexParameters().Length == 0)
						return property.GetValue(value, null);
				}
			}
			throw new MissingMemberException("'" + name + "' is not a member of '" + value.GetType().FullName + "'");
		}

		private static object Call(object value, string name)
		{
			if (value == null)
				throw new NullReferenceException("'" + name + "()' of a null reference");

			for (Type type = value.GetType(); type != null; type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(name, InstanceMembers, null, Type.EmptyTypes, null);
				if (method != null)
					return method.Invoke(value, null);
			}
			throw new MissingMethodException("'" + name + "()' is not a method of '" + value.GetType().FullName + "'");
		}

		private static object Cast(object value, Type type)
		{
			if (value != null && !type.IsInstanceOfType(value))
				throw new InvalidCastException("cannot convert '" + value.GetType().FullName + "' to '" + type.FullName + "'");
			return value;
		}

		/// <summary>
		/// Resolves a type as the C# source would: the int and object keywords, full names, names in System.
		/// </summary>
		private static Type ResolveType(string name)
		{
			if (name == "int")
				return typeof(int);
			if (name == "object")
				return typeof(object);

			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type type = assembly.GetType(name);
				if (type == null)
					type = assembly.GetType("System." + name);
				if (type != null)
					return type;
			}
			throw new TypeLoadException("the type '" + name + "' is not defined");
		}

		// chain := primary ( '.' name [ '(' ')' ] )*
		private object Chain()
		{
			object value = Primary();
			while (Peek() == '.')
			{
				_position++;
				string name = Name();
				if (Peek() == '(')
				{
					Expect('(');
					Expect(')');
					value = Call(value, name);
				}
				else
					value = Member(value, name);
			}
			return value;
		}

		// primary := '(' [ '(' type ')' ] chain ')' | 'ctype' '(' chain ',' type ')' | variable; the cast in C#, ctype in VB
		private object Primary()
		{
			if (Peek() == '(')
			{
				_position++;
				Type castType = _basic ? null : CastType();
				object value = Chain();
				Expect(')');
				return castType == null ? value : Cast(value, castType);
			}

			string name = Name();
			if (_basic && String.Compare(name, "ctype", true) == 0 && Peek() == '(')
			{
				Expect('(');
				object value = Chain();
				Expect(',');
				Type castType = ResolveType(DottedName());
				Expect(')');
				return Cast(value, castType);
			}

			if (_variables == null || !_variables.Contains(name))
				throw new ArgumentException("identifier '" + name + "' out of scope");
			return _variables[name];
		}

		// Reads "(T)" where a cast stands; else reads nothing and gives null.
		private Type CastType()
		{
			int start = _position;
			if (Peek() == '(')
			{
				_position++;
				Peek();
				if (_position < _text.Length && IsNameChar(_text[_position]))
				{
					string name = DottedName();
					if (Peek() == ')')
					{
						_position++;
						char next = Peek();
						if (next == '(' || IsNameChar(next))
							return ResolveType(name);
					}
				}
			}
			_position = start;
			return null;
		}

		private string DottedName()
		{
			string name = Name();
			while (Peek() == '.')
			{
				_position++;
				name += "." + Name();
			}
			return name;
		}

		private string Name()
		{
			Peek();
			int start = _position;
			while (_position < _text.Length && IsNameChar(_text[_position]))
				_position++;
			if (start == _position)
				throw new ArgumentException("syntax error at '" + _text.Substring(start) + "'");
			return _text.Substring(start, _position - start);
		}

		private void Expect(char c)
		{
			if (Peek() != c)
				throw new ArgumentException("'" + c + "' expected in '" + _text + "'");
			_position++;
		}

		// Skips white space and gives the next character, or '\0' at the end.
		private char Peek()
		{
			while (_position < _text.Length && Char.IsWhiteSpace(_text[_position]))
				_position++;
			return _position < _text.Length ? _text[_position] : '\0';
		}

		private static bool IsNameChar(char c)
		{
			return Char.IsLetterOrDigit(c) || c == '_';
		}
	}
}
