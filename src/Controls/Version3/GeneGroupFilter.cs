/*
 * Gives one report a gene-group filter: each settings method opens a tool window tied to the
 * stored report, and the list method returns that report's group values.
 */
using ExcelAddIn1.Dialogs;
using System.Collections;

namespace ExcelAddIn1.Controls.Version3
{
    public class GeneGroupFilter : IGeneGroupFilter
    {
        BaseReport report;

        public GeneGroupFilter(BaseReport report)
        {
            this.report = report;
        }
        void IGeneGroupFilter.OpenGeneGroupSettings()
        {
            GeneCategorySettingTool settingTool = new GeneCategorySettingTool() { Report = report };
            // Show opens the tool without blocking, so this method returns while the tool stays
            // open; the owner comes from an as cast, which gives null if Application is not an
            // IWin32Window.
            settingTool.Show(Globals.ExDEGAAddIn.Application as System.Windows.Forms.IWin32Window);
        }

        void IGeneGroupFilter.OpenGeneGroupSettings_CT()
        {
            GeneCategorySettingTool2 settingTool = new GeneCategorySettingTool2() { Report = report };
            settingTool.Show(Globals.ExDEGAAddIn.Application as System.Windows.Forms.IWin32Window);
        }

        void IGeneGroupFilter.OpenGeneGroupSettings_HVG()
        {
            GeneCategorySettingTool3 settingTool = new GeneCategorySettingTool3() { Report = report };
            settingTool.Show(Globals.ExDEGAAddIn.Application as System.Windows.Forms.IWin32Window);
        }
        IEnumerable IGeneGroupFilter.GetGeneGroupList()
        {
            // Returns null, not an empty collection, when the report or its dictionary is null or
            // the dictionary is empty, because a null Count never compares greater than 0.
            if (report?.geneGroupDict?.Count > 0)
            {
                return report.geneGroupDict.Values;
            }
            else return null;
        }
    }
}
