/*
 * Shows a DataTable in a DataGrid and lets the user narrow its rows by a DataViewRowState chosen
 * in a drop-down and by a row filter expression typed into a pop-up panel. Setting DataSource,
 * changing the drop-down, and the panel's Apply and Clear buttons all go through ApplyFilter.
 * ApplyFilter binds the grid either to the table's default view or to a newly built DataView,
 * disposes the view it replaced, and raises FilterChanged with the row counts.
 */
using System;
using System.Data;
using System.Windows.Forms;

namespace QuaviVia.DataViewer {
    /// <summary>
    /// Displays a view of a table based on a DataView. Allows filtering of rows based on
    /// the RowFilter and/or DataViewRowState
    /// </summary>
    public class EnhancedGrid : System.Windows.Forms.UserControl {
    
        public delegate void FilterChangedEventHandler(object sender, FilterChangedEventArgs e);
        /// <summary>
        /// Raised after each successful rebind; the sender passed is the inner grid, not this
        /// control.
        /// </summary>
        public event FilterChangedEventHandler FilterChanged;
    
        public EnhancedGrid() { 
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            // The drop-down has no selection (index -1) until Load picks the first item.
            this.Load += new EventHandler(EnhancedGrid_Load);
            
        }

        private System.Windows.Forms.Panel operationsPanel;
        private DataTable _dataSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox rowStateFilter;
        public System.Windows.Forms.DataGrid grid;
        private System.Windows.Forms.Button rowFilterButton;
        private System.Windows.Forms.Panel filterPanel;
        private System.Windows.Forms.Button applyFilterButton;
        private System.Windows.Forms.TextBox rowFilterExpression;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button clearFilterButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The DataTable to display in the DataView
        /// </summary>
        public DataTable DataSource {
            get { return _dataSource; }
            // Assigning null only stores it and leaves the grid bound to whatever view it had.
            // Assigning a table always shows the table's default view, whatever the drop-down or
            // expression text hold.
            set {
                _dataSource = value;
                if ( _dataSource != null ) 
                    ApplyFilter( true ); // Show all, unfiltered
            }
        }

