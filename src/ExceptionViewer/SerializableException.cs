/*
 * Copies exception details into a plain object with public fields, taken either from a live
 * Exception or from a debugger Expression. The expression builder reads its data members at fixed
 * offsets from the end of the member list. Both builders recurse through inner exceptions and link
 * each level through InnerException. The expression path stops after ten levels and passes quoted
 * values through CleanString.
 */
using System;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using EnvDTE;

namespace ExceptionViewer
{
	public class SerializableException
	{
		public SerializableException InnerException = null;
		public string StackTrace = String.Empty;
		public string FullName = String.Empty;
		public string Name = String.Empty;
		public string Message = String.Empty;

		public SerializableException()
		{
		}

		/// <summary>
		/// Recurses down the InnerException chain, so the result holds one object per nesting
		/// level.
		/// </summary>
		public static SerializableException FromException(Exception exc)
		{
			SerializableException serializableException = new SerializableException();

			serializableException.FullName = exc.GetType().FullName;
			serializableException.Name = exc.GetType().Name;
			serializableException.Message = exc.Message;
			serializableException.StackTrace = exc.StackTrace;

			if (exc.InnerException!=null)
				serializableException.InnerException = FromException(exc.InnerException);

			return serializableException;
		}

		public static SerializableException BuildExceptionFromExpression(Expression exprException, int exceptionCount)
		{
			exceptionCount++;

			SerializableException serializableException = new SerializableException();

			// The count rises before this check, so levels one to ten are built and the eleventh
			// call returns this placeholder instead of recursing.
			if (exceptionCount > 10)
			{
				serializableException.Name = "MaxCount10Reached";
				serializableException.Message = "Max Count Of Exceptions In Viewer 10 Reached. This Is not a valid stack trace";
				return serializableException;
			}

			int numberOfDataOnException = exprException.DataMembers.Count;
			// Positions count back from the end: with 25 members, the full name is read at 3, the
			// stack trace at 24, the message at 22 and the inner exception at 21.
			if (numberOfDataOnException < 22)
			    throw new ApplicationException(String.Format("Number of properties of the exception less than 22 . count = {0}",numberOfDataOnException));

			string fullName = String.Empty;
			string fullNameExceptionStr = exprException.DataMembers.Item(numberOfDataOnException - 22).Value;
			fullName = fullNameExceptionStr.Trim(new char[] { '{', '}' });
			serializableException.StackTrace = CleanString(exprException.DataMembers.Item(numberOfDataOnException - 1).Value);
			serializableException.Message = CleanString(exprException.DataMembers.Item(numberOfDataOnException - 3).Value);
			serializableException.FullName = fullName;
			
			// The last dot-separated segment becomes Name, so System.IO.IOException gives
			// IOException.
			string[] names = fullName.Split(new char[]{'.'});
			serializableException.Name = names[names.Length-1];

			string innerException = exprException.DataMembers.Item(numberOfDataOnException - 4).Value;
			// An empty or brace-only value means there is no inner exception; otherwise that
			// member is recursed into with the running count.
			if (innerException != null && innerException != String.Empty && innerException != "{ }" && innerException != "{}")
				serializableException.InnerException = BuildExceptionFromExpression(exprException.DataMembers.Item(numberOfDataOnException - 4), exceptionCount);

			return serializableException;
		}

		/// <summary>
		/// Null passes through unchanged; otherwise surrounding quotes and @" pairs are removed,
		/// and the escaped \r\n and \" sequences become real characters.
		/// </summary>
		public static string CleanString(string xmlStr)
		{
			if (xmlStr == null) return null;
			StringBuilder retBuilder = new StringBuilder();
			retBuilder.Append(xmlStr.Trim(new char[] { '"' }));
			retBuilder.Replace(@"@""", "");
			retBuilder.Replace(@"\r\n", "\r\n");
			retBuilder.Replace(@"\""", "\"");

			return retBuilder.ToString();
		}
	}
}
