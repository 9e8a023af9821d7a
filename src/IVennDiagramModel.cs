/*
 * Describes a Venn diagram's samples and regions, and counts or lists a region's up, down, contra
 * and all genes; each region name defaults to an empty string.
 */
using System.Collections.Generic;

namespace ExcelAddIn1
{
    public interface IVennDiagramModel
    {
        List<string> SampleNames { get; }

        int SampleCount { get; }
        int RegionCount { get; }

        int GetUpCount(string regionName = "");
        int GetDnCount(string regionName = "");
        int GetContraCount(string regionName = "");
        List<string> GetAllGenes(string regionName = "");
        List<string> GetUpGenes(string regionName = "");
        List<string> GetDnGenes(string regionName = "");
        List<string> GetContraGenes(string regionName = "");
    }
}
