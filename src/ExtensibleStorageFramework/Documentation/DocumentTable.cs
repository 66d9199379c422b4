using System.Linq;

namespace Autodesk.Revit.DB.ExtensibleStorage.Framework.Documentation
{
    /// <summary>
    /// Represents a document table.
    /// </summary>
    public class DocumentTable : DocumentElement
    {
        /// <summary>
        /// Returns or sets this table's title.
        /// </summary>
        public DocumentTitle Title { get; set; }

        /// <summary>
        /// Indexed as [row, column]. The constructor fills every position, so an in-range lookup
        /// never returns null.
        /// </summary>
        private DocumentTableCell[,] Cells { get; set; }

        /// <summary>
        /// Returns the column count property.
        /// </summary>
        public int ColumnsCount { get; private set; }

        /// <summary>
        /// Returns the row count property.
        /// </summary>
        public int RowsCount { get; private set; }
        
        /// <summary>
        /// Returns or sets the header column count, starting from the left.
        /// This is the amount of columns starting from the left table's side.
        /// 0 is the default value.
        /// </summary>
        public int HeaderColumnsCount { get; set; }

        /// <summary>
        /// Returns or sets the header row count, starting from the top.
        /// This is the amount of rows length from the top table's side.
        /// 0 is the default value.
        /// </summary>
        public int HeaderRowsCount { get; set; }

        /// <summary>
        /// Returns or sets each column width in percentage.
        /// i.e.'25' would mean 25% width.
        /// The sum of all values in this array must not exceed 100.
        /// </summary>
        public int[] PercentageColumnWidth { get; internal set; }
        
        /// <summary>
        /// Returns the table row/column cell.
        /// This is an element itself.
        /// Cells are indexed by 0.
        /// </summary>
        public DocumentTableCell this[int row, int column]
        {
            get
            {
                // An out-of-range row or column throws IndexOutOfRangeException. There is no
                // setter, so cells are edited in place.
                return this.Cells[row, column];
            }
        }

        /// <summary>
        /// Constructs a table document element.
        /// </summary>
        public DocumentTable(int rowsCount, int columnsCount)
        {
            this.ColumnsCount = columnsCount;
            this.RowsCount = rowsCount;
            this.Cells = new DocumentTableCell[rowsCount, columnsCount];
            for (int row = 0; row < rowsCount; row++)
            {
                for (int column = 0; column < columnsCount; column++)
                {
                    this.Cells[row, column] = new DocumentTableCell();
                }
            }
            
            PercentageColumnWidth = new int[ColumnsCount] ;
            for (int i = 0; i < ColumnsCount; i++)
            {
                // Integer division truncates. With 3 columns each gets 33%, which totals 99%. With
                // zero columns the loop does not run, so there is no division by zero.
                PercentageColumnWidth[i] = 100 / columnsCount;
            }
        }
    }
}
