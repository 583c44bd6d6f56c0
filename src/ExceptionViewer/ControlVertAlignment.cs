/*
 * Declares the three vertical placements Top, Center and Bottom as enum values.
 */
using System.Windows.Forms;
using EnvDTE;

namespace ExceptionViewer
{
	public enum ControlVertAlignment
	{
		Top,
		Center,
		Bottom
	}
}
