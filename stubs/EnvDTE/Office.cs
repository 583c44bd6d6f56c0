// Stand-in for the Office command bars (Microsoft.Office.Core) that Visual Studio's menus are
// made of. A bar holds the controls that commands put on it; nothing is drawn.
using System;
using System.Collections;

namespace Microsoft.Office.Core
{
	/// <summary>
	/// The host's command bars, found by name.
	/// </summary>
	public class _CommandBars : IEnumerable
	{
		private ArrayList _bars = new ArrayList();

		public _CommandBars(string[] names)
		{
			foreach (string name in names)
				_bars.Add(new CommandBar(name));
		}

		public CommandBar this[object index]
		{
			get
			{
				foreach (CommandBar bar in _bars)
				{
					if (bar.Name == (string)index)
						return bar;
				}
				throw new ArgumentException("No command bar named " + index);
			}
		}

		public IEnumerator GetEnumerator()
		{
			return _bars.GetEnumerator();
		}
	}

	/// <summary>
	/// A menu or toolbar, with the controls put on it.
	/// </summary>
	public class CommandBar
	{
		private string _name;
		private ArrayList _controls = new ArrayList();

		public CommandBar(string name)
		{
			_name = name;
		}

		public string Name
		{
			get { return _name; }
		}

		public ArrayList Controls
		{
			get { return _controls; }
		}
	}

	/// <summary>
	/// A control on a command bar: its caption, and in Parameter the name of the command it runs.
	/// </summary>
	public class CommandBarControl
	{
		private string _caption;
		private string _parameter;

		public CommandBarControl(string caption, string parameter)
		{
			_caption = caption;
			_parameter = parameter;
		}

		public string Caption
		{
			get { return _caption; }
		}

		public string Parameter
		{
			get { return _parameter; }
		}
	}
}
