// Stand-in for Microsoft Excel's interop assembly (Microsoft.Office.Interop.Excel), which needs Excel itself.
// Only the members HistoryPhoneBillSearchForm calls: a workbook of one sheet whose cells are set by
// Cells[row, column]; SaveCopyAs writes them to the file as plain text, a row a line, cells tab-separated.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlWBATemplate
    {
        xlWBATWorksheet = -4167
    }

    public interface Application
    {
        Workbooks Workbooks { get; }
        void Quit();
    }

    public class ApplicationClass : Application
    {
        private Workbooks workbooks = new Workbooks();

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        /// <summary>No Excel process runs behind this stand-in: nothing to end.</summary>
        public void Quit()
        {
        }
    }

    public class Workbooks
    {
        public Workbook Add(object template)
        {
            return new Workbook();
        }
    }

    public class Workbook
    {
        private Sheets worksheets = new Sheets();

        public Sheets Worksheets
        {
            get { return worksheets; }
        }

        public bool Saved { get; set; }

        public void SaveCopyAs(object filename)
        {
            File.WriteAllText(filename.ToString(), worksheets[1].ToString(), Encoding.UTF8);
        }
    }

    public class Sheets
    {
        private Worksheet sheet = new Worksheet();

        /// <summary>The one sheet of a workbook made from xlWBATWorksheet (1-based, as in Excel).</summary>
        public Worksheet this[object index]
        {
            get
            {
                if (Convert.ToInt32(index) != 1)
                    throw new ArgumentOutOfRangeException("index");
                return sheet;
            }
        }
    }

    public class Worksheet
    {
        private SortedDictionary<int, SortedDictionary<int, object>> rows = new SortedDictionary<int, SortedDictionary<int, object>>();

        public Range Cells
        {
            get { return new Range(this); }
        }

        public Range Columns
        {
            get { return new Range(this); }
        }

        internal void SetValue(int row, int column, object value)
        {
            if (!rows.ContainsKey(row))
                rows[row] = new SortedDictionary<int, object>();
            rows[row][column] = value;
        }

        /// <summary>Rows 1 to the last one set, each with its cells from column 1 to its last one set.</summary>
        public override string ToString()
        {
            StringBuilder text = new StringBuilder();
            int last = rows.Count == 0 ? 0 : new List<int>(rows.Keys)[rows.Count - 1];
            for (int r = 1; r <= last; r++)
            {
                List<string> cells = new List<string>();
                if (rows.ContainsKey(r))
                {
                    int lastColumn = new List<int>(rows[r].Keys)[rows[r].Count - 1];
                    for (int c = 1; c <= lastColumn; c++)
                    {
                        object value;
                        rows[r].TryGetValue(c, out value);
                        cells.Add(Convert.ToString(value));
                    }
                }
                text.Append(string.Join("\t", cells.ToArray())).Append("\n");
            }
            return text.ToString();
        }
    }

    /// <summary>The cells of a sheet, set by [row, column] counted from 1.</summary>
    public class Range
    {
        private Worksheet sheet;

        internal Range(Worksheet sheet)
        {
            this.sheet = sheet;
        }

        public object this[object rowIndex, object columnIndex]
        {
            set { sheet.SetValue(Convert.ToInt32(rowIndex), Convert.ToInt32(columnIndex), value); }
        }

        public Range EntireColumn
        {
            get { return this; }
        }

        /// <summary>Column widths do not exist in a plain-text file: nothing to fit.</summary>
        public object AutoFit()
        {
            return true;
        }
    }
}
