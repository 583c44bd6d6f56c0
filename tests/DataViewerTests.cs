/*
 * Checks the viewer form and its grid directly, without the add-in. DisplayXMLFile, DisplayDataSet
 * and DisplayUnknownObject fill the same private tabs and boxes, which are read back through
 * Reflect, and ClearTabPages resets them between calls while keeping the two schema tabs. The grid
 * test follows the FilterChanged counts through a sequence of clicks on the filter buttons.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Windows.Forms;
using QuaviVia.DataViewer;
using XmlVisualizer.UI.ScintillaControls;
using Xunit;

namespace EnhancedQuickWatch.Tests
{
	public class DataViewerTests
	{
		private static string People
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "People.xml"); }
		}

		private static string Box(DataViewer viewer, string name)
		{
			return Reflect.Field<XmlScintillaBox>(viewer, name).Text;
		}

		private static string TabTexts(DataViewer viewer)
		{
			// Each caption is followed by a bar, so no tabs give "" and two tabs give "A|B|".
			string texts = "";
			foreach (TabPage page in Reflect.Field<TabControl>(viewer, "DataSetTabControl").TabPages)
				texts += page.Text + "|";
			return texts;
		}

		[Fact]
		public void WindowOpensWithItsIconAndFileExitClosesIt()
		{
			DataViewer viewer = new DataViewer();
			viewer.Show();

			// The window carries the 16-pixel icon.
			Assert.Equal(16, viewer.Icon.Width);

			Reflect.Field<MenuItem>(viewer, "mnuFileExit").PerformClick();
			// File Exit both closes and disposes the form.
			Assert.True(viewer.IsDisposed);
		}

		[Fact]
		public void DisplayXmlFileShowsTextTreesSchemaAndAGridPerTable()
		{
			using (DataViewer viewer = new DataViewer())
			{
				viewer.DisplayXMLFile(People);

				Assert.Contains("<Name>Ada Lovelace</Name>", Box(viewer, "xmlTxtBox"));
				// The shown text is re-indented by two spaces per level and begins with a UTF-8
				// declaration.
				Assert.StartsWith("<?xml version=\"1.0\" encoding=\"utf-8\"?>" + Environment.NewLine + "<People>" + Environment.NewLine + "  <Person>", Box(viewer, "xmlTxtBox"));
				Assert.Contains("xs:schema", Box(viewer, "schemaText"));
				Assert.Equal("People", Reflect.Field<TreeView>(viewer, "XmlTreeView").Nodes[0].Text);
				Assert.StartsWith("xs:schema", Reflect.Field<TreeView>(viewer, "SchemaTreeViewTree").Nodes[0].Text);
				// Two fixed schema tabs, a tables tab and a relations tab with their counts, then
				// one tab per table with its row count.
				Assert.Equal("DS SCHEMA|DSSCHEMA TREEVIEW|DATATABLES( 2 )|DATARELATIONS( 1 )|Person ( 3 )|Phone ( 3 )|", TabTexts(viewer));
				Assert.Equal("", Box(viewer, "ErrorTxtBox"));

				// Clearing drops the data tabs and empties the text and the tree but keeps the two
				// schema tabs.
				viewer.ClearTabPages();
				Assert.Equal("DS SCHEMA|DSSCHEMA TREEVIEW|", TabTexts(viewer));
				Assert.Equal("", Box(viewer, "xmlTxtBox"));
				Assert.Empty(Reflect.Field<TreeView>(viewer, "XmlTreeView").Nodes);
			}
		}

		[Fact]
		public void FileThatIsNotWellFormedGoesToTheErrorsTab()
		{
			string broken = Path.GetTempFileName();
			// Person is never closed, so the file cannot be read as XML.
			File.WriteAllText(broken, "<People><Person></People>");
			using (DataViewer viewer = new DataViewer())
			{
				viewer.DisplayXMLFile(broken);

				Assert.Contains("Errors in Displaying File", Box(viewer, "ErrorTxtBox"));
				// A failed read adds no data tabs.
				Assert.Equal("DS SCHEMA|DSSCHEMA TREEVIEW|", TabTexts(viewer));
			}
			File.Delete(broken);
		}

		[Fact]
		public void DisplayDataSetWithASchemaTypesTheColumnsAndSelectsTheTable()
		{
			DataSet people = new DataSet();
			people.ReadXml(People);
			using (DataViewer viewer = new DataViewer())
			{
				// The named table's tab is the one selected.
				viewer.DisplayDataSet(people.GetXml(), people.GetXmlSchema(), "Phone", 0);

				TabControl tabs = Reflect.Field<TabControl>(viewer, "DataSetTabControl");
				Assert.Equal("Phone ( 3 )", tabs.SelectedTab.Text);
				EnhancedGrid grid = (EnhancedGrid)tabs.SelectedTab.Controls[0];
				// With a schema given, each column caption gains its type in brackets and a
				// trailing space.
				Assert.Equal("Number (String) ", grid.DataSource.Columns[0].ColumnName);
				Assert.Equal(2, Reflect.Field<TabControl>(viewer, "MainTabControl").SelectedIndex);
				Assert.Equal("", Box(viewer, "ErrorTxtBox"));

				viewer.ClearTabPages();
				// A cut-off schema cannot be used; the data is still loaded without it and a note
				// goes to the error box.
				viewer.DisplayDataSet(people.GetXml(), "<xs:schema", "Phone", 0);
				Assert.Equal("Phone ( 3 )", tabs.SelectedTab.Text);
				Assert.Contains("Loading XML Without Schema", Box(viewer, "ErrorTxtBox"));
			}
		}

		[Fact]
		public void DisplayUnknownObjectShowsXmlInTheXmlTabsAndPlainTextAsIs()
		{
			using (DataViewer viewer = new DataViewer())
			{
				// The argument has the form of a debugger string, quoted with escaped inner
				// quotes, and both are removed before the text is shown.
				viewer.DisplayUnknownObject("\"<Report rows=\\\"2\\\" />\"");
				Assert.Equal("<Report rows=\"2\" />", Box(viewer, "xmlTxtBox"));
				// Only the first six characters are compared, since the node text may carry more
				// after the element name.
				Assert.Equal("Report", Reflect.Field<TreeView>(viewer, "XmlTreeView").Nodes[0].Text.Substring(0, 6));

				viewer.ClearTabPages();
				viewer.DisplayUnknownObject("\"2 tables\"");
				// Text that is not XML goes to the plain text box and main tab 0.
				Assert.Equal("2 tables", Reflect.Field<TextBox>(viewer, "StringtextBox").Text);
				Assert.Equal("", Box(viewer, "xmlTxtBox"));
				Assert.Equal(0, Reflect.Field<TabControl>(viewer, "MainTabControl").SelectedIndex);
			}
		}

		[Fact]
		public void GridFiltersByExpressionAndRowStateAndReportsTheCounts()
		{
			DataSet people = new DataSet();
			people.ReadXml(People);
			DataTable table = people.Tables["Person"];
			// After AcceptChanges, changing one city leaves exactly one row in the Modified state.
			table.AcceptChanges();
			table.Rows[2]["City"] = "Paris";
			using (Form form = new Form())
			{
				EnhancedGrid grid = new EnhancedGrid();
				ArrayList counts = new ArrayList();
				// Each entry is included/excluded/total as the event reports them.
				grid.FilterChanged += delegate(object sender, FilterChangedEventArgs e) { counts.Add(e.RowsIncluded + "/" + e.RowsExcluded + "/" + e.RowsTotal); };
				form.Controls.Add(grid);
				form.Show();
				grid.DataSource = table;
				Panel filterPanel = Reflect.Field<Panel>(grid, "filterPanel");

				Reflect.Field<Button>(grid, "rowFilterButton").PerformClick();
				Assert.True(filterPanel.Visible);
				Reflect.Field<TextBox>(grid, "rowFilterExpression").Text = "Name LIKE 'C%' OR City = 'Paris'";
				// The expression keeps two of the three rows, and applying it hides the panel.
				Reflect.Field<Button>(grid, "applyFilterButton").PerformClick();
				Assert.Equal(2, grid.CurrentView.Count);
				Assert.False(filterPanel.Visible);

				// With ModifiedCurrent only the one changed row is left.
				Reflect.Field<ComboBox>(grid, "rowStateFilter").SelectedItem = "ModifiedCurrent";
				Assert.Equal("Zoë Émile", grid.CurrentView[0]["Name"]);

				Reflect.Field<Button>(grid, "rowFilterButton").PerformClick();
				// Cancel hides the panel without applying anything, so it adds no count.
				Reflect.Field<Button>(grid, "cancelButton").PerformClick();
				Assert.False(filterPanel.Visible);
				Reflect.Field<ComboBox>(grid, "rowStateFilter").SelectedItem = "[All]";
				Reflect.Field<Button>(grid, "rowFilterButton").PerformClick();
				Reflect.Field<Button>(grid, "clearFilterButton").PerformClick();
				Assert.Equal(3, grid.CurrentView.Count);

				// 3/0/3 on binding, 2/1/3 after the expression, 1/2/3 with ModifiedCurrent, 2/1/3
				// again at [All] with the expression still in force, and 3/0/3 after Clear.
				Assert.Equal(new object[] { "3/0/3", "2/1/3", "1/2/3", "2/1/3", "3/0/3" }, counts.ToArray());
			}
		}
	}
}
