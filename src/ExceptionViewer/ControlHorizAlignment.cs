/*
 * Declares the three horizontal placements Left, Center and Right as enum values.
 */
using System.Windows.Forms;
using EnvDTE;

namespace ExceptionViewer
{
	public enum ControlHorizAlignment
	{
		Left,
		Center,
		Right
	}
}
