/*
 * A Windows Forms viewer that takes strings handed in by a caller (XML, an optional XSD schema,
 * exception text) or an XML file picked from the File menu, and shows them in nested tabs.
 * DisplayDataSet is the central path: it unescapes text with CleanString, loads a DataSet (with
 * the schema if it loads, otherwise by inference), fills the raw-text, indented-XML, schema and
 * tree panes, and through InitTables adds grid tabs. The other Display methods route through it or
 * write straight to one pane, then pick the main tab by index: 0 Object, 1 XML, 2 DataSet, 3
 * Exception Viewer, 4 Exception Text, 5 Errors. Load failures are appended to the error pane
 * instead of being thrown. ClearTabPages must run between loads, or grid tabs from earlier loads
 * stay beside the new ones.
 */
using System;
using System.IO;
using System.Data;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Collections.Generic;
using ExceptionViewer;

namespace QuaviVia.DataViewer
{
	[ToolboxBitmap(typeof(QuaviVia.DataViewer.DataViewer),"App.ico")]
	public class DataViewer : System.Windows.Forms.Form
	{
		

		private System.Windows.Forms.TabPage tabPage5;
		private System.Windows.Forms.TabPage tabPage6;
		private System.Windows.Forms.TabPage ToStringTab;
		private System.Windows.Forms.TabPage DataSet;
		private System.Windows.Forms.TabPage Xml;
		private System.Windows.Forms.TabControl MainTabControl;
		private System.Windows.Forms.TabControl XmlTabControl;
		private System.Windows.Forms.TabControl DataSetTabControl;
		private XmlVisualizer.UI.ScintillaControls.XmlScintillaBox xmlTxtBox;
		private System.Windows.Forms.TabPage ErrorTab;
		private System.Windows.Forms.TreeView XmlTreeView;
		private XmlVisualizer.UI.ScintillaControls.XmlScintillaBox schemaText;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuFileOpen;
		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.MenuItem menuItem1;
        public ExceptionControl ExceptionViewerCtl;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.TabPage SchemaTab;
		private XmlVisualizer.UI.ScintillaControls.XmlScintillaBox ErrorTxtBox;
		private XmlVisualizer.UI.ScintillaControls.XmlScintillaBox ExceptionTextBox;
		private System.Windows.Forms.TabPage SchemaTreeView;
		private System.Windows.Forms.TreeView SchemaTreeViewTree;
		/// <summary>
		/// Holds the DataSet built by the most recent DisplayDataSet call; each call replaces it.
		/// </summary>
		private System.Data.DataSet ds;
		private System.Windows.Forms.TabControl ObjecttabControl;
		private System.Windows.Forms.TabPage stringTab;
		private System.Windows.Forms.TextBox StringtextBox;
		private System.Windows.Forms.Panel panelMain;
		private System.Windows.Forms.OpenFileDialog ofdOpenFileDialog;
		private System.Windows.Forms.TabPage getType;
		private System.Windows.Forms.TextBox objectInfo;
		private System.Windows.Forms.MenuItem menuItemSaveAs;
		private System.Windows.Forms.MenuItem menuItemCopy;
		private System.Windows.Forms.MenuItem menuItemSelect;
		private System.Windows.Forms.MenuItem menuItemCompile;
		private System.Windows.Forms.MenuItem menuItemRegenerate;
		private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuItemAbout;
		private System.Windows.Forms.MenuItem menuItemSyntax;
		private System.Windows.Forms.ContextMenu rightClickMenu;
		private System.Windows.Forms.TabPage ExceptionViewTab;
		private System.Windows.Forms.TabPage CodeGen;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// All controls, menus and event wiring are built in InitializeComponent; the tab indices
		/// used by the Display methods depend on the order pages are added to MainTabControl there.
		/// </summary>
		public DataViewer()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DataViewer));
            this.ExceptionViewerCtl = new ExceptionViewer.ExceptionControl();
            this.MainTabControl = new System.Windows.Forms.TabControl();
            this.ToStringTab = new System.Windows.Forms.TabPage();
            this.ObjecttabControl = new System.Windows.Forms.TabControl();
            this.getType = new System.Windows.Forms.TabPage();
            this.objectInfo = new System.Windows.Forms.TextBox();
            this.stringTab = new System.Windows.Forms.TabPage();
            this.StringtextBox = new System.Windows.Forms.TextBox();
            this.Xml = new System.Windows.Forms.TabPage();
            this.XmlTabControl = new System.Windows.Forms.TabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.xmlTxtBox = new XmlVisualizer.UI.ScintillaControls.XmlScintillaBox();
            this.tabPage6 = new System.Windows.Forms.TabPage();
            this.XmlTreeView = new System.Windows.Forms.TreeView();
            this.DataSet = new System.Windows.Forms.TabPage();
            this.DataSetTabControl = new System.Windows.Forms.TabControl();
            this.SchemaTab = new System.Windows.Forms.TabPage();
            this.schemaText = new XmlVisualizer.UI.ScintillaControls.XmlScintillaBox();
            this.SchemaTreeView = new System.Windows.Forms.TabPage();
            this.SchemaTreeViewTree = new System.Windows.Forms.TreeView();
            this.ExceptionViewTab = new System.Windows.Forms.TabPage();
            this.CodeGen = new System.Windows.Forms.TabPage();
            this.ExceptionTextBox = new XmlVisualizer.UI.ScintillaControls.XmlScintillaBox();
            this.ErrorTab = new System.Windows.Forms.TabPage();
            this.ErrorTxtBox = new XmlVisualizer.UI.ScintillaControls.XmlScintillaBox();
            this.rightClickMenu = new System.Windows.Forms.ContextMenu();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.mnuFile = new System.Windows.Forms.MenuItem();
            this.mnuFileOpen = new System.Windows.Forms.MenuItem();
            this.menuItemSaveAs = new System.Windows.Forms.MenuItem();
            this.mnuFileExit = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.menuItemCopy = new System.Windows.Forms.MenuItem();
            this.menuItemSelect = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItemCompile = new System.Windows.Forms.MenuItem();
            this.menuItemSyntax = new System.Windows.Forms.MenuItem();
            this.menuItemRegenerate = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItemAbout = new System.Windows.Forms.MenuItem();
            this.panelMain = new System.Windows.Forms.Panel();
            this.ofdOpenFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.MainTabControl.SuspendLayout();
            this.ToStringTab.SuspendLayout();
            this.ObjecttabControl.SuspendLayout();
            this.getType.SuspendLayout();
            this.stringTab.SuspendLayout();
            this.Xml.SuspendLayout();
            this.XmlTabControl.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.tabPage6.SuspendLayout();
            this.DataSet.SuspendLayout();
            this.DataSetTabControl.SuspendLayout();
            this.SchemaTab.SuspendLayout();
            this.SchemaTreeView.SuspendLayout();
            this.CodeGen.SuspendLayout();
            this.ErrorTab.SuspendLayout();
            this.panelMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // ExceptionViewerCtl
            // 
            this.ExceptionViewerCtl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExceptionViewerCtl.Location = new System.Drawing.Point(0, 0);
            this.ExceptionViewerCtl.Name = "ExceptionViewerCtl";
            this.ExceptionViewerCtl.Size = new System.Drawing.Size(800, 400);
            this.ExceptionViewerCtl.TabIndex = 0;
            // 
            // MainTabControl
            // 
            this.MainTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MainTabControl.Controls.Add(this.ToStringTab);
            this.MainTabControl.Controls.Add(this.Xml);
            this.MainTabControl.Controls.Add(this.DataSet);
            this.MainTabControl.Controls.Add(this.ExceptionViewTab);
            this.MainTabControl.Controls.Add(this.CodeGen);
            this.MainTabControl.Controls.Add(this.ErrorTab);
            this.MainTabControl.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.MainTabControl.HotTrack = true;
            this.MainTabControl.ItemSize = new System.Drawing.Size(96, 18);
            this.MainTabControl.Location = new System.Drawing.Point(0, 0);
            this.MainTabControl.Name = "MainTabControl";
            this.MainTabControl.SelectedIndex = 0;
            this.MainTabControl.ShowToolTips = true;
            this.MainTabControl.Size = new System.Drawing.Size(808, 426);
            this.MainTabControl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.MainTabControl.TabIndex = 1;
            this.MainTabControl.SelectedIndexChanged += new System.EventHandler(this.MainTabControl_SelectedIndexChanged);
            // 
            // ToStringTab
            // 
            this.ToStringTab.BackColor = System.Drawing.SystemColors.Desktop;
            this.ToStringTab.Controls.Add(this.ObjecttabControl);
            this.ToStringTab.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.ToStringTab.ForeColor = System.Drawing.SystemColors.Desktop;
            this.ToStringTab.Location = new System.Drawing.Point(4, 22);
            this.ToStringTab.Name = "ToStringTab";
            this.ToStringTab.Size = new System.Drawing.Size(800, 400);
            this.ToStringTab.TabIndex = 0;
            this.ToStringTab.Text = "Object";
            // 
            // ObjecttabControl
            // 
            this.ObjecttabControl.Controls.Add(this.getType);
            this.ObjecttabControl.Controls.Add(this.stringTab);
            this.ObjecttabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ObjecttabControl.Location = new System.Drawing.Point(0, 0);
            this.ObjecttabControl.Name = "ObjecttabControl";
            this.ObjecttabControl.SelectedIndex = 0;
            this.ObjecttabControl.Size = new System.Drawing.Size(800, 400);
            this.ObjecttabControl.TabIndex = 0;
            // 
            // getType
            // 
            this.getType.Controls.Add(this.objectInfo);
            this.getType.Location = new System.Drawing.Point(4, 22);
            this.getType.Name = "getType";
            this.getType.Size = new System.Drawing.Size(792, 374);
            this.getType.TabIndex = 1;
            this.getType.Text = "Object Info";
            // 
            // objectInfo
            // 
            this.objectInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectInfo.Location = new System.Drawing.Point(0, 0);
            this.objectInfo.Multiline = true;
            this.objectInfo.Name = "objectInfo";
            this.objectInfo.Size = new System.Drawing.Size(792, 374);
            this.objectInfo.TabIndex = 0;
            this.objectInfo.Text = "";
            // 
            // stringTab
            // 
            this.stringTab.Controls.Add(this.StringtextBox);
            this.stringTab.Location = new System.Drawing.Point(4, 22);
            this.stringTab.Name = "stringTab";
            this.stringTab.Size = new System.Drawing.Size(792, 374);
            this.stringTab.TabIndex = 0;
            this.stringTab.Text = "ToString";
            // 
            // StringtextBox
            // 
            this.StringtextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.StringtextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.StringtextBox.Location = new System.Drawing.Point(0, 0);
            this.StringtextBox.Multiline = true;
            this.StringtextBox.Name = "StringtextBox";
            this.StringtextBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.StringtextBox.Size = new System.Drawing.Size(792, 374);
            this.StringtextBox.TabIndex = 0;
            this.StringtextBox.Text = "";
            // 
            // Xml
            // 
            this.Xml.BackColor = System.Drawing.SystemColors.Desktop;
            this.Xml.Controls.Add(this.XmlTabControl);
            this.Xml.Location = new System.Drawing.Point(4, 22);
            this.Xml.Name = "Xml";
            this.Xml.Size = new System.Drawing.Size(800, 400);
            this.Xml.TabIndex = 2;
            this.Xml.Text = "XML";
            // 
            // XmlTabControl
            // 
            this.XmlTabControl.Controls.Add(this.tabPage5);
            this.XmlTabControl.Controls.Add(this.tabPage6);
            this.XmlTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.XmlTabControl.Location = new System.Drawing.Point(0, 0);
            this.XmlTabControl.Name = "XmlTabControl";
            this.XmlTabControl.SelectedIndex = 0;
            this.XmlTabControl.Size = new System.Drawing.Size(800, 400);
            this.XmlTabControl.TabIndex = 0;
            this.XmlTabControl.SelectedIndexChanged += new System.EventHandler(this.XmlTabControl_SelectedIndexChanged);
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.xmlTxtBox);
            this.tabPage5.Location = new System.Drawing.Point(4, 22);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Size = new System.Drawing.Size(792, 374);
            this.tabPage5.TabIndex = 0;
            this.tabPage5.Text = "Xml";
            // 
            // xmlTxtBox
            // 
            this.xmlTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xmlTxtBox.LineNumbers = true;
            this.xmlTxtBox.Location = new System.Drawing.Point(0, 0);
            this.xmlTxtBox.Name = "xmlTxtBox";
            this.xmlTxtBox.Size = new System.Drawing.Size(792, 374);
            this.xmlTxtBox.TabIndex = 0;
            // 
            // tabPage6
            // 
            this.tabPage6.Controls.Add(this.XmlTreeView);
            this.tabPage6.Location = new System.Drawing.Point(4, 22);
            this.tabPage6.Name = "tabPage6";
            this.tabPage6.Size = new System.Drawing.Size(792, 374);
            this.tabPage6.TabIndex = 1;
            this.tabPage6.Text = "XmlTreeView";
            // 
            // XmlTreeView
            // 
            this.XmlTreeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.XmlTreeView.ImageIndex = -1;
            this.XmlTreeView.Location = new System.Drawing.Point(0, 0);
            this.XmlTreeView.Name = "XmlTreeView";
            this.XmlTreeView.SelectedImageIndex = -1;
            this.XmlTreeView.Size = new System.Drawing.Size(792, 374);
            this.XmlTreeView.TabIndex = 0;
            // 
            // DataSet
            // 
            this.DataSet.BackColor = System.Drawing.SystemColors.Desktop;
            this.DataSet.Controls.Add(this.DataSetTabControl);
            this.DataSet.Location = new System.Drawing.Point(4, 22);
            this.DataSet.Name = "DataSet";
            this.DataSet.Size = new System.Drawing.Size(800, 400);
            this.DataSet.TabIndex = 1;
            this.DataSet.Text = "DataSet";
            // 
            // DataSetTabControl
            // 
            this.DataSetTabControl.Controls.Add(this.SchemaTab);
            this.DataSetTabControl.Controls.Add(this.SchemaTreeView);
            this.DataSetTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataSetTabControl.HotTrack = true;
            this.DataSetTabControl.Location = new System.Drawing.Point(0, 0);
            this.DataSetTabControl.Multiline = true;
            this.DataSetTabControl.Name = "DataSetTabControl";
            this.DataSetTabControl.SelectedIndex = 0;
            this.DataSetTabControl.ShowToolTips = true;
            this.DataSetTabControl.Size = new System.Drawing.Size(800, 400);
            this.DataSetTabControl.SizeMode = System.Windows.Forms.TabSizeMode.FillToRight;
            this.DataSetTabControl.TabIndex = 0;
            // 
            // SchemaTab
            // 
            this.SchemaTab.Controls.Add(this.schemaText);
            this.SchemaTab.Location = new System.Drawing.Point(4, 22);
            this.SchemaTab.Name = "SchemaTab";
            this.SchemaTab.Size = new System.Drawing.Size(792, 374);
            this.SchemaTab.TabIndex = 0;
            this.SchemaTab.Text = "DS SCHEMA";
            // 
            // schemaText
            // 
            this.schemaText.Dock = System.Windows.Forms.DockStyle.Fill;
            this.schemaText.Location = new System.Drawing.Point(0, 0);
            this.schemaText.Name = "schemaText";
            this.schemaText.Size = new System.Drawing.Size(792, 374);
            this.schemaText.TabIndex = 0;
            this.schemaText.TextChanged += new System.EventHandler(this.schemaText_TextChanged);
            // 
            // SchemaTreeView
            // 
            this.SchemaTreeView.Controls.Add(this.SchemaTreeViewTree);
            this.SchemaTreeView.Location = new System.Drawing.Point(4, 22);
            this.SchemaTreeView.Name = "SchemaTreeView";
            this.SchemaTreeView.Size = new System.Drawing.Size(792, 374);
            this.SchemaTreeView.TabIndex = 2;
            this.SchemaTreeView.Text = "DSSCHEMA TREEVIEW";
            // 
            // SchemaTreeViewTree
            // 
            this.SchemaTreeViewTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.SchemaTreeViewTree.ImageIndex = -1;
            this.SchemaTreeViewTree.Location = new System.Drawing.Point(0, 0);
            this.SchemaTreeViewTree.Name = "SchemaTreeViewTree";
            this.SchemaTreeViewTree.SelectedImageIndex = -1;
            this.SchemaTreeViewTree.Size = new System.Drawing.Size(792, 374);
            this.SchemaTreeViewTree.TabIndex = 0;
            // 
            // ExceptionViewTab
            // 
            this.ExceptionViewTab.Controls.Add(this.ExceptionViewerCtl);
            this.ExceptionViewTab.Location = new System.Drawing.Point(4, 22);
            this.ExceptionViewTab.Name = "ExceptionViewTab";
            this.ExceptionViewTab.Size = new System.Drawing.Size(800, 400);
            this.ExceptionViewTab.TabIndex = 5;
            this.ExceptionViewTab.Text = "Exception Viewer";
            // 
            // CodeGen
            // 
            this.CodeGen.Controls.Add(this.ExceptionTextBox);
            this.CodeGen.Location = new System.Drawing.Point(4, 22);
            this.CodeGen.Name = "CodeGen";
            this.CodeGen.Size = new System.Drawing.Size(800, 400);
            this.CodeGen.TabIndex = 4;
            this.CodeGen.Text = "Exception Text";
            // 
            // ExceptionTextBox
            // 
            this.ExceptionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ExceptionTextBox.Location = new System.Drawing.Point(0, 0);
            this.ExceptionTextBox.Name = "ExceptionTextBox";
            this.ExceptionTextBox.Size = new System.Drawing.Size(800, 400);
            this.ExceptionTextBox.TabIndex = 0;
            // 
            // ErrorTab
            // 
            this.ErrorTab.BackColor = System.Drawing.SystemColors.Desktop;
            this.ErrorTab.Controls.Add(this.ErrorTxtBox);
            this.ErrorTab.Location = new System.Drawing.Point(4, 22);
            this.ErrorTab.Name = "ErrorTab";
            this.ErrorTab.Size = new System.Drawing.Size(800, 400);
            this.ErrorTab.TabIndex = 3;
            this.ErrorTab.Text = "DataViewer Errors";
            // 
            // ErrorTxtBox
            // 
            this.ErrorTxtBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ErrorTxtBox.Location = new System.Drawing.Point(0, 0);
            this.ErrorTxtBox.Name = "ErrorTxtBox";
            this.ErrorTxtBox.Size = new System.Drawing.Size(800, 400);
            this.ErrorTxtBox.TabIndex = 0;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.mnuFile,
                                                                                      this.menuItem6,
                                                                                      this.menuItem1,
                                                                                      this.menuItem2});
            // 
            // mnuFile
            // 
            this.mnuFile.Index = 0;
            this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.mnuFileOpen,
                                                                                    this.menuItemSaveAs,
                                                                                    this.mnuFileExit});
            this.mnuFile.Text = "File";
            // 
            // mnuFileOpen
            // 
            this.mnuFileOpen.Index = 0;
            this.mnuFileOpen.Text = "Open";
            this.mnuFileOpen.Click += new System.EventHandler(this.mnuFileOpen_Click);
            // 
            // menuItemSaveAs
            // 
            this.menuItemSaveAs.Enabled = false;
            this.menuItemSaveAs.Index = 1;
            this.menuItemSaveAs.Text = "Save As";
            this.menuItemSaveAs.Click += new System.EventHandler(this.menuItemSaveAs_Click);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Index = 2;
            this.mnuFileExit.Text = "Exit";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemCopy,
                                                                                      this.menuItemSelect});
            this.menuItem6.Text = "Edit";
            // 
            // menuItemCopy
            // 
            this.menuItemCopy.Enabled = false;
            this.menuItemCopy.Index = 0;
            this.menuItemCopy.Text = "Copy";
            this.menuItemCopy.Click += new System.EventHandler(this.menuItemCopy_Click);
            // 
            // menuItemSelect
            // 
            this.menuItemSelect.Enabled = false;
            this.menuItemSelect.Index = 1;
            this.menuItemSelect.Text = "Select All";
            this.menuItemSelect.Click += new System.EventHandler(this.menuItemSelect_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Enabled = false;
            this.menuItem1.Index = 2;
            this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemCompile,
                                                                                      this.menuItemSyntax,
                                                                                      this.menuItemRegenerate});
            this.menuItem1.Text = "Orchestration ";
            this.menuItem1.Visible = false;
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // menuItemCompile
            // 
            this.menuItemCompile.Enabled = false;
            this.menuItemCompile.Index = 0;
            this.menuItemCompile.Text = "Compile";
            this.menuItemCompile.Click += new System.EventHandler(this.menuItemCompile_Click);
            // 
            // menuItemSyntax
            // 
            this.menuItemSyntax.Enabled = false;
            this.menuItemSyntax.Index = 1;
            this.menuItemSyntax.Text = "CheckSyntax";
            this.menuItemSyntax.Click += new System.EventHandler(this.menuItem2_Click);
            // 
            // menuItemRegenerate
            // 
            this.menuItemRegenerate.Enabled = false;
            this.menuItemRegenerate.Index = 2;
            this.menuItemRegenerate.Text = "Regenerate";
            this.menuItemRegenerate.Click += new System.EventHandler(this.menuItem4_Click);
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 3;
            this.menuItem2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuItemAbout});
            this.menuItem2.Text = "Help";
            // 
            // menuItemAbout
            // 
            this.menuItemAbout.Index = 0;
            this.menuItemAbout.Text = "About QuickWatch";
            this.menuItemAbout.Click += new System.EventHandler(this.menuItemAbout_Click);
            // 
            // panelMain
            // 
            this.panelMain.Controls.Add(this.MainTabControl);
            this.panelMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMain.Location = new System.Drawing.Point(0, 0);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new System.Drawing.Size(808, 426);
            this.panelMain.TabIndex = 2;
            // 
            // ofdOpenFileDialog
            // 
            this.ofdOpenFileDialog.Filter = "Xml Files |*.xml";
            // 
            // DataViewer
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(808, 426);
            this.Controls.Add(this.panelMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.Name = "DataViewer";
            this.Text = "Enhanced QuickWatch ";
            this.Load += new System.EventHandler(this.DatasetWatchFrm_Load);
            this.MainTabControl.ResumeLayout(false);
            this.ToStringTab.ResumeLayout(false);
            this.ObjecttabControl.ResumeLayout(false);
            this.getType.ResumeLayout(false);
            this.stringTab.ResumeLayout(false);
            this.Xml.ResumeLayout(false);
            this.XmlTabControl.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.tabPage6.ResumeLayout(false);
            this.DataSet.ResumeLayout(false);
            this.DataSetTabControl.ResumeLayout(false);
            this.SchemaTab.ResumeLayout(false);
            this.SchemaTreeView.ResumeLayout(false);
            this.CodeGen.ResumeLayout(false);
            this.ErrorTab.ResumeLayout(false);
            this.panelMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

        private void DatasetWatchFrm_Load(object sender, System.EventArgs e)
        {

        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are released only on an explicit Dispose, not during
			// finalization.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		

		/// <summary>
		/// Switches to the DataSet tab, builds a new DataSet from xmlStr, and shows the text,
		/// schema, trees and table grids. An empty or null schemaStr makes the DataSet infer its
		/// schema, and the inferred schema is then shown. selectedTableName picks the grid tab to
		/// bring forward, and selectedRowID is the row to select in it, with -1 meaning none.
		/// </summary>
		public void DisplayDataSet(string xmlStr,string schemaStr, string selectedTableName,int selectedRowID)
		{
			this.MainTabControl.SelectedIndex = 2;
            ds = new DataSet("DATASET");
            if (xmlStr == null)
                ErrorTxtBox.Text += "XML String is null cannot display\n ";
            else
            {
                // Unescapes debugger-style text first; for example a value shown as "<a b=\"1\"/>"
                // with its outer quotes becomes <a b="1"/>.
                xmlStr = CleanString(xmlStr);
                StringReader strrXML = new StringReader(xmlStr);
                if (schemaStr != null && schemaStr != "")
                {


                    try
                    {
                        schemaStr = CleanString(schemaStr);
                        // Removes literal backslash escape sequences left in the schema text so
                        // they do not end up inside the schema markup.
                        schemaStr = schemaStr.Replace("\\r\\n", "");
                        schemaStr = schemaStr.Replace("\\t", "");
                        schemaStr = schemaStr.Replace("\\n", "");

                        StringReader strrSchema = new StringReader(schemaStr);
                        ds.ReadXmlSchema(strrSchema);
                        ds.ReadXml(strrXML);
                    }
                    catch (Exception exceptionVal)
                    {
                        // A schema that fails partway can leave tables half defined, so a fresh
                        // DataSet is used for the retry. A new StringReader is needed because
                        // strrXML may already have been read.
                        ds = new DataSet("DATASET");
                        this.ErrorTxtBox.Text += "\n\n==============Errors in Loading Schema ========\n";
                        this.ErrorTxtBox.Text += "Error Loading Schema !! Loading XML Without Schema. \n " + exceptionVal;
                        try
                        {
                            ds.ReadXml(new StringReader(xmlStr));
                        }
                        catch (Exception xmlException)
                        {
                            this.ErrorTxtBox.Text += "\nError Loading xml into dataset \n " + xmlException;
                        }


                    }
                }
                else
                {
                    try
                    {
                        ds.ReadXml(strrXML);
                    }
                    catch (Exception exceptionVal)
                    {

                        this.ErrorTxtBox.Text += "\n\n==============Errors in Loading xml into DataSet ========\n";
                        this.ErrorTxtBox.Text += "Error Loading xml into dataset \n " + exceptionVal;
                    }
                    finally
                    {
                        // Runs even when ReadXml fails, so the schema pane shows whatever schema
                        // the DataSet holds, inferred or empty.
                        schemaStr = ds.GetXmlSchema();
                    }
                }

                this.StringtextBox.Text = xmlStr;
                this.schemaText.Text = IndentXML(schemaStr);
                this.xmlTxtBox.Text = IndentXML(xmlStr);

                UpdateTreeView(this.XmlTreeView, xmlStr);
                UpdateTreeView(this.SchemaTreeViewTree, schemaStr);
                // InitTables is skipped for a DataSet with no tables, so the summary and relations
                // tabs appear only when at least one table was loaded.
                if (ds.Tables.Count > 0)
                {

                    try
                    {
                        InitTables(ds, selectedTableName, selectedRowID);
                    }
                    catch (Exception exceptionVal)
                    {
                        this.ErrorTxtBox.Text += "\n==============Errors in Initializing DataSet Tables========\n";
                        this.ErrorTxtBox.Text += exceptionVal.ToString();

                    }
                }
                else
                    this.ErrorTxtBox.Text += "This Dataset dos not have any tableS";

            }
		}
		/// <summary>
		/// Replaces the error pane's contents instead of appending to them, unlike the other error
		/// paths.
		/// </summary>
		public void DisplayDataViewerError(string error)
		{
			this.ErrorTxtBox.Text = "Error Parsing From Debugger \n";
			this.ErrorTxtBox.Text += error;
			
		}
		
		
		/// <summary>
		/// Clears every pane before loading. The XmlDocument round trip checks that the file parses
		/// before anything is shown, and a null XmlResolver keeps external resources from being
		/// fetched.
		/// </summary>
		public void DisplayXMLFile (string fileName)
		{
			try
			{
                ClearTabPages();
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(fileName);
				DisplayXmlDocument(doc.OuterXml);
				
			}
			catch(Exception exceptionVal)
			{
				this.ErrorTxtBox.Text += "\n==============Errors in Displaying File========\n";
				this.ErrorTxtBox.Text += exceptionVal.ToString();
			}
		}

		/// <summary>
		/// Calls DisplayDataSet with an empty schema so the DataSet infers one, then overrides its
		/// DataSet tab choice with the XML tab.
		/// </summary>
		public void DisplayXmlDocument(string xmlStr) 
		{
            DisplayDataSet(xmlStr, "", "", -1);
			this.MainTabControl.SelectedIndex = 1;
		}
		public void DisplaySpecialObject(string xmlStr) 
		{
			DisplayDataSet(xmlStr,"","",-1);
			this.MainTabControl.SelectedIndex = 1;
		}
		
		/// <summary>
		/// Parses the text as XML to decide how to show it: valid XML goes through
		/// DisplayXmlDocument, and anything that fails to parse is shown raw on the Object tab,
		/// with the parse error logged.
		/// </summary>
		public void DisplayUnknownObject(string xmlStr) 
		{
            try
            {
                if (xmlStr == null)
                {
                    ErrorTxtBox.Text += "XML String is null cannot display Object\n ";
                    return;
                }

                xmlStr = CleanString(xmlStr);
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.LoadXml(xmlStr);
                DisplayXmlDocument(xdoc.OuterXml);
                this.MainTabControl.SelectedIndex = 1;
            }
            catch (Exception exceptionVal)
            {
                this.ErrorTxtBox.Text += "\n==============Errors in Displaying File========\n";
                this.ErrorTxtBox.Text += exceptionVal.ToString();
                this.StringtextBox.Text = xmlStr;
                this.MainTabControl.SelectedIndex = 0;
            }
		}
		public void DisplayObjectType(string type)
		{
			this.objectInfo.Text = type;
		}
		/// <summary>
		/// A null exception is ignored and leaves the selected tab unchanged.
		/// </summary>
		public void DisplayExceptionInViewer(SerializableException exception) 
		{
			if (exception != null)
			{
                ExceptionViewerCtl.Show(exception, null, null);
				this.MainTabControl.SelectedIndex = 3;
			}
		}
		
        /// <summary>
        /// Writes the unescaped text to the ToString pane and the Exception Text pane only; it does
        /// not change the selected tab.
        /// </summary>
        public void DisplayException(string xmlStr)
        {
            if (xmlStr == null)
                ErrorTxtBox.Text += "XML String is null cannot display Exception\n ";
            else
            {
                xmlStr = CleanString(xmlStr);
                this.StringtextBox.Text = xmlStr;
                this.ExceptionTextBox.Text = xmlStr;
            }
        }
		
		/// <summary>
		/// Trim removes every leading and trailing double quote, not just one pair. Escaped CRLF
		/// pairs become real line breaks and escaped quotes become plain quotes, while other
		/// escapes stay as they are.
		/// </summary>
		private string CleanString(string xmlStr)
		{
            if (xmlStr == null)
                return null;
			xmlStr = xmlStr.Trim('"');
			xmlStr = xmlStr.Replace("\\r\\n","\r\n");
			xmlStr = xmlStr.Replace("\\\"","\"");
			return xmlStr;
		}
		
		/// <summary>
		/// Serializes obj with XmlSerializer and decodes the bytes as ASCII, so any non-ASCII
		/// character comes back as '?'. A null obj throws on GetType.
		/// </summary>
		private string XmlSerialization(object obj)
		{
			XmlSerializer ser = new XmlSerializer(obj.GetType());
			MemoryStream stream = new MemoryStream();
			ser.Serialize(stream,obj);
			byte[] byteStr = stream.ToArray();
			return System.Text.Encoding.ASCII.GetString(byteStr);
		}

		/// <summary>
		/// Parses xmlStr again on its own, so a tree can fail while the text panes still show. Such
		/// a failure is logged and leaves the old nodes in place, because Clear runs only after a
		/// successful parse.
		/// </summary>
		private void UpdateTreeView(TreeView tree, string xmlStr)
		{
			try 
			{
				XmlDocument xdoc = new XmlDocument();
				xdoc.XmlResolver = null;
				xdoc.LoadXml(xmlStr);
				tree.Nodes.Clear();
				FillTree(xdoc.DocumentElement, tree.Nodes);
			} 
			catch (Exception exceptionVal)
			{
				this.ErrorTxtBox.Text += "\n==============Errors in Tree View========\n";
				this.ErrorTxtBox.Text += exceptionVal.ToString();
			}

		}

		/// <summary>
		/// Text and CDATA nodes are skipped here because CreateTreeNodeFromXmlNode already shows an
		/// element's first value child under it.
		/// </summary>
		private void FillTree(XmlNode node, TreeNodeCollection parentnode)
		{
			if (node == null || node.NodeType == XmlNodeType.Text || node.NodeType == XmlNodeType.CDATA) 
				return;
			
			TreeNodeCollection n = AddNodeToTree(node, parentnode);
			
			foreach (XmlNode child in node.ChildNodes)
			{
				FillTree(child, n);
			}
		}
		
		/// <summary>
		/// Returns the new node's child collection so the recursion in FillTree nests children
		/// under it; the parent collection is returned only when no node was created.
		/// </summary>
		private TreeNodeCollection AddNodeToTree(XmlNode node, TreeNodeCollection parentnode)
		{
			TreeNode n = CreateTreeNodeFromXmlNode(node);
			
			if (n == null)
			{
				return parentnode;
			}

			if (parentnode != null)
				parentnode.Add(n);
			
			return n.Nodes;
		}

		/// <summary>
		/// Builds the label suffix for attributes; for id="1" and name="x" it returns "  &lt;&lt;
		/// id=1 || name=x  &gt;&gt;  ". A node with no attributes gets "".
		/// </summary>
		private string CreateAttributeList(XmlNode node)
		{
			if (node.Attributes == null || node.Attributes.Count == 0) 
				return "";
			
			string attrStr = "  <<  ";
			ArrayList attrList = new ArrayList();
			
			foreach (XmlAttribute att in node.Attributes)
				attrList.Add(att.Name + "=" + att.Value);

            attrStr += string.Join(" || ", (string[])attrList.ToArray(typeof(System.String))) + "  >>  ";
			return attrStr;
		}

		/// <summary>
		/// When the first child carries a value (such as element text), the label is name plus
		/// attributes and that value becomes a single child node. Only the first child's value is
		/// shown this way.
		/// </summary>
		private TreeNode CreateTreeNodeFromXmlNode(XmlNode node)
		{
			TreeNode ret = new TreeNode();
			if (node.HasChildNodes && node.FirstChild.Value != null)
			{
				ret = new TreeNode(node.Name + CreateAttributeList(node));
				TreeNode n = new TreeNode(node.FirstChild.Value);
				ret.Nodes.Add(n);
			}
			else
			{
				if (node.NodeType != XmlNodeType.CDATA)
					ret = new TreeNode(node.Name + CreateAttributeList(node));
			}

			return ret;
		}

		
		
		/// <summary>
		/// Adds the DATATABLES and DATARELATIONS summary tabs in that order, then one grid tab per
		/// table, sorted by tab text.
		/// </summary>
		private void InitTables(DataSet ds, string selectedTableName, int selectedRowID)
		{
			TabPage tab;
			EnhancedGrid grid;
            TabPage selectedTab =null;

			//now add a tab for the DataTables info!
			tab = new TabPage("DATATABLES( " + ds.Tables.Count + " )");
			grid = new EnhancedGrid();
			grid.Dock = DockStyle.Fill;
			grid.DataSource = DataTables(ds);
			SizeColumns(grid.grid);
			tab.Controls.Add(grid);
			//add the info tab to the tabs ......
			DataSetTabControl.TabPages.Add(tab);

			//now add a tab for the relationships info for the whole schema!
			tab = new TabPage("DATARELATIONS( " + ds.Relations.Count + " )");
			grid = new EnhancedGrid();
			grid.Dock = DockStyle.Fill;
			grid.DataSource = RelationshipsTable(ds);
			SizeColumns(grid.grid);
			tab.Controls.Add(grid);
			//add the relationships tab to the tabs ......
			DataSetTabControl.TabPages.Add(tab);


            System.Collections.SortedList sortedDataTables = new SortedList();
			
			for (int i = 0 ;i < ds.Tables.Count ; i++)
			{
				tab = new TabPage(ds.Tables[i].TableName +  " ( " + ds.Tables[i].Rows.Count.ToString() + " )");
				grid = new EnhancedGrid();
				grid.Dock = DockStyle.Fill;

                // Renames each column in the live DataSet to include its type, for example "Id"
                // becomes "Id (Int32) ", so later code sees the new names.
                foreach (DataColumn col in ds.Tables[i].Columns)
                    col.ColumnName = col.ColumnName + " (" + col.DataType.Name + ") ";

				grid.DataSource = ds.Tables[i];
				
				SizeColumns(grid.grid);

                if (ds.Tables[i].TableName == selectedTableName)
                {
                    selectedTab = tab;
                    // grid.grid.Select takes a row index, so selectedRowID is read as the
                    // zero-based position in the grid.
                    if (selectedRowID != -1)
                        grid.grid.Select(selectedRowID);
                }
				tab.Controls.Add(grid);
                // The tab text, such as "Orders ( 12 )", is the sort key. Two tables with the same
                // name and row count would give the same key, and the resulting ArgumentException
                // reaches DisplayDataSet's handler after the summary tabs are already added.
                sortedDataTables.Add(tab.Text, tab);
			}
            foreach (TabPage sortedTab in sortedDataTables.Values)
                DataSetTabControl.TabPages.Add(sortedTab);
			
            if (selectedTab != null)
                DataSetTabControl.SelectedTab= selectedTab;

		}
		
		/// <summary>
		/// Resets every pane and removes the grid tabs that InitTables added. Only the two designer
		/// pages, SchemaTab and SchemaTreeView, are kept.
		/// </summary>
		public void ClearTabPages()
		{
            ExceptionViewerCtl.ClearAll();
			ErrorTxtBox.Text  = "";
			objectInfo.Text = "";
			StringtextBox.Text="";
			xmlTxtBox.Text = "";
			if ( XmlTreeView.Nodes != null)
				XmlTreeView.Nodes.Clear();
			
			schemaText.Text = "";
			if (SchemaTreeViewTree.Nodes != null)
				SchemaTreeViewTree.Nodes.Clear();
			ExceptionTextBox.Text = "";
			ErrorTxtBox.Text= "";
			
			// Iterates over a copy because removing pages from the live collection while
			// enumerating it would break the loop.
			foreach (TabPage page in new ArrayList(DataSetTabControl.TabPages)) 
			{
				if (page.Name != null && page.Name != "SchemaTreeView" && page.Name != "SchemaTab")
					DataSetTabControl.TabPages.Remove(page);
				
			}

		}
		
		/// <summary>
		/// Builds the summary grid source: one row per table with its column, row, child-relation
		/// and parent-relation counts.
		/// </summary>
		private System.Data.DataTable DataTables(DataSet ds) 
		{
			System.Data.DataTable dt = new System.Data.DataTable();
			dt.Columns.Add(new DataColumn("Table Name"));
			dt.Columns.Add(new DataColumn("Number Of Columns"));
			dt.Columns.Add(new DataColumn("Number Of Rows"));
			dt.Columns.Add(new DataColumn("Number Of ChildRelations"));
			dt.Columns.Add(new DataColumn("Number Of ParentRelations"));

			DataRow row;
            foreach (DataTable tab in ds.Tables)
            {
                row = dt.NewRow();
                row[0] = tab.TableName;
                row[1] = tab.Columns.Count;
                row[2] = tab.Rows.Count;
                row[3] = tab.ChildRelations.Count;
                row[4] = tab.ParentRelations.Count;
                dt.Rows.Add(row);
            }
			return dt;
		}

		/// <summary>
		/// Builds the relations grid source. Only the first column of each relation's key is shown,
		/// so multi-column keys appear by their first column.
		/// </summary>
		private System.Data.DataTable RelationshipsTable(DataSet ds) 
		{
			System.Data.DataTable dt = new System.Data.DataTable();
			dt.Columns.Add(new DataColumn("Parent Table"));
			dt.Columns.Add(new DataColumn("Parent Column"));
			dt.Columns.Add(new DataColumn("Child Table"));
			dt.Columns.Add(new DataColumn("Child Column"));
			dt.Columns.Add(new DataColumn("Relation Name"));

			DataRow row;
            foreach (DataRelation rel in ds.Relations)
            {
                row = dt.NewRow();
                row[0] = rel.ParentTable.TableName;
                row[1] = rel.ParentColumns[0].ColumnName;
                row[2] = rel.ChildTable.TableName;
                row[3] = rel.ChildColumns[0].ColumnName;
                row[4] = rel.RelationName;
                dt.Rows.Add(row);
            }
			return dt;

		}
/// <summary>
/// Size the columns so that all text in the columns if visables
/// with out having to scroll. Max 200 pixels width
/// </summary>
/// <param name="grid"></param>
		private void SizeColumns(System.Windows.Forms.DataGrid grid)
		{
			// Each column gets the wider of its header and its widest cell under 200 pixels, plus
			// 5. For example, a header of 60 and cells of 40 and 250 give 65: the 250 cell is
			// ignored, while a header wider than 200 is still used. The style's MappingName must
			// match the table name for the grid to apply it.
			Graphics g = CreateGraphics();
			DataView dv=(DataView)grid.DataSource;
			DataGridTableStyle ts=new DataGridTableStyle();
			ts.MappingName=dv.Table.TableName;
			foreach (DataColumn dc in dv.Table.Columns)
			{
				int w=0;
				SizeF size= g.MeasureString(dc.ColumnName,grid.HeaderFont);
				if (size.Width>w) w=(int) size.Width;
				foreach (DataRow dr in dv.Table.Rows)
				{
					size=g.MeasureString(dr[dc.ColumnName].ToString(),grid.Font);
					if ((size.Width>w)&&(size.Width < 200)) w=(int)size.Width;
				}
				DataGridColumnStyle cs=new DataGridTextBoxColumn();
				cs.MappingName=dc.ColumnName;
				cs.HeaderText=dc.ColumnName;
				cs.Width=w+5;
				ts.GridColumnStyles.Add(cs);
				ts.AlternatingBackColor=grid.AlternatingBackColor;
				ts.BackColor=grid.BackColor;
				ts.ForeColor=grid.ForeColor;
				ts.GridLineColor=grid.GridLineColor;
				ts.GridLineStyle=grid.GridLineStyle;
				ts. HeaderBackColor=grid.HeaderBackColor;
				ts.HeaderFont=grid.HeaderFont;
				ts.HeaderForeColor=grid.HeaderForeColor;
				ts.LinkColor=grid.LinkColor;
				ts.SelectionBackColor=grid.SelectionBackColor;
				ts.SelectionForeColor=grid.SelectionForeColor;

			}
			// Earlier styles are removed so only this sizing applies.
			grid.TableStyles.Clear();
			grid.TableStyles.Add(ts);
			g.Dispose();

		}
		
		private void NotImplementedAlert()
		{
			MessageBox.Show("Not Implemented Yet.");
		}

		/// <summary>
		/// Re-indents XML by copying nodes one by one from a reader to an indented writer until the
		/// reader ends. Empty or null input returns "". On a parse error the error is logged and
		/// whatever the StringWriter already holds is returned.
		/// </summary>
		private string IndentXML(string xmlStr)
		{
            if (xmlStr == null || xmlStr == "")
                return "";
			StringWriter stringWriter = new StringWriter();
			try
			{
				XmlTextReader reader = new XmlTextReader( new StringReader(xmlStr)); 
				reader.XmlResolver = null;
				XmlTextWriter writer = new XmlTextWriter(stringWriter); 
				writer.Formatting = System.Xml.Formatting.Indented;
				while (!reader.EOF)
				{
					writer.WriteNode(reader,false);
				}
				writer.Close();
				reader.Close();
			}
			catch(Exception exceptionVal)
			{
				this.ErrorTxtBox.Text += "\n==============Errors Formatting XML ========\n";
				this.ErrorTxtBox.Text += exceptionVal.ToString();
			}
			return stringWriter.ToString();
		}

		private void contextMenu1_Popup(object sender, System.EventArgs e)
		{
		
		}

		private void schemaText_TextChanged(object sender, System.EventArgs e)
		{
		
		}

		/// <summary>
		/// The Orchestration menu and its items (Compile, CheckSyntax wired to menuItem2_Click,
		/// Regenerate wired to menuItem4_Click) are disabled and hidden in the designer; each
		/// handler only shows the not-implemented message.
		/// </summary>
		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			NotImplemented();
		}

		private void menuItem4_Click(object sender, System.EventArgs e)
		{
			NotImplemented();
		}

		private void mnuFileOpen_Click(object sender, System.EventArgs e)
		{
			if (ofdOpenFileDialog.ShowDialog() == DialogResult.OK)
				DisplayXMLFile(this.ofdOpenFileDialog.FileName);
		}

		/// <summary>
		/// Close ends this form, and Application.Exit then stops the message loop for every form in
		/// the process.
		/// </summary>
		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Close();
			Application.Exit();
		}

		private void MainTabControl_SelectedIndexChanged(object sender, System.EventArgs e)
		{
		
		}

		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			NotImplemented();
		}

		private void menuItemSaveAs_Click(object sender, System.EventArgs e)
		{
			NotImplemented();
		}
		
		/// <summary>
		/// Shared by the Save As, Copy, Select All and Orchestration handlers, all of whose menu
		/// items start disabled.
		/// </summary>
		private void NotImplemented()
		{
			MessageBox.Show("NOT IMPLEMENTED YET!!","Enhanced QuickWatch",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		/// <summary>
		/// Shows a fixed text listing the kinds of values the viewer supports.
		/// </summary>
		private void menuItemAbout_Click(object sender, System.EventArgs e)
		{
			string aboutStr = " Author : Soldavex Pelterel \r\n Current Types Supported : \r\n 1. DataSet     2.DataTable\r\n 3. DataRow     4.XML string \r\n 5. XmlDocument 6.ToXml() on objects\r\n 7. Exceptions  \r\n 8. ToString()on objects\r\n 9. Directly Load Xml Files .\t\t \r\n";
			MessageBox.Show(aboutStr,"Enhanced QuickWatch",MessageBoxButtons.OK,MessageBoxIcon.Error);
		}

		private void menuItemCopy_Click(object sender, System.EventArgs e)
		{
			NotImplemented();
		
		}

		private void menuItemSelect_Click(object sender, System.EventArgs e)
		{
			NotImplemented();
		}

		private void menuItemCompile_Click(object sender, System.EventArgs e)
		{
			NotImplemented();		
		}

        /// <summary>
        /// Shows the unhandled exception's text in a message box; with a null argument or exception
        /// the message carries no details.
        /// </summary>
        private void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show("Unhandled Exception In DataViewer . Ignoring Exception : " + ((e != null && e.Exception != null) ? e.Exception.ToString() : ""));
        }

        private void XmlTabControl_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

	}
}
