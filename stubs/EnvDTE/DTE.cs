// Stand-in for Visual Studio's automation model (EnvDTE), as an add-in sees it: commands and
// their bars, the editor's documents and selection, the solution's items and the debugger.
// Visual Studio can't run here; this keeps what the add-in calls, behaving as the host does.
using System;
using System.Collections;
using System.IO;
using Microsoft.Office.Core;

namespace EnvDTE
{
	public enum vsCommandStatus
	{
		vsCommandStatusSupported = 1,
		vsCommandStatusEnabled = 2
	}

	public enum vsCommandStatusTextWanted
	{
		vsCommandStatusTextWantedNone = 0
	}

	public enum vsCommandExecOption
	{
		vsCommandExecOptionDoDefault = 0
	}

	public enum dbgExceptionAction
	{
	}

	public class Constants
	{
		public const string vsViewKindPrimary = "{00000000-0000-0000-0000-000000000000}";
	}

	/// <summary>
	/// Implemented by an add-in whose commands the host queries and runs.
	/// </summary>
	public interface IDTCommandTarget
	{
		void QueryStatus(string commandName, vsCommandStatusTextWanted neededText, ref vsCommandStatus status, ref object commandText);
		void Exec(string commandName, vsCommandExecOption executeOption, ref object varIn, ref object varOut, ref bool handled);
	}

	/// <summary>
	/// The host application.
	/// </summary>
	public class _DTE
	{
		private Commands _commands = new Commands();
		private _CommandBars _commandBars = new _CommandBars(new string[] { "Tools", "Code Window" });
		private Debugger _debugger;
		private Solution _solution = new Solution();
		private Document _activeDocument = null;

		/// <summary>
		/// Raised each time the editor selects a line of the active document.
		/// </summary>
		public event EventHandler LineSelected;

		public _DTE(Debugger debugger)
		{
			_debugger = debugger;
		}

		public Commands Commands
		{
			get { return _commands; }
		}

		public _CommandBars CommandBars
		{
			get { return _commandBars; }
		}

		public Debugger Debugger
		{
			get { return _debugger; }
		}

		public Solution Solution
		{
			get { return _solution; }
		}

		public Document ActiveDocument
		{
			get { return _activeDocument; }
		}

		/// <summary>
		/// Runs a named command of the host; "File.OpenFile" opens the file in the editor.
		/// </summary>
		public void ExecuteCommand(string commandName, string commandArgs)
		{
			if (commandName != "File.OpenFile")
				throw new ArgumentException("Command \"" + commandName + "\" is not available.");

			Open(commandArgs);
		}

		/// <summary>
		/// Opens a file in the editor and makes it the active document.
		/// </summary>
		public Document Open(string fileName)
		{
			Document document = new Document(this, Path.GetFullPath(fileName), File.ReadAllText(fileName));
			_solution.Opened.Add(document);
			_activeDocument = document;
			return document;
		}

		internal void Activate(Document document)
		{
			_activeDocument = document;
		}

