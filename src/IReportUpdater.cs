/*
 * Reports whether a report can be updated, and updates it.
 */
namespace ExcelAddIn1
{
    public interface IReportUpdater
    {
        bool UpdateReport();
        bool IsUpdateable();
    }
}
