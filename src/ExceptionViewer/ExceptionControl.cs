using System;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

namespace ExceptionViewer
{
	/// <summary>
	/// Shows a chain of exceptions, outermost first, each with its type, message, stack frames
	/// and the hint that a hints document gives for its type. A double-clicked stack frame that
	/// names a source location is handed to GoToSourceCode(file, line) of HighLightObject.
	/// </summary>
	public class ExceptionControl : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.TreeView chainTree;
		private System.Windows.Forms.TextBox detailsText;
		private System.Windows.Forms.Splitter splitter;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The object whose GoToSourceCode(string file, string line) is called for a double-clicked frame.
		/// </summary>
		public object HighLightObject = null;

		public ExceptionControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.chainTree = new System.Windows.Forms.TreeView();
			this.splitter = new System.Windows.Forms.Splitter();
			this.detailsText = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// chainTree
			// 
			this.chainTree.Dock = System.Windows.Forms.DockStyle.Fill;
			this.chainTree.HideSelection = false;
			this.chainTree.Location = new System.Drawing.Point(0, 0);
			this.chainTree.Name = "chainTree";
			this.chainTree.Size = new System.Drawing.Size(600, 237);
			this.chainTree.TabIndex = 0;
			this.chainTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.chainTree_AfterSelect);
			this.chainTree.DoubleClick += new System.EventHandler(this.chainTree_DoubleClick);
			// 
			// splitter
			// 
			this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.splitter.Location = new System.Drawing.Point(0, 237);
			this.splitter.Name = "splitter";
			this.splitter.Size = new System.Drawing.Size(600, 3);
			this.splitter.TabIndex = 1;
			this.splitter.TabStop = false;
			// 
			// detailsText
			// 
			this.detailsText.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.detailsText.Location = new System.Drawing.Point(0, 240);
			this.detailsText.Multiline = true;
			this.detailsText.Name = "detailsText";
			this.detailsText.ReadOnly = true;
			this.detailsText.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.detailsText.Size = new System.Drawing.Size(600, 110);
			this.detailsText.TabIndex = 2;
			this.detailsText.Text = "";
			// 
			// ExceptionControl
			// 
			this.Controls.Add(this.chainTree);
			this.Controls.Add(this.splitter);
			this.Controls.Add(this.detailsText);
			this.Name = "ExceptionControl";
			this.Size = new System.Drawing.Size(600, 350);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shows the chain of the exception, outermost first.
		/// </summary>
		/// <param name="exception">The outermost exception.</param>
		/// <param name="messages">Messages for the viewer; null for none.</param>
		/// <param name="hints">The hints, one element for each exception type; null for none.</param>
		public void Show(SerializableException exception, Messages messages, XmlDocument hints)
		{
			ClearAll();

			for (SerializableException current = exception; current != null; current = current.InnerException)
			{
				TreeNode exceptionNode = new TreeNode(current.Name + " : " + current.Message);
				exceptionNode.Tag = current;

				string hint = FindHint(hints, current);
				if (hint != null)
					exceptionNode.Nodes.Add(new TreeNode("Hint : " + hint));

				if (current.StackTrace != null)
				{
					// Splitting on '\n' and trimming also removes the '\r' of Windows line ends.
					// Blank frames are dropped.
					foreach (string frame in current.StackTrace.Split('\n'))
					{
						if (frame.Trim() != String.Empty)
							exceptionNode.Nodes.Add(new TreeNode(frame.Trim()));
					}
				}

				chainTree.Nodes.Add(exceptionNode);
			}

			chainTree.ExpandAll();
			if (chainTree.Nodes.Count > 0)
				chainTree.SelectedNode = chainTree.Nodes[0];
		}

		/// <summary>
		/// Empties all that is shown.
		/// </summary>
		public void ClearAll()
		{
			chainTree.Nodes.Clear();
			detailsText.Text = String.Empty;
		}

		/// <summary>
		/// Gives the text of the hint for the exception's type, or null when the hints name none.
		/// </summary>
		private string FindHint(XmlDocument hints, SerializableException exception)
		{
			if (hints == null || hints.DocumentElement == null)
				return null;

			foreach (XmlNode hint in hints.DocumentElement.ChildNodes)
			{
				// The first hint whose type attribute equals either the full or the short type
				// name wins.
				if (hint.Attributes != null && hint.Attributes["type"] != null
					&& (hint.Attributes["type"].Value == exception.FullName || hint.Attributes["type"].Value == exception.Name))
					return hint.InnerText.Trim();
			}

			return null;
		}

		private void chainTree_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// Hint and frame nodes carry no Tag, so their parent exception node supplies the
			// details. The tree is only two levels deep.
			TreeNode exceptionNode = e.Node.Parent == null ? e.Node : e.Node.Parent;
			SerializableException exception = (SerializableException)exceptionNode.Tag;

			string details = "Type : " + exception.FullName + "\r\nMessage : " + exception.Message;
			// Show always adds the hint as the first child, which is what this check relies on.
			if (exceptionNode.Nodes.Count > 0 && exceptionNode.Nodes[0].Text.StartsWith("Hint : "))
				details += "\r\n" + exceptionNode.Nodes[0].Text;

			detailsText.Text = details;
		}

		private void chainTree_DoubleClick(object sender, System.EventArgs e)
		{
			TreeNode frameNode = chainTree.SelectedNode;
			if (HighLightObject == null || frameNode == null || frameNode.Parent == null)
				return;

			// .NET writes " in <file>:line <n>", Mono " in <file>:<n>".
			string frame = frameNode.Text;
			int inIndex = frame.LastIndexOf(" in ");
			if (inIndex < 0)
				return;

			string file = frame.Substring(inIndex + 4);
			int colonIndex = file.LastIndexOf(':');
			// Frames such as "<filename unknown>" have no usable location.
			if (colonIndex < 0 || file.StartsWith("<"))
				return;

			string line = file.Substring(colonIndex + 1).Trim();
			if (line.StartsWith("line "))
				line = line.Substring(5);
			// Only a line made entirely of digits is passed on.
			if (line == String.Empty || line.Trim("0123456789".ToCharArray()) != String.Empty)
				return;

			// The method is looked up by name and signature so that any host object can serve.
			// When the object lacks it, nothing happens.
			MethodInfo goToSourceCode = HighLightObject.GetType().GetMethod("GoToSourceCode", new Type[] { typeof(string), typeof(string) });
			if (goToSourceCode != null)
				goToSourceCode.Invoke(HighLightObject, new object[] { file, line });
		}
	}
}
