using System.Collections.Generic;

namespace ExcelAddIn1
{
    /// <summary>
    /// A gene category: its name, the IDs of its rows in the report table and its colour (a WPF Color,
    /// kept as its text). Kept in the report sheet's properties as JSON.
    /// </summary>
    public class GeneGroupInfo
    {
        public GeneGroupInfo() { }

        public GeneGroupInfo(string groupName, List<string> groupIDs, object color)
        {
            GroupName = groupName;
            GroupIDs = groupIDs;
            Color = color?.ToString();
        }

        public string GroupName { get; set; }
        public List<string> GroupIDs { get; set; }
        public string Color { get; set; }
        public bool IsSelected { get; set; }
    }

    /// <summary>
    /// A cell-type group.
    /// </summary>
    public class GeneGroupInfo2
    {
        public GeneGroupInfo2() { }

        public GeneGroupInfo2(string groupName, List<string> groupIDs, object color)
        {
            GroupName = groupName;
            GroupIDs2 = groupIDs;
            Color = color?.ToString();
        }

        public string GroupName { get; set; }
        public List<string> GroupIDs2 { get; set; }
        public string Color { get; set; }
        public bool IsSelected2 { get; set; }
    }

    /// <summary>
    /// A group of highly variable genes.
    /// </summary>
    public class GeneGroupInfo3
    {
        public GeneGroupInfo3() { }

        public GeneGroupInfo3(string groupName, List<string> groupIDs, object color)
        {
            GroupName = groupName;
            GroupIDs3 = groupIDs;
            Color = color?.ToString();
        }

        public string GroupName { get; set; }
        public List<string> GroupIDs3 { get; set; }
        public string Color { get; set; }
        public bool IsSelected3 { get; set; }
    }
}
