// The host's part: a small program that plays Excel on the Excel stand-in. It starts "Excel", loads the
// add-in through the VSTO stand-in's lifecycle, opens a report workbook, makes the gestures a user makes
// (edit a cell, save, click the ribbon, close) so that the stand-in raises the events Excel raises, and
// prints what the add-in did. WPF does not run on Mono: where a step reaches WPF, it says so.
using System;
using System.IO;
using System.Linq;
using ExcelAddIn1;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Ribbon;
using Excel = Microsoft.Office.Interop.Excel;

static class Program
{
    static int Main(string[] args)
    {
        // Work on a copy, so that saving leaves the sample as it is.
        string path = Path.Combine(Path.GetTempPath(), "ExSCEA-" + Path.GetFileName(args.Length > 0 ? args[0] : "SampleReport.xlsj"));
        File.Copy(args.Length > 0 ? args[0] : "SampleReport.xlsj", path, true);

        var app = new Excel.Application();
        app.WorkbookOpen += wb => Console.WriteLine($"  Excel raised WorkbookOpen({wb.Name})");
        app.WorkbookActivate += wb => Console.WriteLine($"  Excel raised WorkbookActivate({wb.Name})");
        app.WorkbookDeactivate += wb => Console.WriteLine($"  Excel raised WorkbookDeactivate({wb.Name})");
        app.WorkbookBeforeSave += (Excel.Workbook wb, bool ui, ref bool cancel) => Console.WriteLine($"  Excel raised WorkbookBeforeSave({wb.Name})");
        app.WorkbookAfterSave += (wb, ok) => Console.WriteLine($"  Excel raised WorkbookAfterSave({wb.Name}, {ok})");
        app.WorkbookBeforeClose += (Excel.Workbook wb, ref bool cancel) => Console.WriteLine($"  Excel raised WorkbookBeforeClose({wb.Name})");

        var addIn = AddInRuntime.Load<ExDEGAAddIn>(app);
        Console.WriteLine($"ExSCEA {addIn.Version} started");
        var tab = AddInRuntime.Ribbons(addIn).OfType<RibbonBase>().SelectMany(r => r.Tabs).First();
        var buttons = tab.Groups.SelectMany(g => g.Items).OfType<RibbonToggleButton>().ToList();
        Console.WriteLine($"Ribbon tab \"{tab.Label}\" ({tab.Name}), buttons: {string.Join(", ", buttons.Select(b => $"\"{b.Label}\" ({b.Name})"))}; visible: {tab.Visible}");

        Excel.Workbook book = null;
        Step("Open " + Path.GetFileName(path), () => book = app.Workbooks.Open(path));
        book = book ?? app.ActiveWorkbook;
        var info = new ReportInfo(book);
        Excel.Worksheet sheet = info.Worksheet ?? book.ActiveSheet;
        Console.WriteLine($"  the workbook is a company report: {info.IsLORDALOR()}");
        if (info.IsLORDALOR())
            Console.WriteLine($"  {info.ReportType}, {info.AnalysisType}, version {info.Version}; at the last version: {info.IsLUVCheck()}");
        Console.WriteLine($"  sheet protected: {sheet.ProtectContents}; report registered: {addIn.GetReport(book.Name) != null}; ribbon tab visible: {tab.Visible}");

        Step("Edit cell B3", () => sheet.Cells[3, 2].Value2 = "EDITED");
        Console.WriteLine($"  B3 now holds: {sheet.Cells[3, 2].Value2}");
        Step("Right-click B3", () => sheet.RightClick(sheet.Cells[3, 2]));
        Step("Recalculate", () => app.Calculate());
        Step("Save", () => book.Save());
        Console.WriteLine($"  sheet protected: {sheet.ProtectContents}");
        foreach (var button in buttons)
            Step($"Click \"{button.Label}\"", () => button.PerformClick());
        Console.WriteLine($"  task panes: {AddInRuntime.TaskPanes(addIn).Count}");
        Step("Close " + book.Name, () => book.Close());
        Console.WriteLine($"  sheet protected: {sheet.ProtectContents}; open workbooks: {app.Workbooks.Count}");

        AddInRuntime.Unload(addIn);
        Console.WriteLine("ExSCEA shut down");
        return 0;
    }

    static void Step(string what, Action action)
    {
        Console.WriteLine(what);
        try
        {
            action();
        }
        catch (Exception e)
        {
            var root = e.GetBaseException();
            bool wpf = new[] { "PresentationFramework", "PresentationCore", "WindowsBase", "WindowsFormsIntegration" }.Any(root.Message.Contains);
            Console.WriteLine(wpf ? $"  WPF stops it here (Mono has no WPF): {root.Message.Split('\n')[0]}"
                                  : $"  {root.GetType().Name}: {root.Message.Split('\n')[0]}");
        }
    }
}
