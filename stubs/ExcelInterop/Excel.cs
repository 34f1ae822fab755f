// Stand-in for Microsoft.Office.Interop.Excel (Excel automation is a host program and can't run here).
// Only the types and members the pages call. A workbook keeps the values set through Range.Value2;
// Save/SaveAs write its cells to the workbook's file as tab-separated rows (UTF-8), so an export can be
// read back. Workbooks.Open reads such a file back, and starts empty on any other file (e.g. a real .xls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlHAlign { xlHAlignLeft = -4131 }

    public enum XlFileFormat { xlWorkbookNormal = -4143 }

    public enum XlSaveAsAccessMode { xlExclusive = 3 }

    // Exame_Edit writes "new Application()", so the interface names its class as a CoClass.
    [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        bool Visible { get; set; }
        Workbooks Workbooks { get; }
        void Quit();
    }

    public class ApplicationClass : Application
    {
        private readonly Workbooks workbooks = new Workbooks();

        public bool Visible { get; set; }

        public Workbooks Workbooks
        {
            get { return workbooks; }
        }

        public void Quit()
        {
            foreach (Workbook wb in workbooks.Opened)
            {
                wb.Close(null, null, null);
            }
            workbooks.Opened.Clear();
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> Opened = new List<Workbook>();

        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            Workbook wb = new Workbook(Filename);
            // Excel throws when the file does not exist, but here a missing file opens as an empty
            // workbook, and every argument except Filename is ignored.
            wb.Read();
            Opened.Add(wb);
            return wb;
        }

        public Workbook Add(object Template)
        {
            // The Template argument is ignored, whereas Excel builds the workbook from the
            // template file given.
            Workbook wb = new Workbook(null);
            Opened.Add(wb);
            return wb;
        }
    }

    public interface _Workbook
    {
        Sheets Worksheets { get; }
        object ActiveSheet { get; }
        void Save();
        void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local);
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
    }

    public class Workbook : _Workbook
    {
        private string path;
        private bool closed;
        private readonly Sheets sheets = new Sheets();

        internal Workbook(string path)
        {
            this.path = path;
            sheets.List.Add(new Worksheet("Sheet1"));
        }

        public Sheets Worksheets
        {
            get { return sheets; }
        }

        public object ActiveSheet
        {
            get { return sheets.List[0]; }
        }

        public void Save()
        {
            // 关闭后不再写（页面在出错时会先关闭再 Save 一次）
            if (closed || path == null)
                return;
            List<string> lines = new List<string>();
            foreach (Worksheet ws in sheets.List)
            {
                lines.AddRange(ws.ToLines());
            }
            // The file is written as UTF-8 tab-separated text whatever FileFormat or extension was
            // asked for, where Excel would write that format, for example binary .xls for
            // xlWorkbookNormal.
            File.WriteAllLines(path, lines, new UTF8Encoding(false));
        }

        public void SaveAs(object Filename, object FileFormat, object Password, object WriteResPassword,
            object ReadOnlyRecommended, object CreateBackup, XlSaveAsAccessMode AccessMode, object ConflictResolution,
            object AddToMru, object TextCodepage, object TextVisualLayout, object Local)
        {
            path = Filename.ToString();
            Save();
        }

        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            closed = true;
        }

        // 读回制表符分隔的文件；其它文件（如真正的 .xls）当作空表
        internal void Read()
        {
            if (!File.Exists(path))
                return;
            byte[] bytes = File.ReadAllBytes(path);
            if (Array.IndexOf(bytes, (byte)0) >= 0)
                return;
            string text = new UTF8Encoding(false).GetString(bytes).TrimStart('\uFEFF');
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            for (int r = 0; r < lines.Length; r++)
            {
                string[] fields = lines[r].Split('\t');
                for (int c = 0; c < fields.Length; c++)
                {
                    if (fields[c] != "")
                        sheets.List[0].SetValue(r + 1, c + 1, fields[c]);
                }
            }
        }
    }

    public class Sheets
    {
        internal readonly List<Worksheet> List = new List<Worksheet>();

        /// <summary>按名称或从 1 开始的序号取工作表</summary>
        public object this[object Index]
        {
            get
            {
                string name = Index as string;
                if (name != null)
                    return List.First(ws => ws.Name == name);
                return List[Convert.ToInt32(Index) - 1];
            }
        }
    }

    public interface _Worksheet
    {
        Range get_Range(object Cell1, object Cell2);
        Range Cells { get; }
    }

    public class Worksheet : _Worksheet
    {
        internal readonly string Name;
        private readonly Dictionary<long, object> values = new Dictionary<long, object>();

        internal Worksheet(string name)
        {
            Name = name;
        }

        public Range Cells
        {
            get { return new Range(this, 1, 1, int.MaxValue, int.MaxValue); }
        }

        public Range get_Range(object Cell1, object Cell2)
        {
            Range a = ToRange(Cell1);
            Range b = Cell2 is string || Cell2 is Range ? ToRange(Cell2) : a;
            return new Range(this, Math.Min(a.Row1, b.Row1), Math.Min(a.Col1, b.Col1),
                Math.Max(a.Row2, b.Row2), Math.Max(a.Col2, b.Col2));
        }

        // "A1"、"B"+3 这样的单元格名，或已有的 Range
        private Range ToRange(object cell)
        {
            Range range = cell as Range;
            if (range != null)
                return range;
            string name = cell.ToString().ToUpperInvariant();
            int i = 0, col = 0;
            while (i < name.Length && !char.IsDigit(name[i]))
            {
                col = col * 26 + (name[i] - 'A' + 1);
                i++;
            }
            int row = int.Parse(name.Substring(i), CultureInfo.InvariantCulture);
            return new Range(this, row, col, row, col);
        }

        internal object GetValue(int row, int col)
        {
            object value;
            values.TryGetValue(Key(row, col), out value);
            return value;
        }

        internal void SetValue(int row, int col, object value)
        {
            values[Key(row, col)] = value;
        }

        private static long Key(int row, int col)
        {
            return (long)row << 32 | (uint)col;
        }

        // 逐行输出到最后一个用到的列
        internal IEnumerable<string> ToLines()
        {
            if (values.Count == 0)
                yield break;
            int lastRow = values.Keys.Max(k => (int)(k >> 32));
            int lastCol = values.Keys.Max(k => (int)(k & 0xFFFFFFFF));
            for (int r = 1; r <= lastRow; r++)
            {
                string[] fields = new string[lastCol];
                for (int c = 1; c <= lastCol; c++)
                {
                    fields[c - 1] = Convert.ToString(GetValue(r, c), CultureInfo.InvariantCulture);
                }
                yield return string.Join("\t", fields);
            }
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        internal readonly int Row1, Col1, Row2, Col2;
        private readonly Font font = new Font();

        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2)
        {
            this.sheet = sheet;
            Row1 = row1;
            Col1 = col1;
            Row2 = row2;
            Col2 = col2;
        }

        /// <summary>值放在左上角的单元格</summary>
        public object Value2
        {
            get { return sheet.GetValue(Row1, Col1); }
            // Only the top-left cell is read or set. In Excel, assigning one value to a multi-cell
            // range fills every cell, and reading such a range returns a two-dimensional array.
            set { sheet.SetValue(Row1, Col1, value); }
        }

        /// <summary>相对本区域左上角的单元格（从 1 开始）</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Row1 + Convert.ToInt32(RowIndex) - 1;
                int col = Col1 + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(sheet, row, col, row, col);
            }
        }

        /// <summary>
        /// This does nothing here, while Excel merges the cells into one.
        /// </summary>
        public void Merge(object Across)
        {
        }

        public Font Font
        {
            get { return font; }
        }

        /// <summary>
        /// The value is kept but never saved, unlike in Excel, where formatting is part of the
        /// workbook. The same holds for Font.Bold.
        /// </summary>
        public object HorizontalAlignment { get; set; }
    }

    public class Font
    {
        public object Bold { get; set; }
    }
}
