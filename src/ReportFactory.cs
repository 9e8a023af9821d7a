/*
 * Picks the report class for a ReportInfo, returning null when no class matches.
 */
using ExcelAddIn1.Reports.Version3;
using System;

namespace ExcelAddIn1
{
    public class ReportFactory
    {
        public static BaseReport Create(ReportInfo ri)
        {
            // A TEST report type is chosen before the version is checked.
            if (ri.ReportType == ReportType.TEST)
            {
                return new NEW_Report(ri);
            }
            switch (ri.Version)
            {
                case "3.0":
                case "4.0":
                    return CreateVersion3(ri);
            }

            return null;
        }

        private static BaseReport CreateVersion3(ReportInfo ri)
        {
            // For versions 3.0 and 4.0, only single-cell analysis produces a report.
            if (ri.AnalysisType == AnalysisType.SingleCell)
            {
                return new RNARepeat(ri);
            }
            return null;
        }
    }
}
