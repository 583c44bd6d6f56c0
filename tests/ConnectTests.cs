/*
 * Drives the add-in the way the host would and checks what its viewer then shows. Start builds a
 * host around a debugger that holds the variables read from People.xml, opens a source document,
 * places the caret on a named variable and connects the add-in. Exec then runs the add-in's one
 * command and takes the viewer it opened out of a private field. The small readers below fetch
 * private controls of that viewer through Reflect, so renaming any of those fields breaks them.
 * Start keeps the host in _dte, and later steps of the same test read it from there.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using DebugViewer;
using DevEnv;
using EnvDTE;
using ExceptionViewer;
using Extensibility;
using Microsoft.Office.Core;
using QuaviVia.DataViewer;
using XmlVisualizer.UI.ScintillaControls;
using Xunit;

namespace EnhancedQuickWatch.Tests
{
	public class ConnectTests
	{
		/// <summary>
		/// The name expected as the only registered command; it is also the name passed to Exec and
		/// QueryStatus.
		/// </summary>
		private const string CommandName = "DebugViewer.Connect.DebugViewer";

		/// <summary>
		/// Host built by the last Start call on this instance; a test that needs it after Start
		/// must use the same instance.
		/// </summary>
		private _DTE _dte;

		/// <summary>
		/// Sample files are read from the test output folder, so the build must copy them there.
		/// </summary>
		private static string Sample(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
		}

		/// <summary>
		/// Loads the add-in as the host does, with the document open and, when a variable is named,
		/// the debugger stopped and the caret in that variable's name (or the name selected).
		/// </summary>
		private Connect Start(string document, string variable, bool select)
		{
			// A named variable means the debugger is stopped at a break; without one it stays in
			// design mode and no caret is placed.
			bool debugging = variable != null;
			_dte = new _DTE(new Debugger(debugging ? dbgDebugMode.dbgBreakMode : dbgDebugMode.dbgDesignMode, Debugged.Variables(Sample("People.xml")), document));
			TextSelection selection = (TextSelection)_dte.Open(Sample(document)).Selection;
			if (debugging)
			{
				string[] lines = File.ReadAllLines(Sample(document));
				// The name must stand between two spaces on some line; if no line has it,
				// FindIndex gives -1 and lines[-1] throws.
				int line = Array.FindIndex(lines, delegate(string text) { return text.Contains(" " + variable + " "); });
				// Adding 2 skips the leading space and turns the 0-based index into a 1-based
				// column: in "DataRow row = ..." with no indent the match is at 7, so column is 9,
				// the letter r.
				int column = lines[line].IndexOf(" " + variable + " ") + 2;
				// Lines are 1-based as well. Without a selection the caret goes one past the first
				// letter, inside the name; with a selection it starts on the first letter.
				selection.MoveToLineAndOffset(line + 1, select ? column : column + 1, false);
				// The second move extends the selection, so for "row" at column 9 it runs from 9
				// to 12 and covers the whole name.
				if (select)
					selection.MoveToLineAndOffset(line + 1, column + variable.Length, true);
			}

			Connect connect = new Connect();
			// An empty custom array, passed by ref as the interface requires.
			Array custom = new object[0];
			// The add-in is connected only after the document and caret are in place.
			connect.OnConnection(_dte, ext_ConnectMode.ext_cm_AfterStartup, new AddIn("DebugViewer.Connect"), ref custom);
			return connect;
		}

		private static DataViewer Exec(Connect connect)
		{
			object varIn = null;
			object varOut = null;
			bool handled = false;
			// The handled flag and the out value are not checked; the result is read from the
			// viewer instead.
			connect.Exec(CommandName, vsCommandExecOption.vsCommandExecOptionDoDefault, ref varIn, ref varOut, ref handled);
			// The command keeps its viewer in this private field, and reading it is how the tests
			// see what was shown.
			return Reflect.Field<DataViewer>(connect, "_DatasetWatchFrm");
		}

		private static DataViewer Exec(string variable)
		{
			// A fresh instance gives each run its own host, since this static method has no _dte
			// of its own.
			return Exec(new ConnectTests().Start("Debugged.cs", variable, false));
		}

		private static string Box(DataViewer viewer, string name)
		{
			return Reflect.Field<XmlScintillaBox>(viewer, name).Text;
		}

		private static string Text(DataViewer viewer, string name)
		{
			return Reflect.Field<TextBox>(viewer, name).Text;
		}

		private static int MainTab(DataViewer viewer)
		{
			return Reflect.Field<TabControl>(viewer, "MainTabControl").SelectedIndex;
		}

		private static TabPage DataSetTab(DataViewer viewer)
		{
			return Reflect.Field<TabControl>(viewer, "DataSetTabControl").SelectedTab;
		}

		private static TreeNodeCollection Chain(DataViewer viewer)
		{
			return Reflect.Field<TreeView>(viewer.ExceptionViewerCtl, "chainTree").Nodes;
		}

		[Fact]
		public void OnConnectionRegistersTheCommandOnBothBarsWithItsKeyOnceAndQueryStatusEnablesIt()
		{
			Connect connect = Start("Debugged.cs", null, false);
			Array custom = new object[0];
			// Connects a second time, now as at startup; the single command, single binding and
			// one control per bar checked below show that the repeat adds no duplicates.
			connect.OnConnection(_dte, ext_ConnectMode.ext_cm_Startup, new AddIn("DebugViewer.Connect"), ref custom);

			ArrayList names = new ArrayList();
			foreach (Command registered in _dte.Commands)
				names.Add(registered.Name);
			Assert.Equal(new object[] { CommandName }, names.ToArray());
			Command command = _dte.Commands.Item(CommandName, 0);
			// Exactly one key binding is expected.
			Assert.Equal(new object[] { "Windows Forms Designer::alt+x+z" }, (object[])command.Bindings);
			foreach (string bar in new string[] { "Tools", "Code Window" })
			{
				CommandBarControl control = (CommandBarControl)Assert.Single(_dte.CommandBars[bar].Controls);
				Assert.Equal("Enhanced QuickWatch", control.Caption);
				Assert.Equal(CommandName, control.Parameter);
			}

			vsCommandStatus status = 0;
			object commandText = null;
			connect.QueryStatus(CommandName, vsCommandStatusTextWanted.vsCommandStatusTextWantedNone, ref status, ref commandText);
			// The status starts at 0, so the expected value is exactly the two flags QueryStatus
			// sets.
			Assert.Equal(vsCommandStatus.vsCommandStatusSupported | vsCommandStatus.vsCommandStatusEnabled, status);
		}

		[Fact]
		public void ExecWhileNotDebuggingShowsTheEmptyViewer()
		{
			Exec("summary");
			DataViewer viewer = Exec((string)null);

			Assert.True(viewer.Visible);
			Assert.Equal("", Text(viewer, "objectInfo"));
			Assert.Equal("", Text(viewer, "StringtextBox"));
			// Only the two schema tabs are left when nothing is shown, the same two that survive
			// ClearTabPages in the viewer tests.
			Assert.Equal(2, Reflect.Field<TabControl>(viewer, "DataSetTabControl").TabPages.Count);
		}

		[Theory]
		[InlineData("dataSet", "System.Data.DataSet")]
		[InlineData("typedDataSet", "DevEnv.TypedDataSet")]
		public void ExecOnADataSetShowsItInTheDataSetAndXmlTabs(string variable, string type)
		{
			DataViewer viewer = Exec(variable);

			// Data sets land on main tab 2; the later tests expect exceptions on 3, XML on 1 and
			// plain text on 0.
			Assert.Equal(2, MainTab(viewer));
			Assert.Contains("<Name>Ada Lovelace</Name>", Box(viewer, "xmlTxtBox"));
			Assert.Contains("Zoë Émile", Box(viewer, "xmlTxtBox"));
			Assert.Contains("xs:schema", Box(viewer, "schemaText"));
			// Six tabs: the two schema tabs, the tables tab, the relations tab and one grid tab
			// for each of the two tables in the sample.
			Assert.Equal(6, Reflect.Field<TabControl>(viewer, "DataSetTabControl").TabPages.Count);
			// objectInfo joins the variable name and its type, with the type in braces.
			Assert.Equal("Variable Name : " + variable + " <<==>> Type : {" + type + "}", Text(viewer, "objectInfo"));
			Assert.Equal("", Box(viewer, "ErrorTxtBox"));
		}

		[Theory]
		[InlineData("Debugged.cs", "table")]
		[InlineData("Debugged.cs", "row")]
		[InlineData("Debugged.vb", "row")]
		public void ExecOnATableOrARowShowsItsDataSetWithItsTableSelected(string document, string variable)
		{
			DataViewer viewer = Exec(new ConnectTests().Start(document, variable, false));

			// The tab text is the table name and its row count; the table is selected whether the
			// table itself or one of its rows was named, in the C# and in the VB document.
			Assert.Equal("Person ( 3 )", DataSetTab(viewer).Text);
			if (variable == "row")
				Assert.True(((EnhancedGrid)DataSetTab(viewer).Controls[0]).grid.IsSelected(0));
			Assert.Contains("<City>Teignmouth</City>", Box(viewer, "xmlTxtBox"));
			// Only the prefix is compared, so both the DataTable and the DataRow type match.
			Assert.StartsWith("Variable Name : " + variable + " <<==>> Type : {System.Data.Data", Text(viewer, "objectInfo"));
		}

		[Fact]
		public void ExecOnAnExceptionShowsItsTextAndItsChain()
		{
			DataViewer viewer = Exec("exception");

			// Exceptions open main tab 3.
			Assert.Equal(3, MainTab(viewer));
			Assert.StartsWith("System.ApplicationException: Half of the data file is no document", Box(viewer, "ExceptionTextBox"));
			// Two nodes: the outer exception and its one inner XmlException.
			Assert.Equal(2, Chain(viewer).Count);
			Assert.Equal("ApplicationException : Half of the data file is no document", Chain(viewer)[0].Text);
			Assert.StartsWith("XmlException : ", Chain(viewer)[1].Text);
		}

		[Theory]
		[InlineData("Debugged.cs", "document")]
		[InlineData("Debugged.cs", "special")]
		[InlineData("Debugged.vb", "special")]
		public void ExecOnAnXmlDocumentOrTheSpecialObjectShowsItsXml(string document, string variable)
		{
			DataViewer viewer = Exec(new ConnectTests().Start(document, variable, false));

			// An XML document and the special object share tab 1, and the tree's root node is the
			// document element.
			Assert.Equal(1, MainTab(viewer));
			Assert.Contains("<Name>Charles Babbage</Name>", Box(viewer, "xmlTxtBox"));
			Assert.Equal("People", Reflect.Field<TreeView>(viewer, "XmlTreeView").Nodes[0].Text);
		}

		[Fact]
		public void ExecOnAnotherObjectShowsToXmlWhenItIsXmlElseToString()
		{
			DataViewer viewer = Exec("report");
			// This object's text is XML, so it is shown as XML on tab 1; the next one has plain
			// text and lands on tab 0 with the XML box left empty.
			Assert.Equal("<Report table=\"Person\" rows=\"3\" />", Box(viewer, "xmlTxtBox"));
			Assert.Equal(1, MainTab(viewer));

			viewer = Exec("summary");
			Assert.Equal("2 tables, 1 relations", Text(viewer, "StringtextBox"));
			Assert.Equal("", Box(viewer, "xmlTxtBox"));
			Assert.Equal(0, MainTab(viewer));
		}

		[Fact]
		public void ExecTakesTheSelectedNameForObjectInfo()
		{
			// Passing true selects the whole name instead of leaving the caret inside it, and
			// objectInfo must still carry that name.
			DataViewer viewer = Exec(new ConnectTests().Start("Debugged.cs", "summary", true));

			Assert.Equal("Variable Name : summary <<==>> Type : {DevEnv.Summary}", Text(viewer, "objectInfo"));
		}

		[Fact]
		public void DoubleClickedFrameTakesTheEditorToThatFileAndLine()
		{
			// Starts in the VB file, so the move to the C# file below shows up in ActiveDocument.
			Connect connect = Start("Debugged.vb", null, false);
			DataViewer viewer = Exec(connect);
			ArrayList lines = new ArrayList();
			// Each time the host selects a line, records the file name, the top line and the
			// trimmed selected text.
			_dte.LineSelected += delegate(object sender, EventArgs e)
			{
				TextSelection selection = (TextSelection)_dte.ActiveDocument.Selection;
				lines.Add(Path.GetFileName(_dte.ActiveDocument.FullName) + ":" + selection.TopLine + ":" + selection.Text.Trim());
			};
			SerializableException exception = new SerializableException();
			exception.StackTrace = "   at DevEnv.Debugged.Variables() in " + Sample("Debugged.cs") + ":line 22\r\n"
				+ "  at DevEnv.Debugged.Variables () [0x00001] in " + Sample("Debugged.cs") + ":25\n"
				+ "   at Db.Open() in C:\\nowhere\\Db.cs:line 3";
			viewer.ExceptionViewerCtl.Show(exception, null, null);
			TreeView tree = Reflect.Field<TreeView>(viewer.ExceptionViewerCtl, "chainTree");

			foreach (TreeNode frame in tree.Nodes[0].Nodes)
			{
				tree.SelectedNode = frame;
				// OnDoubleClick is protected, so it is called through Reflect to act as a user's
				// double-click.
				Reflect.Call(tree, "OnDoubleClick", EventArgs.Empty);
			}

			// Only the first two frames select a line, and each selection covers the whole source
			// line; the frame with the missing file adds nothing.
			Assert.Equal(new object[] { "Debugged.cs:22:DataRow row = table.Rows[0];", "Debugged.cs:25:string xmlText = File.ReadAllText(dataFile);" }, lines.ToArray());
			Assert.Equal(Sample("Debugged.cs"), _dte.ActiveDocument.FullName);
		}

		[Fact]
		public void BuildExceptionFromExpressionReadsTheChainUpToTenDeepAndRefusesFewMembers()
		{
			Start("Debugged.cs", null, false);
			// Reads the exception variable through a debugger expression into a copy that keeps
			// its type names, message, trace and inner chain.
			SerializableException built = SerializableException.BuildExceptionFromExpression(_dte.Debugger.GetExpression("((Exception)exception)", true, -1), 0);

			Assert.Equal("System.ApplicationException", built.FullName);
			Assert.Equal("ApplicationException", built.Name);
			Assert.Equal("Half of the data file is no document", built.Message);
			Assert.Contains("Fail", built.StackTrace);
			Assert.Equal("System.Xml.XmlException", built.InnerException.FullName);
			// The sample chain is two deep, so the inner copy has no inner exception.
			Assert.Null(built.InnerException.InnerException);

			Exception deep = null;
			// Built innermost first, so the outermost exception is "level 1" and the innermost
			// "level 12".
			for (int depth = 12; depth > 0; depth--)
				deep = new Exception("level " + depth, deep);
			Hashtable variables = new Hashtable();
			variables["deep"] = deep;
			built = SerializableException.BuildExceptionFromExpression(new Debugger(dbgDebugMode.dbgBreakMode, variables, "Debugged.cs").GetExpression("((Exception)deep)", true, -1), 0);
			// Nine steps from level 1 reach level 10; after ten real levels the copy ends in a
			// node named MaxCount10Reached, which itself has no inner exception.
			for (int depth = 1; depth < 10; depth++)
				built = built.InnerException;
			Assert.Equal("level 10", built.Message);
			Assert.Equal("MaxCount10Reached", built.InnerException.Name);
			Assert.Null(built.InnerException.InnerException);

			// A string variable lacks the members of an exception, so building from it throws
			// ApplicationException.
			Assert.Throws<ApplicationException>(delegate { SerializableException.BuildExceptionFromExpression(_dte.Debugger.GetExpression("xmlText", true, -1), 0); });
		}
	}
}
