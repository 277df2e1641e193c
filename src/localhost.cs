using System;

namespace localhost
{
    /// <summary>
    /// The data map's types, as the sync server hands them out and ServerValidate.map stores them
    /// (XmlSerializer, shifted by Encription).
    /// </summary>
    public class ServerValidate
    {
        public SyncCustomer Customer { get; set; }
    }

    public class SyncCustomer
    {
        public SyncCustomerBranch[] ListCustomerBranch { get; set; }
    }

    public class SyncCustomerBranch
    {
        public Guid CustomerBranchID { get; set; }
        public DBConnection Connection { get; set; }
        public SyncReportGroup[] ListReportGroup { get; set; }
    }

    public class SyncReportGroup
    {
        public SyncReport[] ListReport { get; set; }
    }

    /// <summary>
    /// A report of a branch: SQLServer reports run Query on the branch's own database,
    /// Service reports go to the back office's Tasks service by ReportCode.
    /// </summary>
    public class SyncReport
    {
        public Guid ReportID { get; set; }
        public string ReportCode { get; set; }
        public EnTypeConnect TypeConnect { get; set; }
        public string Query { get; set; }
        public string OrderBy { get; set; }
    }

    public class DBConnection
    {
        public string IP { get; set; }
        public string DatabaseName { get; set; }
        public bool PersistSecurity { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ServerVersion { get; set; }
    }

    public enum EnTypeConnect
    {
        SQLServer,
        Service
    }
}