		internal void OnLineSelected()
		{
			if (LineSelected != null)
				LineSelected(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The object that represents a loaded add-in.
	/// </summary>
	public class AddIn
	{
		private string _progID;

		public AddIn(string progID)
		{
			_progID = progID;
		}

		public string ProgID
		{
			get { return _progID; }
		}
	}

	/// <summary>
	/// The host's named commands.
	/// </summary>
	public class Commands : IEnumerable
	{
		private ArrayList _commands = new ArrayList();

		/// <summary>
		/// Gives the command of that name; throws when there is none, as the host does.
		/// </summary>
		public Command Item(object index, int id)
		{
			foreach (Command command in _commands)
			{
				if (command.Name == (string)index)
					return command;
			}
			throw new ArgumentException("There is no command named " + index);
		}

		/// <summary>
		/// Registers the command "&lt;ProgID of the add-in&gt;.&lt;name&gt;".
		/// </summary>
		public Command AddNamedCommand(AddIn addInInstance, string name, string buttonText, string tooltip, bool msoButton, int bitmap, ref object[] contextUIGUIDs, int disableFlags)
		{
			Command command = new Command(addInInstance.ProgID + "." + name, buttonText);
			_commands.Add(command);
			return command;
		}

		public IEnumerator GetEnumerator()
		{
			return _commands.GetEnumerator();
		}
	}

	/// <summary>
	/// A named command, with its key bindings.
	/// </summary>
	public class Command
	{
		private string _name;
		private string _buttonText;
		private object _bindings = new object[0];

		internal Command(string name, string buttonText)
		{
			_name = name;
			_buttonText = buttonText;
		}

		public string Name
		{
			get { return _name; }
		}

		public object Bindings
		{
			get { return _bindings; }
			set { _bindings = value; }
		}

		/// <summary>
		/// Puts a control for this command on the bar, at the position given (1 is the first).
		/// </summary>
		public CommandBarControl AddControl(CommandBar owner, int position)
		{
			CommandBarControl control = new CommandBarControl(_buttonText, _name);
			owner.Controls.Insert(Math.Min(Math.Max(position - 1, 0), owner.Controls.Count), control);
			return control;
		}
	}

	/// <summary>
	/// A document open in the editor.
	/// </summary>
	public class Document
	{
		internal _DTE Dte;
		private string _fullName;
		private TextSelection _selection;

		internal Document(_DTE dte, string fullName, string text)
		{
			Dte = dte;
			_fullName = fullName;
			_selection = new TextSelection(dte, text);
		}

		public string FullName
		{
			get { return _fullName; }
		}

		public object Selection
		{
			get { return _selection; }
		}
	}

	/// <summary>
	/// The caret and selection of a document: from the anchor to the active point.
	/// </summary>
	public class TextSelection
	{
		private _DTE _dte;
		private string _text;
		private int _anchor = 0;
		private int _active = 0;

		internal TextSelection(_DTE dte, string text)
		{
			_dte = dte;
			_text = text;
		}

		public string Text
		{
			get { return _text.Substring(Math.Min(_anchor, _active), Math.Abs(_active - _anchor)); }
		}

		/// <summary>
		/// The 1-based line where the selection starts.
		/// </summary>
		public int TopLine
		{
			get { return CountLines(Math.Min(_anchor, _active)); }
		}

		public void WordRight(bool extend, int count)
		{
			for (int i = 0; i < Math.Max(count, 1); i++)
			{
				if (_active < _text.Length && !Char.IsWhiteSpace(_text[_active]))
				{
					int kind = WordKind(_text[_active]);
					while (_active < _text.Length && !Char.IsWhiteSpace(_text[_active]) && WordKind(_text[_active]) == kind)
						_active++;
				}
				while (_active < _text.Length && Char.IsWhiteSpace(_text[_active]))
					_active++;
			}
			Move(extend);
		}

		public void WordLeft(bool extend, int count)
		{
			for (int i = 0; i < Math.Max(count, 1); i++)
			{
				while (_active > 0 && Char.IsWhiteSpace(_text[_active - 1]))
					_active--;
				if (_active > 0)
				{
					int kind = WordKind(_text[_active - 1]);
					while (_active > 0 && !Char.IsWhiteSpace(_text[_active - 1]) && WordKind(_text[_active - 1]) == kind)
						_active--;
				}
			}
			Move(extend);
		}

		public void StartOfDocument(bool extend)
		{
			_active = 0;
			Move(extend);
		}

		/// <summary>
		/// Moves to the 1-based line and character offset; an offset past the line's end stops at its end.
		/// </summary>
		public void MoveToLineAndOffset(int line, int offset, bool extend)
		{
			int start = LineStart(line);
			_active = Math.Min(start + Math.Max(offset - 1, 0), LineEnd(start));
			Move(extend);
		}

		/// <summary>
		/// Selects the whole line of the active point, with its line break.
		/// </summary>
		public void SelectLine()
		{
			int line = CountLines(_active);
			_anchor = LineStart(line);
			_active = LineStart(line + 1);
			_dte.OnLineSelected();
		}

		private void Move(bool extend)
		{
			if (!extend)
				_anchor = _active;
		}

		private static int WordKind(char c)
		{
			return Char.IsLetterOrDigit(c) || c == '_' ? 1 : 2;
		}

		private int CountLines(int position)
		{
			int line = 1;
			for (int i = 0; i < position; i++)
			{
				if (_text[i] == '\n')
					line++;
			}
			return line;
		}

		private int LineStart(int line)
		{
			int position = 0;
			for (int current = 1; current < line; current++)
			{
				int lineBreak = _text.IndexOf('\n', position);
				if (lineBreak < 0)
					return _text.Length;
				position = lineBreak + 1;
			}
			return position;
		}

		private int LineEnd(int start)
		{
			int end = start;
			while (end < _text.Length && _text[end] != '\r' && _text[end] != '\n')
				end++;
			return end;
		}
	}

	/// <summary>
	/// The open solution; its items are the files opened in the editor.
	/// </summary>
	public class Solution
	{
		internal ArrayList Opened = new ArrayList();

		public ProjectItem FindProjectItem(string fileName)
		{
			foreach (Document document in Opened)
			{
				if (document.FullName == Path.GetFullPath(fileName))
					return new ProjectItem(document);
			}
			return null;
		}
	}

	/// <summary>
	/// A file of the solution.
	/// </summary>
	public class ProjectItem
	{
		private Document _document;

		internal ProjectItem(Document document)
		{
			_document = document;
		}

		public Window Open(string viewKind)
		{
			return new Window(_document);
		}
	}

	/// <summary>
	/// An editor window.
	/// </summary>
	public class Window
	{
		private Document _document;

		internal Window(Document document)
		{
			_document = document;
		}

		public void Activate()
		{
			_document.Dte.Activate(_document);
		}
	}
}