        /// <summary>
        /// The view currently bound to the grid: either the table's DefaultView or a DataView that
        /// ApplyFilter created and owns.
        /// </summary>
        private DataView _view;
        public DataView CurrentView {
            get { return _view; }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if( disposing ) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() { 
            this.operationsPanel = new System.Windows.Forms.Panel();
            this.rowFilterButton = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.rowStateFilter = new System.Windows.Forms.ComboBox();
            this.grid = new System.Windows.Forms.DataGrid();
            this.filterPanel = new System.Windows.Forms.Panel();
            this.cancelButton = new System.Windows.Forms.Button();
            this.clearFilterButton = new System.Windows.Forms.Button();
            this.rowFilterExpression = new System.Windows.Forms.TextBox();
            this.applyFilterButton = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.operationsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.filterPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // operationsPanel
            // 
            this.operationsPanel.Controls.Add(this.rowFilterButton);
            this.operationsPanel.Controls.Add(this.label1);
            this.operationsPanel.Controls.Add(this.rowStateFilter);
            this.operationsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.operationsPanel.Location = new System.Drawing.Point(0, 272);
            this.operationsPanel.Name = "operationsPanel";
            this.operationsPanel.Size = new System.Drawing.Size(488, 48);
            this.operationsPanel.TabIndex = 2;
            // 
            // rowFilterButton
            // 
            this.rowFilterButton.Location = new System.Drawing.Point(8, 16);
            this.rowFilterButton.Name = "rowFilterButton";
            this.rowFilterButton.TabIndex = 0;
            this.rowFilterButton.Text = "Row Filter...";
            this.rowFilterButton.Click += new System.EventHandler(this.rowFilterButton_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(216, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 16);
            this.label1.TabIndex = 5;
            this.label1.Text = "DataViewRowState Filter : ";
            // 
            // rowStateFilter
            // 
            this.rowStateFilter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rowStateFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rowStateFilter.Items.AddRange(new object[] {
                                                                "[All]",
                                                                "Added",
                                                                "CurrentRows",
                                                                "Deleted",
                                                                "ModifiedCurrent",
                                                                "ModifiedOriginal",
                                                                "None",
                                                                "OriginalRows",
                                                                "Unchanged"});
            this.rowStateFilter.Location = new System.Drawing.Point(360, 13);
            this.rowStateFilter.Name = "rowStateFilter";
            this.rowStateFilter.Size = new System.Drawing.Size(121, 21);
            this.rowStateFilter.TabIndex = 4;
            this.rowStateFilter.SelectedIndexChanged += new System.EventHandler(this.rowStateFilter_SelectedIndexChanged);
            // 
            // grid
            // 
            this.grid.AlternatingBackColor = System.Drawing.Color.Lavender;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.BackColor = System.Drawing.Color.WhiteSmoke;
            this.grid.BackgroundColor = System.Drawing.Color.LightGray;
            this.grid.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.grid.CaptionBackColor = System.Drawing.Color.LightSteelBlue;
            this.grid.CaptionForeColor = System.Drawing.Color.MidnightBlue;
            this.grid.DataMember = "";
            this.grid.FlatMode = true;
            this.grid.Font = new System.Drawing.Font("Tahoma", 8F);
            this.grid.ForeColor = System.Drawing.Color.MidnightBlue;
            this.grid.GridLineColor = System.Drawing.Color.Gainsboro;
            this.grid.GridLineStyle = System.Windows.Forms.DataGridLineStyle.None;
            this.grid.HeaderBackColor = System.Drawing.Color.MidnightBlue;
            this.grid.HeaderFont = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Bold);
            this.grid.HeaderForeColor = System.Drawing.Color.WhiteSmoke;
            this.grid.LinkColor = System.Drawing.Color.Teal;
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.Name = "grid";
            this.grid.ParentRowsBackColor = System.Drawing.Color.Gainsboro;
            this.grid.ParentRowsForeColor = System.Drawing.Color.MidnightBlue;
            this.grid.SelectionBackColor = System.Drawing.Color.CadetBlue;
            this.grid.SelectionForeColor = System.Drawing.Color.WhiteSmoke;
            this.grid.Size = new System.Drawing.Size(488, 272);
            this.grid.TabIndex = 1;
            // 
            // filterPanel
            // 
            this.filterPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.filterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.filterPanel.Controls.Add(this.cancelButton);
            this.filterPanel.Controls.Add(this.clearFilterButton);
            this.filterPanel.Controls.Add(this.rowFilterExpression);
            this.filterPanel.Controls.Add(this.applyFilterButton);
            this.filterPanel.Controls.Add(this.label2);
            this.filterPanel.Location = new System.Drawing.Point(96, 208);
            this.filterPanel.Name = "filterPanel";
            this.filterPanel.Size = new System.Drawing.Size(384, 100);
            this.filterPanel.TabIndex = 7;
            this.filterPanel.Visible = false;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(296, 62);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // clearFilterButton
            // 
            this.clearFilterButton.Location = new System.Drawing.Point(296, 34);
            this.clearFilterButton.Name = "clearFilterButton";
            this.clearFilterButton.TabIndex = 2;
            this.clearFilterButton.Text = "Clear";
            this.clearFilterButton.Click += new System.EventHandler(this.clearFilterButton_Click);
            // 
            // rowFilterExpression
            // 
            this.rowFilterExpression.Location = new System.Drawing.Point(8, 24);
            this.rowFilterExpression.Multiline = true;
            this.rowFilterExpression.Name = "rowFilterExpression";
            this.rowFilterExpression.Size = new System.Drawing.Size(280, 64);
            this.rowFilterExpression.TabIndex = 0;
            this.rowFilterExpression.Text = "";
            // 
            // applyFilterButton
            // 
            this.applyFilterButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.applyFilterButton.Location = new System.Drawing.Point(296, 8);
            this.applyFilterButton.Name = "applyFilterButton";
            this.applyFilterButton.TabIndex = 1;
            this.applyFilterButton.Text = "Apply";
            this.applyFilterButton.Click += new System.EventHandler(this.applyFilterButton_Click);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(8, 8);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(256, 23);
            this.label2.TabIndex = 2;
            this.label2.Text = "Row Filter : (enter a row filter expression below)";
            // 
            // EnhancedGrid
            // 
            this.Controls.Add(this.filterPanel);
            this.Controls.Add(this.operationsPanel);
            this.Controls.Add(this.grid);
            this.Name = "EnhancedGrid";
            this.Size = new System.Drawing.Size(488, 320);
            this.operationsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.filterPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void rowStateFilter_SelectedIndexChanged(object sender, EventArgs e) {
            ApplyFilter( false );
        }

        private void ApplyFilter( bool showAll ) {
            bool bShow = true;
            DataView previousView = _view;

            // A new view is built only when showAll is false and either a state other than "[All]"
            // is chosen or the expression is non-empty. For example, index 0 with empty text falls
            // back to the default view.
            bShow = !showAll && ( this.rowStateFilter.SelectedIndex != 0 || this.rowFilterExpression.Text != String.Empty ) ;
            try {					
                if ( _dataSource == null ) 
                    return;
				
                if ( !bShow ) {
                    // Default view
                    _view = _dataSource.DefaultView;
                }
                else {
                    // Show Filtered Results
                    _view = new DataView( _dataSource );
                    // The item texts match DataViewRowState member names and are parsed without
                    // regard to case. "[All]" at index 0 is skipped because it names no member.
                    if ( rowStateFilter.SelectedIndex != 0 ) 
                        _view.RowStateFilter = (
                            DataViewRowState
                        ) Enum.Parse(
                            typeof( DataViewRowState ), rowStateFilter.SelectedItem.ToString(), true );

                    // An invalid expression throws here, so the grid binding and the event below
                    // are not reached.
                    _view.RowFilter = rowFilterExpression.Text;
                }				
				
                grid.DataSource = _view;
                // Only views this method built are disposed. The table's DefaultView is never
                // disposed, because the table owns it and hands out the same instance again.
                if ( previousView != null && previousView != _view && previousView != previousView.Table.DefaultView )
                    previousView.Dispose();
                // Excluded is the table's row count minus the visible count: 50 rows with 12 shown
                // gives 12 included and 38 excluded.
                if ( FilterChanged != null )
                    FilterChanged( 
                        grid, 
                        new FilterChangedEventArgs( 
                        _dataSource, 
                        _view.Count, 
                        _dataSource.Rows.Count - _view.Count ) );				
				
                this.grid.Refresh();
            }
            catch ( Exception ex ) {
                // Every failure, including a bad expression or state name, ends in this message
                // and is not rethrown.
                MessageBox.Show( 
                    String.Format( 
                    "There was a problem applying the row filter\n\n{0}", 
                    ex.Message ), 
                    "Row Filter", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Information );
            }
        }

        private void copyButton_Click(object sender, EventArgs e) {
        }

        private void EnhancedGrid_Load(object sender, EventArgs e) {
            // Changing the index raises SelectedIndexChanged, which calls ApplyFilter. With no
            // table set yet, that call returns at once.
            rowStateFilter.SelectedIndex = 0;
        }

        private void cancelButton_Click(object sender, EventArgs e) {
            // The typed text is kept, so it still applies the next time the drop-down changes.
            filterPanel.Visible = false;
        }

        private void rowFilterButton_Click(object sender, EventArgs e) {
            filterPanel.Visible = true;
            rowFilterExpression.Focus();
        }

        private void applyFilterButton_Click(object sender, EventArgs e) {
            // An empty expression cannot be applied here; the Clear button handles removing it.
            if ( rowFilterExpression.Text != String.Empty ) {
                ApplyFilter( false );				
                filterPanel.Visible = false;
            }
            else {
                MessageBox.Show( "Please enter a row filter expression", "Row Filter", MessageBoxButtons.OK, MessageBoxIcon.Warning );
            }
        }

        private void clearFilterButton_Click(object sender, EventArgs e) {
            // Any chosen row state still applies. With "[All]" selected, the grid returns to the
            // default view.
            rowFilterExpression.Text = String.Empty;
            ApplyFilter( 
                        false );				
            filterPanel.Visible = false;
        }

    }
} // namespace
