using System.Data;

namespace QuaviVia.DataViewer {
    /// <summary>
    /// Summary description for FilterChangedEventArgs.
    /// </summary>
    public class FilterChangedEventArgs {
        private DataTable _table;
        private int _rowsIncluded;
        private int _rowsExcluded;
        private int _rowsTotal;


        /// <summary>
        /// The included and excluded counts are stored as given, with no check that they add up to
        /// the table's row count.
        /// </summary>
        public FilterChangedEventArgs( 
            DataTable table, 
            int rowsIncluded, 
            int rowsExcluded ) {
            _table = table;
            _rowsIncluded = rowsIncluded;
            _rowsExcluded = rowsExcluded;
            // The total is read once, here, so later row changes do not update it; a null table
            // throws NullReferenceException.
            _rowsTotal = table.Rows.Count;
        }

        /// <summary>
        /// The DataTable being filtered by the viewer
        /// </summary>
        public DataTable Table { get { return _table; } }

        /// <summary>
        /// The number of rows included by the DataView's RowFilter
        /// </summary>
        public int RowsIncluded {
            get { return _rowsIncluded; }
        }

        /// <summary>
        /// The number of rows excluded by the DataView's RowFilter
        /// </summary>
        public int RowsExcluded {
            get { return _rowsExcluded; }
        }

        /// <summary>
        /// The total number of rows in the DataTable
        /// </summary>
        public int RowsTotal {
            get { return _rowsTotal; }
        }
    }
}
