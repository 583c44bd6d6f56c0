/*
 * Checks the exception control on its own. It turns a chain of copied exceptions into a tree,
 * outermost first, with stack frames and type hints as children, and hands a double-clicked frame
 * that has a location to the object set as HighLightObject. Chain builds a two-level chain whose
 * traces mix .NET and Mono frame formats. The tests also cover copying a live exception, unquoting
 * debugger strings and the demo program staying up.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using ExceptionViewer;
using Xunit;

namespace EnhancedQuickWatch.Tests
{
	public class ExceptionViewerTests
	{
		/// <summary>
		/// Stands where the add-in does: takes the GoToSourceCode calls.
		/// </summary>
		public class SourceTarget
		{
			/// <summary>
			/// Each call is recorded as "file|line".
			/// </summary>
			public ArrayList Calls = new ArrayList();

			public void GoToSourceCode(string file, string line)
			{
				Calls.Add(file + "|" + line);
			}
		}

		private static SerializableException Chain()
		{
			SerializableException inner = new SerializableException();
			inner.Name = "ArgumentException";
			inner.FullName = "System.ArgumentException";
			inner.Message = "Bad connection string";
			// .NET frames joined by "\r\n"; the second frame has no location.
			inner.StackTrace = "   at Db.Open() in C:\\src\\Db.cs:line 12\r\n   at Db.Main()";
			SerializableException outer = new SerializableException();
			outer.Name = "Exception";
			outer.FullName = "System.Exception";
			outer.Message = "First Nesting";
			// Mono frames joined by "\n"; the second frame has no file path.
			outer.StackTrace = "  at App.Run () [0x00001] in /src/App.cs:7\n  at App.Start () [0x00000] in <3f2a>:0";
			outer.InnerException = inner;
			return outer;
		}

		private static ExceptionControl Shown(Form form)
		{
			ExceptionControl control = new ExceptionControl();
			form.Controls.Add(control);
			form.Show();
			return control;
		}

		private static XmlDocument Hints()
		{
			XmlDocument hints = new XmlDocument();
			hints.LoadXml("<Hints><Hint type=\"System.ArgumentException\">Check the string</Hint></Hints>");
			return hints;
		}

		[Fact]
		public void DemoStartsAndStaysUpWithItsHints()
		{
			string demo = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExceptionViewerDemo.exe");
			Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExceptionViewerDemo_Hints.xml")));
			// Runs the demo under mono; the test passes only if it is still running after 4
			// seconds, and it is then killed.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + demo + "\"");
			start.UseShellExecute = false;
			using (Process process = Process.Start(start))
			{
				bool ended = process.WaitForExit(4000);
				if (!ended)
					process.Kill();
				Assert.False(ended, "the demo ended by itself");
			}
		}

		[Fact]
		public void ShowListsTheChainOutermostFirstWithFramesAndHintsByType()
		{
			using (Form form = new Form())
			{
				ExceptionControl control = Shown(form);
				control.Show(Chain(), null, Hints());
				TreeView tree = Reflect.Field<TreeView>(control, "chainTree");

				Assert.Equal(2, tree.Nodes.Count);
				Assert.Equal("Exception : First Nesting", tree.Nodes[0].Text);
				Assert.Equal(2, tree.Nodes[0].Nodes.Count);
				// Frame text is shown without its leading spaces.
				Assert.Equal("at App.Run () [0x00001] in /src/App.cs:7", tree.Nodes[0].Nodes[0].Text);
				Assert.Equal("ArgumentException : Bad connection string", tree.Nodes[1].Text);
				// A hint matching the exception's full type becomes that node's first child, so
				// the frames follow it and Db.Main sits at index 2.
				Assert.Equal("Hint : Check the string", tree.Nodes[1].Nodes[0].Text);
				Assert.Equal("at Db.Main()", tree.Nodes[1].Nodes[2].Text);
				Assert.Contains("System.Exception", Reflect.Field<TextBox>(control, "detailsText").Text);

				tree.SelectedNode = tree.Nodes[1].Nodes[1];
				// Selecting a node fills the details with type, message and hint, joined by
				// "\r\n".
				Assert.Equal("Type : System.ArgumentException\r\nMessage : Bad connection string\r\nHint : Check the string", Reflect.Field<TextBox>(control, "detailsText").Text);

				control.Show(Chain(), null, null);
				// Showing again without hints rebuilds the tree rather than adding to it, so the
				// inner node has only its two frames.
				Assert.Equal(2, tree.Nodes[1].Nodes.Count);

				control.ClearAll();
				Assert.Empty(tree.Nodes);
				Assert.Equal("", Reflect.Field<TextBox>(control, "detailsText").Text);
			}
		}

		[Fact]
		public void DoubleClickedFrameWithALocationGoesToSourceCode()
		{
			using (Form form = new Form())
			{
				ExceptionControl control = Shown(form);
				SourceTarget target = new SourceTarget();
				control.Show(Chain(), null, null);
				TreeView tree = Reflect.Field<TreeView>(control, "chainTree");

				tree.SelectedNode = tree.Nodes[0].Nodes[0];
				Reflect.Call(tree, "OnDoubleClick", EventArgs.Empty);
				// No HighLightObject is set yet, so the double-click reaches nothing.
				Assert.Empty(target.Calls);

				control.HighLightObject = target;
				foreach (TreeNode frame in new TreeNode[] { tree.Nodes[0].Nodes[0], tree.Nodes[0].Nodes[1], tree.Nodes[1].Nodes[0], tree.Nodes[1].Nodes[1] })
				{
					tree.SelectedNode = frame;
					Reflect.Call(tree, "OnDoubleClick", EventArgs.Empty);
				}

				// Only the two frames with a file and a line call GoToSourceCode; the file keeps
				// its line suffix while the line number is also passed alone.
				Assert.Equal(new object[] { "/src/App.cs:7|7", "C:\\src\\Db.cs:line 12|12" }, target.Calls.ToArray());
			}
		}

		[Fact]
		public void FromExceptionCopiesTheLiveChain()
		{
			Exception live;
			try
			{
				throw new InvalidOperationException("outer", new FormatException("inner"));
			}
			catch (Exception e)
			{
				live = e;
			}

			// The exception was thrown and caught, so it has a stack trace to copy, and that trace
			// names this test method.
			SerializableException copy = SerializableException.FromException(live);

			Assert.Equal("System.InvalidOperationException", copy.FullName);
			Assert.Equal("InvalidOperationException", copy.Name);
			Assert.Equal("outer", copy.Message);
			Assert.Contains("FromExceptionCopiesTheLiveChain", copy.StackTrace);
			Assert.Equal("FormatException", copy.InnerException.Name);
			Assert.Null(copy.InnerException.InnerException);
		}

		[Fact]
		public void CleanStringUnquotesADebuggerString()
		{
			// The outer quotes go, and escaped quotes and \r\n become the real characters; null
			// stays null.
			Assert.Equal("<a b=\"1\">\r\n</a>", SerializableException.CleanString("\"<a b=\\\"1\\\">\\r\\n</a>\""));
			Assert.Null(SerializableException.CleanString(null));
		}
	}
}
