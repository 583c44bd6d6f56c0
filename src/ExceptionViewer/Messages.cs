/*
 * Declares an empty class whose only member is a parameterless constructor.
 */
using System.Windows.Forms;
using EnvDTE;

namespace ExceptionViewer
{
	public class Messages
	{
		public Messages()
		{
		}
	}
}
