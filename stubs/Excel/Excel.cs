// Stand-in for Excel's interop (Microsoft.Office.Interop.Excel): a plain in-memory Excel with only the members the
// add-in calls. Not Microsoft's code; written from the add-in's calls. Members Excel hands out as Variants are
// `dynamic`, as with Excel's embedded interop types. Workbooks live in files of the stand-in's own (see ExcelFile.cs).
// Failures Excel reports as COM errors throw COMException here too. Marshal.ReleaseComObject, which the add-in calls on
// its Ranges, is made to accept the stand-in's objects (see ReleaseComObjectPatch at the end).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlAutoFilterOperator { xlAnd = 1, xlFilterValues = 7 }
    public enum XlCellType { xlCellTypeVisible = 12 }
    public enum XlLookAt { xlWhole = 1, xlPart = 2 }
    public enum XlSearchDirection { xlNext = 1 }
    public enum XlReferenceStyle { xlA1 = 1 }

    public delegate void AppEvents_WorkbookOpenEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookActivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookDeactivateEventHandler(Workbook Wb);
    public delegate void AppEvents_WorkbookBeforeSaveEventHandler(Workbook Wb, bool SaveAsUI, ref bool Cancel);
    public delegate void AppEvents_WorkbookAfterSaveEventHandler(Workbook Wb, bool Success);
    public delegate void AppEvents_WorkbookBeforeCloseEventHandler(Workbook Wb, ref bool Cancel);
    public delegate void AppEvents_SheetBeforeRightClickEventHandler(object Sh, Range Target, ref bool Cancel);
    public delegate void AppEvents_AfterCalculateEventHandler();
    public delegate void DocEvents_ChangeEventHandler(Range Target);

    public class Line { }

    public class Window
    {
        public bool FreezePanes { get; set; }
    }

    public class Application
    {
        private (Worksheet Sheet, List<(int Row, int Column, object Value)> Cells) lastEdit;
        internal XlLookAt findLookAt = XlLookAt.xlPart;  // Excel keeps LookAt from one Find to the next
        internal Regex lastFind;                         // what FindNext looks for

        public Application() { Workbooks = new Workbooks(this); }

        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public dynamic ActiveSheet => ActiveWorkbook?.ActiveSheet;
        public Window ActiveWindow => ActiveWorkbook?.Window;
        public int Hwnd => 0;
        public bool EnableEvents { get; set; } = true;
        public bool ScreenUpdating { get; set; } = true;
        public Microsoft.Office.Core.CommandBars CommandBars { get; } = new Microsoft.Office.Core.CommandBars();

        public event AppEvents_WorkbookOpenEventHandler WorkbookOpen;
        public event AppEvents_WorkbookActivateEventHandler WorkbookActivate;
        public event AppEvents_WorkbookDeactivateEventHandler WorkbookDeactivate;
        public event AppEvents_WorkbookBeforeSaveEventHandler WorkbookBeforeSave;
        public event AppEvents_WorkbookAfterSaveEventHandler WorkbookAfterSave;
        public event AppEvents_WorkbookBeforeCloseEventHandler WorkbookBeforeClose;
        public event AppEvents_SheetBeforeRightClickEventHandler SheetBeforeRightClick;
        public event AppEvents_AfterCalculateEventHandler AfterCalculate;

        /// <summary>Reverts the last cell edit made through Range.Value2, without raising Change.</summary>
        public void Undo()
        {
            if (lastEdit.Sheet == null)
                throw Com.Error("Undo method of Application class failed");
            foreach (var cell in lastEdit.Cells)
                lastEdit.Sheet.Set(cell.Row, cell.Column, cell.Value);
            lastEdit = default;
        }

        /// <summary>Closes every workbook (unsaved changes are dropped); a cancelled close stops it, as in Excel.</summary>
        public void Quit()
        {
            foreach (Workbook wb in Workbooks.List.ToArray())
                if (!wb.CloseWorkbook())
                    return;
        }

        public void Calculate()
        {
            if (EnableEvents) AfterCalculate?.Invoke();
        }

        internal void RecordEdit(Worksheet sheet, List<(int, int, object)> old) => lastEdit = (sheet, old);

        // Raising the events; nothing is raised while EnableEvents is false.
        internal void Activated(Workbook wb, Workbook previous, bool opened)
        {
            ActiveWorkbook = wb;
            if (!EnableEvents) return;
            if (previous != null) WorkbookDeactivate?.Invoke(previous);
            if (opened) WorkbookOpen?.Invoke(wb);
            if (wb != null) WorkbookActivate?.Invoke(wb);
        }

        internal void Deactivated(Workbook wb)
        {
            if (EnableEvents) WorkbookDeactivate?.Invoke(wb);
        }

        internal bool BeforeSave(Workbook wb)
        {
            bool cancel = false;
            if (EnableEvents) WorkbookBeforeSave?.Invoke(wb, false, ref cancel);
            return !cancel;
        }

        internal void AfterSave(Workbook wb)
        {
            if (EnableEvents) WorkbookAfterSave?.Invoke(wb, true);
        }

        internal bool BeforeClose(Workbook wb)
        {
            bool cancel = false;
            if (EnableEvents) WorkbookBeforeClose?.Invoke(wb, ref cancel);
            return !cancel;
        }

        internal bool BeforeRightClick(Worksheet sheet, Range target)
        {
            bool cancel = false;
            if (EnableEvents) SheetBeforeRightClick?.Invoke(sheet, target, ref cancel);
            return cancel;
        }
    }

    public class Workbooks : IEnumerable
    {
        private readonly Application app;
        private int newBooks;
        internal readonly List<Workbook> List = new List<Workbook>();

        internal Workbooks(Application app) { this.app = app; }

        public int Count => List.Count;

        /// <summary>Reads a workbook file; raises WorkbookOpen, then WorkbookActivate. An open file is only activated.</summary>
        public Workbook Open(string Filename)
        {
            string path = Path.GetFullPath(Filename);
            Workbook wb = List.FirstOrDefault(b => b.FullName == path);
            if (wb != null) { wb.Activate(); return wb; }
            wb = ExcelFile.Read(app, path);
            List.Add(wb);
            app.Activated(wb, app.ActiveWorkbook, true);
            return wb;
        }

        /// <summary>A new workbook "BookN" with one empty sheet "Sheet1", not yet saved to a file.</summary>
        public Workbook Add()
        {
            var wb = new Workbook(app, "Book" + ++newBooks, false);
            wb.ActiveSheetObject = new Worksheet(wb, "Sheet1");
            wb.Worksheets.List.Add(wb.ActiveSheetObject);
            List.Add(wb);
            app.Activated(wb, app.ActiveWorkbook, false);
            return wb;
        }

        public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();
    }

    public class Workbook
    {
        private bool hasFile;
        internal Worksheet ActiveSheetObject;
        internal readonly Window Window = new Window();

        internal Workbook(Application app, string fullName, bool hasFile)
        {
            Application = app;
            FullName = fullName;
            this.hasFile = hasFile;
        }

        public Application Application { get; }
        public string FullName { get; private set; }
        public string Name => Path.GetFileName(FullName);
        public Sheets Worksheets { get; } = new Sheets();
        public dynamic ActiveSheet => ActiveSheetObject;

        /// <summary>Raises WorkbookBeforeSave; unless cancelled writes the file and raises WorkbookAfterSave.</summary>
        public void Save()
        {
            if (!hasFile)
                throw Com.Error(Name + " has never been saved: Excel would ask for a file name");
            Write(FullName);
        }


        private void Write(string path)
        {
            if (!Application.BeforeSave(this))
                return;
            ExcelFile.Write(this, path);
            FullName = path;
            hasFile = true;
            Application.AfterSave(this);
        }

        public void Close() => CloseWorkbook();

        internal bool CloseWorkbook()
        {
            if (!Application.BeforeClose(this))
                return false;
            Application.Workbooks.List.Remove(this);
            if (Application.ActiveWorkbook == this)
            {
                Application.ActiveWorkbook = null;
                Application.Deactivated(this);
                Application.Workbooks.List.LastOrDefault()?.Activate();
            }
            return true;
        }

        /// <summary>Makes this the active workbook: WorkbookDeactivate for the one before, WorkbookActivate for this.</summary>
        public void Activate()
        {
            Workbook previous = Application.ActiveWorkbook;
            if (previous != this)
                Application.Activated(this, previous, false);
        }
    }

    /// <summary>Workbook.Worksheets.</summary>
    public class Sheets : IEnumerable
    {
        internal readonly List<Worksheet> List = new List<Worksheet>();

        public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();
    }

    public class Worksheet
    {
        internal const int MaxRows = 1048576, MaxColumns = 16384;
        private readonly Dictionary<(int, int), object> cells = new Dictionary<(int, int), object>();
        private int usedRows, usedColumns;
        private bool usedDirty;
        private readonly HashSet<int> hiddenRows = new HashSet<int>();
        internal Area? FilterRange;  // null: no AutoFilter
        internal Dictionary<int, Func<object, bool>> FilterCriteria;  // by field, 1-based
        internal string Password;
        internal Dictionary<string, bool> Protection;  // null: not protected
        private bool userInterfaceOnly;

        internal Worksheet(Workbook book, string name)
        {
            Book = book;
            Name = name;
        }

        internal Workbook Book { get; }
        internal Application Application => Book.Application;
        public string Name { get; set; }
        public CustomProperties CustomProperties { get; } = new CustomProperties();
        public event DocEvents_ChangeEventHandler Change;

        public Range Cells => new Range(this, new Area(1, 1, MaxRows, MaxColumns));
        public WorksheetRangeProperty Range => new WorksheetRangeProperty(this);

        /// <summary>A1 to the last row and column that hold a value (the add-in takes it to start at A1).</summary>
        public Range UsedRange => new Range(this, UsedArea);

        internal Area UsedArea
        {
            get
            {
                if (usedDirty)
                {
                    usedRows = cells.Keys.Select(k => k.Item1).DefaultIfEmpty().Max();
                    usedColumns = cells.Keys.Select(k => k.Item2).DefaultIfEmpty().Max();
                    usedDirty = false;
                }
                return new Area(1, 1, Math.Max(usedRows, 1), Math.Max(usedColumns, 1));
            }
        }

        internal object Get(int row, int column) => cells.TryGetValue((row, column), out object value) ? value : null;

        internal void Set(int row, int column, object value)
        {
            if (value == null)
                usedDirty |= cells.Remove((row, column)) && (row == usedRows || column == usedColumns);
            else
            {
                cells[(row, column)] = value;
                usedRows = Math.Max(usedRows, row);
                usedColumns = Math.Max(usedColumns, column);
            }
        }

        internal bool IsHidden(int row) => hiddenRows.Contains(row);

        internal void SetHidden(int row, bool hidden)
        {
            if (hidden) hiddenRows.Add(row); else hiddenRows.Remove(row);
        }

        internal void RaiseChange(Range target)
        {
            if (Application.EnableEvents) Change?.Invoke(target);
        }

        /// <summary>Code may change a protected sheet only when it was protected with UserInterfaceOnly.</summary>
        internal void CheckEditable()
        {
            if (ProtectContents && !userInterfaceOnly)
                throw Com.Error("The cell or chart you're trying to change is on a protected sheet.");
        }

        private static readonly string[] protectFlags =
        {
            "DrawingObjects", "Contents", "Scenarios", "AllowFormattingCells", "AllowFormattingColumns", "AllowFormattingRows",
            "AllowInsertingColumns", "AllowInsertingRows", "AllowInsertingHyperlinks", "AllowDeletingColumns", "AllowDeletingRows",
            "AllowSorting", "AllowFiltering", "AllowUsingPivotTables",
        };

        /// <summary>The protection flags with Excel's defaults (the first three on, the Allow ones off) where not given.</summary>
        internal static Dictionary<string, bool> ProtectionFlags(Func<int, object> given) =>
            Enumerable.Range(0, protectFlags.Length).ToDictionary(i => protectFlags[i], i => Com.Given(given(i)) ? Convert.ToBoolean(given(i)) : i < 3);

        public void Protect(object Password = null, object DrawingObjects = null, object Contents = null, object Scenarios = null,
            object UserInterfaceOnly = null, object AllowFormattingCells = null, object AllowFormattingColumns = null,
            object AllowFormattingRows = null, object AllowInsertingColumns = null, object AllowInsertingRows = null,
            object AllowInsertingHyperlinks = null, object AllowDeletingColumns = null, object AllowDeletingRows = null,
            object AllowSorting = null, object AllowFiltering = null, object AllowUsingPivotTables = null)
        {
            object[] given =
            {
                DrawingObjects, Contents, Scenarios, AllowFormattingCells, AllowFormattingColumns, AllowFormattingRows,
                AllowInsertingColumns, AllowInsertingRows, AllowInsertingHyperlinks, AllowDeletingColumns, AllowDeletingRows,
                AllowSorting, AllowFiltering, AllowUsingPivotTables,
            };
            Protection = ProtectionFlags(i => given[i]);
            this.Password = Com.Given(Password) ? Password.ToString() : "";
            userInterfaceOnly = Com.Given(UserInterfaceOnly) && Convert.ToBoolean(UserInterfaceOnly);
        }

        /// <summary>Does nothing on an unprotected sheet; a wrong password throws, as in Excel.</summary>
        public void Unprotect(object Password = null)
        {
            if (Protection == null)
                return;
            if (this.Password.Length > 0 && (Com.Given(Password) ? Password.ToString() : null) != this.Password)
                throw Com.Error("The password you supplied is not correct. Verify that the CAPS LOCK key is off and be sure to use the correct capitalization.");
            Protection = null;
            userInterfaceOnly = false;
        }

        public bool ProtectContents => Protection != null && Protection["Contents"];

        /// <summary>Setting false removes the AutoFilter and shows every row it hid.</summary>
        public bool AutoFilterMode
        {
            get => FilterRange != null;
            set
            {
                if (value || FilterRange == null)
                    return;  // Excel can only turn the mode off
                CheckEditable();
                for (int row = FilterRange.Value.R1 + 1; row <= FilterRange.Value.R2; row++)
                    hiddenRows.Remove(row);
                FilterRange = null;
            }
        }

        internal void ApplyFilter()
        {
            Area area = FilterRange.Value;
            for (int row = area.R1 + 1; row <= area.R2; row++)
                SetHidden(row, !FilterCriteria.All(c => c.Value(Get(row, area.C1 + c.Key - 1))));
        }

        /// <summary>
        /// The user's gesture, not Excel API: a right click on target raises Application.SheetBeforeRightClick.
        /// Returns whether a handler cancelled the context menu.
        /// </summary>
        public bool RightClick(Range Target) => Application.BeforeRightClick(this, Target);

        internal Range Resolve(object cell)
        {
            if (cell is Range range)
                return range.Sheet == this ? range : throw Com.Error("Method 'Range' of object '_Worksheet' failed");
            throw Com.Error("Method 'Range' of object '_Worksheet' failed");
        }
    }

    /// <summary>Worksheet.Range[Cell1, Cell2] (a COM indexed property): the rectangle spanning two Range objects.</summary>
    public class WorksheetRangeProperty
    {
        private readonly Worksheet sheet;

        internal WorksheetRangeProperty(Worksheet sheet) { this.sheet = sheet; }

        public Range this[object Cell1, object Cell2]
        {
            get
            {
                Range first = sheet.Resolve(Cell1);
                Area[] all = first.Areas.Concat(sheet.Resolve(Cell2).Areas).ToArray();
                return new Range(sheet, new Area(all.Min(a => a.R1), all.Min(a => a.C1), all.Max(a => a.R2), all.Max(a => a.C2)));
            }
        }
    }

    public class CustomProperties : IEnumerable
    {
        internal readonly List<CustomProperty> List = new List<CustomProperty>();

        public CustomProperty Add(string Name, object Value)
        {
            var property = new CustomProperty(Name, Value);
            List.Add(property);
            return property;
        }

        public IEnumerator GetEnumerator() => List.ToArray().GetEnumerator();
    }

    public class CustomProperty
    {
        internal CustomProperty(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }
        public dynamic Value { get; set; }
    }

    /// <summary>A rectangle of cells, 1-based and inclusive.</summary>
    internal struct Area
    {
        public readonly int R1, C1, R2, C2;

        public Area(int r1, int c1, int r2, int c2)
        {
            R1 = Math.Min(r1, r2); C1 = Math.Min(c1, c2); R2 = Math.Max(r1, r2); C2 = Math.Max(c1, c2);
        }

        public int Rows => R2 - R1 + 1;
        public int Columns => C2 - C1 + 1;
        public bool Contains(int row, int column) => row >= R1 && row <= R2 && column >= C1 && column <= C2;

        public string Address()
        {
            string Ref(int row, int column)
            {
                string letters = "";
                for (int n = column; n > 0; n = (n - 1) / 26)
                    letters = (char)('A' + (n - 1) % 26) + letters;
                return "$" + letters + "$" + row;
            }
            return R1 == R2 && C1 == C2 ? Ref(R1, C1) : Ref(R1, C1) + ":" + Ref(R2, C2);
        }
    }

    /// <summary>
    /// One or more rectangles of a worksheet. What Count counts (cells, rows or columns) depends on whether the range
    /// came from Cells, Rows or Columns, as in Excel.
    /// </summary>
    public class Range : IEnumerable
    {
        private enum Kind { Cells, Rows, Columns }
        private readonly Kind kind;
        internal readonly Worksheet Sheet;
        internal readonly Area[] Areas;

        static Range() { ReleaseComObjectPatch.Install(); }

        internal Range(Worksheet sheet, params Area[] areas) : this(sheet, Kind.Cells, areas) { }

        private Range(Worksheet sheet, Kind kind, Area[] areas)
        {
            Sheet = sheet;
            this.kind = kind;
            Areas = areas;
        }

        private Area First => Areas[0];
        public int Row => First.R1;
        public int Column => First.C1;
        public Range Cells => new Range(Sheet, Kind.Cells, Areas);
        public Range Rows => new Range(Sheet, Kind.Rows, Areas);
        public Range Columns => new Range(Sheet, Kind.Columns, Areas);
        public Range EntireRow => new Range(Sheet, Kind.Rows, Areas.Select(a => new Area(a.R1, 1, a.R2, Worksheet.MaxColumns)).ToArray());

        /// <summary>Rows and Columns count the first area only; cells are counted over all areas (as Excel does).</summary>
        public int Count => kind == Kind.Rows ? First.Rows : kind == Kind.Columns ? First.Columns
            : checked((int)Areas.Sum(a => (long)a.Rows * a.Columns));

        private Range Cell(int row, int column) =>
            row < 1 || column < 1 || row > Worksheet.MaxRows || column > Worksheet.MaxColumns
                ? throw Com.Error("The cell is outside the worksheet") : new Range(Sheet, new Area(row, column, row, column));

        /// <summary>Relative to the range's first cell, 1-based.</summary>
        public dynamic this[object RowIndex, object ColumnIndex] =>
            Cell(First.R1 + Convert.ToInt32(RowIndex) - 1, First.C1 + Convert.ToInt32(ColumnIndex) - 1);

        /// <summary>
        /// A single cell gives its value (null when empty), an area a 1-based object[,]; a range of several areas gives its
        /// first area. Setting writes one value to every cell; it can be undone and raises Change.
        /// </summary>
        public dynamic Value2
        {
            get
            {
                Area a = First;
                if (a.Rows == 1 && a.Columns == 1)
                    return Sheet.Get(a.R1, a.C1);
                var values = (object[,])Array.CreateInstance(typeof(object), new[] { a.Rows, a.Columns }, new[] { 1, 1 });
                for (int r = 0; r < a.Rows; r++)
                    for (int c = 0; c < a.Columns; c++)
                        values[r + 1, c + 1] = Sheet.Get(a.R1 + r, a.C1 + c);
                return values;
            }
            set
            {
                Sheet.CheckEditable();
                var old = new List<(int, int, object)>();
                object v = value;
                foreach (Area a in Areas)
                    for (int r = 0; r < a.Rows; r++)
                        for (int c = 0; c < a.Columns; c++)
                        {
                            old.Add((a.R1 + r, a.C1 + c, Sheet.Get(a.R1 + r, a.C1 + c)));
                            Sheet.Set(a.R1 + r, a.C1 + c, Normalize(v));
                        }
                Sheet.Application.RecordEdit(Sheet, old);
                Sheet.RaiseChange(this);
            }
        }

        // Excel keeps numbers as double, dates as their serial number, and turns text that is a number into one; "" empties a cell.
        private static object Normalize(object value)
        {
            switch (value)
            {
                case null: case System.Reflection.Missing _: return null;
                case string s:
                    if (s.Length == 0) return null;
                    return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) && !double.IsNaN(d) && !double.IsInfinity(d) ? (object)d : s;
                case bool b: return b;
                case DateTime t: return t.ToOADate();
                case IConvertible n when !(n is char): return Convert.ToDouble(n, CultureInfo.InvariantCulture);
                default: return value.ToString();
            }
        }

        /// <summary>A cell's value as the text Excel compares in Find and AutoFilter.</summary>
        internal static string Text(object value) =>
            value == null ? "" : value is bool b ? (b ? "TRUE" : "FALSE") : value is double d ? d.ToString(CultureInfo.InvariantCulture) : value.ToString();

        /// <summary>
        /// Looks for What (text; * and ? are wildcards, ~ escapes them) case-insensitively unless MatchCase, row by row,
        /// starting after After (default: the range's first cell, which is so searched last) and wrapping round.
        /// LookAt left out keeps the last Find's, as Excel does. As in Excel, on a single cell it searches the whole sheet
        /// from there. Null when nothing matches.
        /// </summary>
        public Range Find(object What, object After = null, object LookIn = null, object LookAt = null, object SearchOrder = null,
            XlSearchDirection SearchDirection = XlSearchDirection.xlNext, object MatchCase = null, object MatchByte = null, object SearchFormat = null)
        {
            Application app = Sheet.Application;
            if (Com.Given(LookAt))
                app.findLookAt = (XlLookAt)Convert.ToInt32(LookAt);
            app.lastFind = Pattern(Text(What), app.findLookAt == XlLookAt.xlWhole, Com.Given(MatchCase) && Convert.ToBoolean(MatchCase));
            return Search(app.lastFind, After);
        }

        private bool IsOneCell => Areas.Length == 1 && First.Rows == 1 && First.Columns == 1;

        /// <summary>Goes on with the last Find's conditions, after After, wrapping round.</summary>
        public Range FindNext(object After = null) =>
            Sheet.Application.lastFind == null ? null : Search(Sheet.Application.lastFind, After);

        internal static Regex Pattern(string what, bool whole, bool matchCase)
        {
            var pattern = new StringBuilder();
            for (int i = 0; i < what.Length; i++)
            {
                char ch = what[i];
                pattern.Append(ch == '~' && i + 1 < what.Length ? Regex.Escape(what[++i].ToString())
                    : ch == '*' ? ".*" : ch == '?' ? "." : Regex.Escape(ch.ToString()));
            }
            return new Regex(whole ? "^(?:" + pattern + ")\\z" : pattern.ToString(),
                RegexOptions.Singleline | RegexOptions.CultureInvariant | (matchCase ? RegexOptions.None : RegexOptions.IgnoreCase));
        }

        private Range Search(Regex pattern, object after)
        {
            Area start = Com.Given(after) ? ((Range)after).First : First;
            Area[] scope = IsOneCell ? Sheet.Cells.Areas : Areas;
            int startArea = Math.Max(0, Array.FindIndex(scope, a => a.Contains(start.R1, start.C1)));
            (int, int, int) startKey = (startArea, start.R1, start.C1);
            (int Area, int Row, int Column)? first = null;
            Area used = Sheet.UsedArea;  // beyond it every cell is empty
            for (int k = 0; k < scope.Length; k++)
            {
                Area a = scope[k];
                for (int r = a.R1; r <= Math.Min(a.R2, used.R2); r++)
                    for (int c = a.C1; c <= Math.Min(a.C2, used.C2); c++)
                    {
                        object value = Sheet.Get(r, c);
                        if (value == null || !pattern.IsMatch(Text(value)))
                            continue;
                        var key = (k, r, c);
                        int order = Comparer<(int, int, int)>.Default.Compare(key, startKey);
                        if (order > 0)
                            return Cell(r, c);
                        first = first ?? key;
                    }
            }
            return first == null ? null : Cell(first.Value.Row, first.Value.Column);
        }

        /// <summary>
        /// The range's first row holds the headers, the rows below are filtered; rows are hidden per sheet. Criteria1 left
        /// out clears that field; "=" (the one other criterion the add-in gives) keeps blank cells; xlFilterValues keeps the cells whose text is in
        /// the array Criteria1. The fields' criteria all apply together.
        /// </summary>
        public dynamic AutoFilter(object Field, object Criteria1 = null, XlAutoFilterOperator Operator = XlAutoFilterOperator.xlAnd,
            object Criteria2 = null, object VisibleDropDown = null)
        {
            Sheet.CheckEditable();
            if (!Sheet.FilterRange.Equals(First))
                NewFilter();
            int field = Convert.ToInt32(Field);
            if (field < 1 || field > First.Columns)
                throw Com.Error("AutoFilter method of Range class failed");
            if (!Com.Given(Criteria1))
                Sheet.FilterCriteria.Remove(field);
            else if (Operator == XlAutoFilterOperator.xlFilterValues)
            {
                var keep = new HashSet<string>(((IEnumerable)Criteria1).Cast<object>().Select(Text), StringComparer.OrdinalIgnoreCase);
                Sheet.FilterCriteria[field] = value => keep.Contains(Text(value));
            }
            else
            {
                Sheet.FilterCriteria[field] = value => value == null;
            }
            Sheet.ApplyFilter();
            return true;
        }

        private void NewFilter()
        {
            Sheet.AutoFilterMode = false;
            Sheet.FilterRange = First;
            Sheet.FilterCriteria = new Dictionary<int, Func<object, bool>>();
        }

        /// <summary>
        /// xlCellTypeVisible: the range's cells in rows not hidden, one area per run of rows. As in Excel, a single cell
        /// stands for the used range, and no such cell throws.
        /// </summary>
        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            if (Type != XlCellType.xlCellTypeVisible)
                throw new NotSupportedException("The stand-in knows only xlCellTypeVisible");
            var visible = new List<Area>();
            foreach (Area a in IsOneCell ? new[] { Sheet.UsedArea } : Areas)
                for (int r = a.R1, start = 0; r <= a.R2 + 1; r++)
                {
                    bool shown = r <= a.R2 && !Sheet.IsHidden(r);
                    if (shown && start == 0) start = r;
                    if (!shown && start > 0) { visible.Add(new Area(start, a.C1, r - 1, a.C2)); start = 0; }
                }
            if (visible.Count == 0)
                throw Com.Error("No cells were found.");
            return new Range(Sheet, visible.ToArray());
        }

        /// <summary>Whether every row of the range is hidden; setting hides or shows them.</summary>
        public bool Hidden
        {
            get => Areas.All(a => Enumerable.Range(a.R1, a.Rows).All(Sheet.IsHidden));
            set
            {
                Sheet.CheckEditable();
                foreach (Area a in Areas)
                    for (int r = a.R1; r <= a.R2; r++)
                        Sheet.SetHidden(r, value);
            }
        }

        /// <summary>Selects the range; as in Excel this fails unless its sheet is the active one.</summary>
        public dynamic Select()
        {
            if (Sheet.Application.ActiveWorkbook?.ActiveSheetObject != Sheet)
                throw Com.Error("Select method of Range class failed");
            return true;
        }

        /// <summary>"$A$1" or "$A$1:$C$4", areas joined by ",".</summary>
        public string get_Address(object RowAbsolute = null, object ColumnAbsolute = null, XlReferenceStyle ReferenceStyle = XlReferenceStyle.xlA1,
            object External = null, object RelativeTo = null) =>
            string.Join(",", Areas.Select(a => a.Address()));

        public IEnumerator GetEnumerator()
        {
            foreach (Area a in Areas)
                for (int r = a.R1; r <= a.R2; r++)
                    for (int c = a.C1; c <= a.C2; c++) yield return Cell(r, c);
        }
    }

    /// <summary>
    /// Marshal.ReleaseComObject takes only COM objects: on .NET Framework a System.__ComObject, on Mono a transparent
    /// proxy of its internal ComInteropProxy. Managed code can make neither, so for any other object it throws
    /// ArgumentException. The add-in releases the Ranges Excel hands it (BaseReport and the two gene searches), so the
    /// stand-in patches that one method at run time (Harmony): for the stand-in's own objects it returns 0, as for a
    /// COM object whose last reference is gone; any other object still goes to the runtime's own method.
    /// </summary>
    internal static class ReleaseComObjectPatch
    {
        internal static void Install()
        {
            try
            {
                new HarmonyLib.Harmony("stand-in.Microsoft.Office.Interop.Excel").Patch(
                    typeof(Marshal).GetMethod(nameof(Marshal.ReleaseComObject), new[] { typeof(object) }),
                    prefix: new HarmonyLib.HarmonyMethod(typeof(ReleaseComObjectPatch), nameof(Prefix)));
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Excel stand-in: Marshal.ReleaseComObject not patched, it will refuse the stand-in's Ranges: " + e.Message);
            }
        }

        private static bool Prefix(object __0, ref int __result)
        {
            if (__0 == null || __0.GetType().Assembly != typeof(Range).Assembly)
                return true;
            __result = 0;
            return false;
        }
    }

    internal static class Com
    {
        public static bool Given(object value) => value != null && !(value is System.Reflection.Missing);

        public static COMException Error(string message) => new COMException(message, unchecked((int)0x800A03EC));
    }
}
