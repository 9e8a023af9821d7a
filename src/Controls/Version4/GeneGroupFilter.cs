/*
 * Ties gene-group settings and listing to one report. The three settings methods each open a
 * different gene category settings dialog bound to that report. GetGeneGroupList returns the
 * report's gene groups.
 */
using ExcelAddIn1.Reports;
using System.Collections.Generic;

namespace ExcelAddIn1.Controls.Version4
{
    public class GeneGroupFilter : IGeneGroupFilter
    {
        /// <summary>
        /// Set only in the constructor and shared by every dialog opened here.
        /// </summary>
        BaseReport report;

        public GeneGroupFilter(BaseReport report)
        {
            this.report = report;
        }

        void IGeneGroupFilter.OpenGeneGroupSettings()
        {
            ExcelAddIn1.Dialogs.GeneCategorySettingTool setting = new Dialogs.GeneCategorySettingTool();
            setting.Report = report;
            setting.Show(Globals.ExDEGAAddIn.Application as System.Windows.Forms.IWin32Window);
        }

        void IGeneGroupFilter.OpenGeneGroupSettings_CT()
        {
            ExcelAddIn1.Dialogs.GeneCategorySettingTool2 setting = new Dialogs.GeneCategorySettingTool2();
            setting.Report = report;
            setting.Show(Globals.ExDEGAAddIn.Application as System.Windows.Forms.IWin32Window);
        }

        void IGeneGroupFilter.OpenGeneGroupSettings_HVG()
        {
            ExcelAddIn1.Dialogs.GeneCategorySettingTool3 setting = new Dialogs.GeneCategorySettingTool3();
            setting.Report = report;
            setting.Show(Globals.ExDEGAAddIn.Application as System.Windows.Forms.IWin32Window);
        }

        System.Collections.IEnumerable IGeneGroupFilter.GetGeneGroupList()
        {
            // A null report, a null dictionary and an empty dictionary all give null rather than
            // an empty sequence, so callers must check for null.
            if (report?.geneGroupDict?.Count > 0)
                return report.geneGroupDict.Values;
            else
                return null;
        }
    }
}
