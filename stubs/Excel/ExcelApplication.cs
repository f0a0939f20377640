// Stand-in for the Excel application reached through the ProgID "Excel.Application" (Excel cannot run
// here): only the members WrenchExcelLink invokes on TransPrint's path, reading and writing the real
// .xls file through NPOI. Members read by name with arguments are parameterized properties.
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Excel
{
    [ProgId("Excel.Application")]
    public class Application
    {
        public bool Visible { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
        /// <summary>
        /// Empty in this stub; in Excel, Quit closes the application.
        /// </summary>
        public void Quit() { }
    }

    public class Workbooks
    {
        public Workbook Open(string path) { return new Workbook(path); }
    }

    public class Workbook
    {
        readonly IWorkbook book;

        internal Workbook(string path)
        {
            FullName = System.IO.Path.GetFullPath(path);
            using (var file = File.OpenRead(FullName)) book = new HSSFWorkbook(file);
        }

        public string FullName { get; private set; }
        public string Path => System.IO.Path.GetDirectoryName(FullName);
        public Worksheet ActiveSheet => new Worksheet(book, book.ActiveSheetIndex);

        /// <summary>The sheet of that name; an unknown name throws.</summary>
        [IndexerName("Worksheets")]
        public Worksheet this[string name]
        {
            get
            {
                int index = book.GetSheetIndex(name);
                // An unknown sheet name throws FileNotFoundException here, where Excel raises a
                // COM error.
                if (index < 0) throw new FileNotFoundException("No sheet named " + name);
                return new Worksheet(book, index);
            }
        }

        public void Save() { SaveAs(FullName); }

        public void SaveAs(string path)
        {
            FullName = System.IO.Path.GetFullPath(path);
            using (var file = File.Create(FullName)) book.Write(file);
        }

        public void Close(bool saveChanges) { if (saveChanges) Save(); }
    }

    public class Worksheet
    {
        readonly IWorkbook book;
        readonly int index;
        internal Worksheet(IWorkbook book, int index) { this.book = book; this.index = index; }

        public void Activate() { book.SetActiveSheet(index); }

        [IndexerName("Range")]
        public Range this[string address, object unused = null] => new Range(book.GetSheetAt(index), address);
    }

    public class Range
    {
        readonly ISheet sheet;
        readonly CellRangeAddress cells;
        internal Range(ISheet sheet, string address) { this.sheet = sheet; cells = CellRangeAddress.ValueOf(address); }

        ICell Cell(int row, int column)
        {
            IRow r = sheet.GetRow(row) ?? sheet.CreateRow(row);
            return r.GetCell(column) ?? r.CreateCell(column);
        }

        /// <summary>The first cell's value; set writes the value into every cell of the range.</summary>
        public object Value
        {
            // For a range of several cells Excel's Value gives a two-dimensional array of values,
            // not the first cell's alone as in this stub.
            get
            {
                ICell cell = Cell(cells.FirstRow, cells.FirstColumn);
                return cell.CellType == CellType.Numeric ? (object)cell.NumericCellValue
                    : cell.CellType == CellType.Blank ? null : cell.ToString();
            }
            set
            {
                for (int row = cells.FirstRow; row <= cells.LastRow; row++)
                    for (int column = cells.FirstColumn; column <= cells.LastColumn; column++)
                    {
                        if (value is double || value is int) Cell(row, column).SetCellValue(System.Convert.ToDouble(value));
                        else Cell(row, column).SetCellValue(value == null ? "" : value.ToString());
                    }
            }
        }
    }
}
