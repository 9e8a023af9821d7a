/*
 * Declares how callers open three gene-group settings dialogs and read the current groups, plus a
 * callback delegate taking a string list.
 */
using System.Collections;
using System.Collections.Generic;

namespace ExcelAddIn1.Controls
{
    public delegate void DataGetEventHandlder2(List<string> item);

    public interface IGeneGroupFilter
    {
        void OpenGeneGroupSettings();
        void OpenGeneGroupSettings_CT();
        void OpenGeneGroupSettings_HVG();
        IEnumerable GetGeneGroupList();
    }
}
