/*
 * Builds significance results for one sample from a GO graph source, with separate variants for
 * cell types and HVG.
 */
using System.Collections.Generic;

namespace ExcelAddIn1.Models
{
    public interface IGroupGraphModel
    {
        IEnumerable<Significant> Significants { get; }
        void Make(IReportGOGraph reportGOGraph, string sampleName);
        void Make_CT(IReportGOGraph reportGOGraph, string sampleName);
        void Make_HVG(IReportGOGraph reportGOGraph, string sampleName);
    }
}
