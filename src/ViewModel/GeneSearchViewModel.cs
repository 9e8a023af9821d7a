/*
 * Searches the report sheet's used range for cells containing the entered text and, if the user
 * confirms, filters the report to the rows that hold a match. Search clears existing filters and
 * walks Excel's Find and FindNext results until they wrap to the first hit. It turns each hit's
 * sheet row into an index into the report's key list and hands those keys to FilterWithKey. Screen
 * updating is switched off during the search, and the finally block restores it and releases the
 * COM ranges. Cancel clears the text and asks the report to update with FoldType.Both.
 */
using Microsoft.Office.Interop.Excel;
using Syncfusion.Windows.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;

namespace ExcelAddIn1.ViewModel
{
    public class GeneSearchViewModel : NotificationObject
    {
        private string keySearch;
        public string KeySearch
        {
            get
            {
                return this.keySearch;
            }
            set
            {
                this.keySearch = value;
                this.RaisePropertyChanged("KeySearch");
            }
        }
        public void Search()
        {
            BaseReport report = Globals.ExDEGAAddIn.CurrentReport;

            Microsoft.Office.Interop.Excel.Range hit = null;

            Microsoft.Office.Interop.Excel.Range datarange = null;

            if (string.IsNullOrEmpty(KeySearch))
            {
                MessageBox.Show("Please enter search information.");
            }
            else
            {
                try
                {
                    //data 길이 불러옴         
                    datarange = report.Sheet.UsedRange;
                    int datacol = datarange.Columns.Count;
                    int datarow = datarange.Rows.Count;
                    Globals.ExDEGAAddIn.Application.ScreenUpdating = false;

                    // Filters are cleared before Find, whatever the user answers later.
                    report.FilterAllData(true);

                    // xlPart matches the text anywhere inside a cell. When nothing matches, Find
                    // returns null and the get_Address call below throws, which the catch reports
                    // as no match.
                    hit = datarange
                        .Find(KeySearch, Type.Missing, Type.Missing, XlLookAt.xlPart, Type.Missing, XlSearchDirection.xlNext, Type.Missing, Type.Missing, Type.Missing);

                    List<int> rowindex = new List<int>();
                    // Address of first cell found
                    string firstaddress = hit.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing);

                    do
                    {
                        // Rows 1 and 2 are skipped, and a row with several matching cells is
                        // counted once; a hit on row 5 is stored as 3.
                        if(hit.Row>2 && !rowindex.Contains(hit.Row - 2))
                        {
                            rowindex.Add(hit.Row - 2);
                        }

                        // FindNext wraps round, so the loop ends on returning to the first hit.
                        // Each hit is released once the next one is found.
                        Microsoft.Office.Interop.Excel.Range next = datarange.FindNext(hit);
                        Marshal.ReleaseComObject(hit);
                        hit = next;
                    }
                    while (hit.get_Address(Type.Missing, Type.Missing, XlReferenceStyle.xlA1, Type.Missing, Type.Missing) != firstaddress);


                    // The count shown is the number of distinct rows, not of matching cells.
                    MessageBoxResult result = MessageBox.Show("Match Count: " + rowindex.Count.ToString(), " ", MessageBoxButton.YesNo);

                    if (result == MessageBoxResult.Yes)
                    {
                        var keys = report.GetKeyData(false);
                        var filteredKeys = new List<string>();

                        foreach (int i in rowindex)
                        {
                            // Stored index i maps to keys[i - 1], so a hit on sheet row 5 (index
                            // 3) selects keys[2], the third key.
                            filteredKeys.Add(keys[i - 1]);
                        }

                        report.FilterWithKey(filteredKeys.ToArray(), true); 
                    }
                    else
                    {
                        rowindex.Clear();
                    }
                }
                catch (Exception e)
                {
                    // Only a missing first match is "no match"; any other error is shown as it is.
                    MessageBox.Show(hit == null ? "No matching data." : e.Message);
                    
                }
                finally
                {
                    Globals.ExDEGAAddIn.Application.ScreenUpdating = true;

                    if (hit != null)
                    {
                        Marshal.ReleaseComObject(hit);
                    }

                    if (datarange != null)
                    {
                        Marshal.ReleaseComObject(datarange);
                    }
                }
            }
        }

        /// <summary>
        /// Relies on the current report implementing IReportController; the text is cleared before
        /// Update(FoldType.Both) is called.
        /// </summary>
        public void Cancel()
        {
            this.KeySearch = string.Empty;
            IReportController controller = Globals.ExDEGAAddIn.CurrentReport as IReportController;
            controller.Update(FoldType.Both);
        }
    }
}
