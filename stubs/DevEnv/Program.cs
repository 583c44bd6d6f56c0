// Stand-in for Visual Studio (devenv.exe), which can't run here: it does the host's part for the
// add-in and no more. It makes the host's automation objects, loads DebugViewer.Connect, lists the
// commands the add-in registered, queries and runs its command as the Tools menu would, keeps a
// message loop while the viewer window is open, and prints each place the editor is taken to.
using System;
using System.Collections;
using System.Windows.Forms;
using EnvDTE;
using Extensibility;
using Microsoft.Office.Core;

namespace DevEnv
{
	public class Program
	{
		/// <summary>
		/// DevEnv &lt;source .cs or .vb&gt; &lt;data .xml&gt; [&lt;line&gt; &lt;column&gt; [&lt;end column&gt;]]:
		/// with a caret or a selection the debugger is stopped, without it is not debugging.
		/// </summary>
		[STAThread]
		public static int Main(string[] args)
		{
			if (args.Length != 2 && args.Length != 4 && args.Length != 5)
			{
				Console.Error.WriteLine("usage: DevEnv <source .cs or .vb> <data .xml> [<line> <column> [<end column>]]");
				return 2;
			}

			bool debugging = args.Length > 2;
			Debugger debugger = new Debugger(debugging ? dbgDebugMode.dbgBreakMode : dbgDebugMode.dbgDesignMode, Debugged.Variables(args[1]), args[0]);
			_DTE dte = new _DTE(debugger);
			dte.LineSelected += new EventHandler(dte_LineSelected);

			TextSelection selection = (TextSelection)dte.Open(args[0]).Selection;
			if (debugging)
			{
				int line = int.Parse(args[2]);
				selection.MoveToLineAndOffset(line, int.Parse(args[3]), false);
				if (args.Length > 4)
					selection.MoveToLineAndOffset(line, int.Parse(args[4]), true);
			}

			DebugViewer.Connect connect = new DebugViewer.Connect();
			Array custom = new object[0];
			connect.OnConnection(dte, ext_ConnectMode.ext_cm_AfterStartup, new AddIn("DebugViewer.Connect"), ref custom);

			foreach (Command command in dte.Commands)
			{
				Console.WriteLine("Command " + command.Name);
				foreach (CommandBar bar in dte.CommandBars)
				{
					foreach (CommandBarControl control in bar.Controls)
					{
						if (control.Parameter == command.Name)
							Console.WriteLine("  on " + bar.Name + ": " + control.Caption);
					}
				}
				foreach (object binding in (object[])command.Bindings)
					Console.WriteLine("  bound to " + binding);
			}

			vsCommandStatus status = 0;
			object commandText = null;
			connect.QueryStatus("DebugViewer.Connect.DebugViewer", vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref commandText);
			Console.WriteLine("Status: supported " + ((status & vsCommandStatus.vsCommandStatusSupported) != 0)
				+ ", enabled " + ((status & vsCommandStatus.vsCommandStatusEnabled) != 0));

			object varIn = null;
			object varOut = null;
			bool handled = false;
			connect.Exec("DebugViewer.Connect.DebugViewer", vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);

			if (Application.OpenForms.Count > 0)
				Application.Run(Application.OpenForms[0]);
			return 0;
		}

		private static void dte_LineSelected(object sender, EventArgs e)
		{
			Document document = ((_DTE)sender).ActiveDocument;
			TextSelection selection = (TextSelection)document.Selection;
			Console.WriteLine("Editor at " + document.FullName + ", line " + selection.TopLine + ": " + selection.Text.Trim());
		}
	}
}
