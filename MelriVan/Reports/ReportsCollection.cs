using System.Collections.Generic;
using System.Runtime.Serialization;

namespace MelriVan.Reports
{
    /// <summary>
    /// Nastaveni sestav relace (JSON pole ReportItem)
    /// </summary>
    [CollectionDataContract]
    public class ReportsCollection : List<ReportItem>
    {
        /// <summary>
        /// Finds the report by type and IdReport (0 = the default receipt, for Bon the ticket id
        /// from the print data). A client-printed report gets its model on first use.
        /// </summary>
        public ReportItem ReportItemFind(ReportTypeEnum type, int id)
        {
            foreach (ReportItem item in this)
            {
                if (item.ReportType == type && item.IdReport == id)
                {
                    if (item.ReportModel == null)
                    {
                        item.Prepare(out AppException aEx);
                    }
                    return item;
                }
            }
            return null;
        }

        public void PrepareReportsLogo()
        {
            foreach (ReportItem item in this)
            {
                item.PrepareLogo();
            }
        }
    }
}
