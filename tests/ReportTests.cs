/*
 * Drives the web methods through Soap's Call and checks the returned answers: the values of one
 * column in row order, named totals in Sums, the row count, and the Result flag and messages. The
 * fiscal-year lists, the restaurant and sale assistant tables, the marketer, offline-sale and CRM
 * SMS syncs (by tracking date or tracking number, with paging and totals), and reports reached
 * through the data map by branch and report ID are each checked against one fixed data set. Each
 * expected value rests on that data, so editing the data means editing these assertions.
 */
using Xunit;
using static Soap;

/// <summary>
/// Fiscal years, the field apps' tables and syncs, and the data map's service reports, from the Tasks stand-in's data.
/// </summary>
public class ReportTests
{
    /// <summary>
    /// Mapped sends these as CustomerBranchID and ReportID, so the rows MappedServiceReports
    /// expects depend on the data map holding a branch and report with exactly these GUIDs.
    /// </summary>
    const string Branch = "7d0f1a52-4a8e-4c1b-9a3e-2f6b1c0d5e01", Report = "0b9c2f6e-5d41-4e7a-8c3b-1a2d3e4f5a01";

    /// <summary>
    /// Every mapped call names the same branch, fiscal year, year 1403 and report; the body only
    /// adds paging, filters, sort orders and column totals.
    /// </summary>
    static Answer Mapped(string method, string body) =>
        Call(method, E("CustomerBranchID", Branch, "FiscalYear", Db, "Year", 1403, "ReportID", Report) + body);

    [Fact]
    public void FiscalYearDatabases()
    {
        // The full list is expected in this order with two names, and the current-only list keeps
        // just the second one.
        Assert.Equal(new[] { "951597510057", Db }, Call("GetDatabases", "").Column("DatabaseName"));
        Assert.Equal(new[] { Db }, Call("GetCurrentDatabases", "").Column("DatabaseName"));
    }

    [Fact]
    public void RestaurantAssistantTables()
    {
        Assert.Equal(new[] { "1011", "1012" }, Call("GetTestItemRestaurant", E("FiscalYear", Db)).Column("ItemCode"));
        var items = Call("GetDataTablesAssistantRestaurant", E("FiscalYear", Db, "ReportCode", 504321, "PageSize", 10, "PageIndex", 1,
            "SearchFields", Field("name", 0, "Pizza"), "Orderbys", Order("Price", "DESC"), "IMEI", 1));
        Assert.Equal(new[] { "1014", "1011" }, items.Column("ItemCode"));
        Assert.Equal(new[] { "1011", "1014" }, Call("GetReportTestAssistantRestaurant", E("FiscalYear", Db, "ReportCode", 504321, "search", "Pizza")).Column("ItemCode"));
        var table = Call("GetOrderAssistantRestaurant", E("FiscalYear", Db, "UserID", 1, "TableNumber", 4, "OperationCode", 10, "IMEI", 1));
        Assert.Equal(new[] { "1011", "1012" }, table.Column("ItemCode"));
    }

    [Fact]
    public void SaleAssistantTables()
    {
        var items = Call("GetDataTablesAssistantSale", E("FiscalYear", Db, "ReportCode", "Items", "PageSize", 10, "PageIndex", 1,
            "SearchFields", Field("Stock", 5, "0"), "Orderbys", Order("Price", "DESC"), "IMEI", 1));
        Assert.Equal(new[] { "2003", "2001" }, items.Column("ItemCode"));
        var test = Call("GetReportTestAssistantSale", E("FiscalYear", Db, "ReportCode", "Items", "ParentColumn1", "ItemCode", "ParentValue1", 2002,
            "ParentColumn2", "", "ParentValue2", ""));
        Assert.Equal(new[] { "2002" }, test.Column("ItemCode"));
    }

    [Fact]
    public void MarketerSync()
    {
        Assert.Equal(new[] { "1004", "1005" }, Call("SyncTablesMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 10, "PageIndex", 1,
            "DateTraking", "1403/03/10")).Column("Code"));
        // Page size 2 cuts the three rows past tracking number 2 (1003, 1004, 1005) down to the
        // first two, yet TotalRecord still counts all 3, so the total is taken before paging.
        var newer = Call("SyncTablesNewMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 2, "PageIndex", 1, "TrakingNumber", 2));
        Assert.Equal(new[] { "1003", "1004" }, newer.Column("Code"));
        Assert.Equal("3", newer.Sums["TotalRecord"]);
        Assert.Equal(5, Call("SyncTablesNewMarketerFennotroTest", E("FiscalYear", Db, "ReportCode", "Customers", "Page", 1)).Rows.Count);
        Assert.Equal("4", Call("SyncTotalRecordMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "Code",
            "DateTraking", "1403/01/10")).Sums["TotalRecord"]);
        Assert.Equal("2", Call("SyncTotalRecordNewMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "*",
            "TrakingNumber", 3)).Sums["TotalRecord"]);
        Assert.Equal("5", Call("SyncTotalRecordNewMarketerFennotroTest", E("FiscalYear", Db, "ReportCode", "Customers")).Sums["TotalRecord"]);
        // ParentColumn1 and ParentColumn2 both name DateTraking here, giving a range from
        // 1403/02/10 to 1403/04/10 that keeps the three middle customers.
        Assert.Equal(new[] { "1002", "1003", "1004" }, Call("GetReportTestMarketer", E("FiscalYear", Db, "ReportCode", "Customers",
            "ParentColumn1", "DateTraking", "ParentValue1", "1403/02/10", "ParentColumn2", "DateTraking", "ParentValue2", "1403/04/10")).Column("Code"));
    }

    [Fact]
    public void SaleAssistantOfflineSync()
    {
        Assert.Equal(new[] { "1005" }, Call("SyncTablesAssistantSaleOffline", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 10, "PageIndex", 1,
            "DateTraking", "1403/02/10", "IMEI", 1, "UserID", 7)).Column("Code"));
        Assert.Equal(new[] { "1002", "1003", "1005" }, Call("SyncTablesNewAssistantSaleOffline", E("FiscalYear", Db, "ReportCode", "Customers",
            "PageSize", 10, "PageIndex", 1, "TrakingNumber", 1, "IMEI", 1, "UserID", 0, "Year", 1403)).Column("Code"));
        Assert.Equal("2", Call("SyncTotalRecordAssistantSaleOffline", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "Code",
            "DateTraking", "", "IMEI", 1, "UserID", 8)).Sums["TotalRecord"]);
        Assert.Equal("1", Call("SyncTotalRecordNewAssistantSaleOffline", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "Code",
            "TrakingNumber", 4, "IMEI", 1, "UserID", 0)).Sums["TotalRecord"]);
    }

    [Fact]
    public void CrmSmsSync()
    {
        Assert.Equal(new[] { "1003", "1004" }, Call("SyncTablesCRMSMS", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 10, "PageIndex", 1,
            "DateTraking", "", "IMEI", 1, "UserID", 8)).Column("Code"));
        Assert.Equal(new[] { "1005" }, Call("SyncTablesNewCRMSMS", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 10, "PageIndex", 1,
            "TrakingNumber", 3, "IMEI", 1, "UserID", 7)).Column("Code"));
        Assert.Equal("1", Call("SyncTotalRecordCRMSMS", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "Code",
            "DateTraking", "1403/02/10", "IMEI", 1, "UserID", 7)).Sums["TotalRecord"]);
        Assert.Equal("2", Call("SyncTotalRecordNewCRMSMS", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "Code",
            "TrakingNumber", 1, "IMEI", 1, "UserID", 7)).Sums["TotalRecord"]);
        // Two parent filters on different columns must both hold: UserID 8 together with City
        // Tehran leaves only 1004.
        Assert.Equal(new[] { "1004" }, Call("GetReportTestDashbaoard", E("FiscalYear", Db, "ReportCode", "Customers",
            "ParentColumn1", "UserID", "ParentValue1", 8, "ParentColumn2", "City", "ParentValue2", "Tehran")).Column("Code"));
    }

    [Fact]
    public void MappedServiceReports()
    {
        // The Tehran filter keeps 1001 and 1004, and the SumBalance total is expected to be their
        // two balances added, 140.
        var dashboard = Mapped("GetReportDashboardFennotro", E("PageSize", 10, "PageIndex", 1, "SearchFields", Field("City", 2, "Tehran"),
            "ClumnSums", "<ColumnTotalOperation>" + E("AsColumnName", "SumBalance", "ColumnName", "Balance", "Operation", 1) + "</ColumnTotalOperation>"));
        Assert.Equal(new[] { "1001", "1004" }, dashboard.Column("Code"));
        Assert.Equal("140", dashboard.Sums["SumBalance"]);
        Assert.Equal("1005", Mapped("GetReportMarketerFennotro", E("PageSize", 10, "PageIndex", 1, "Orderbys", Order("Balance", "DESC"))).Column("Code")[0]);
        Assert.Equal(new[] { "1002" }, Mapped("GetReportAssistantRestaurant", E("PageSize", 10, "PageIndex", 1,
            "SearchFields", Field("Code", 2, "1002"), "IMEI", 1)).Column("Code"));
        // The MaxBalance total, asked with Operation 2, is expected to be 300 over all the
        // report's rows, since no search field is sent.
        Assert.Equal("300", Mapped("GetReportAssistantSale", E("PageSize", 10, "PageIndex", 1,
            "ClumnSums", "<ColumnTotalOperation>" + E("AsColumnName", "MaxBalance", "ColumnName", "Balance", "Operation", 2) + "</ColumnTotalOperation>",
            "IMEI", 1)).Sums["MaxBalance"]);
    }

    /// <summary>
    /// TrakingNumber -1 returns all five rows but no totals at all, unlike TrakingNumber 0 in
    /// PagesAndTotalRecord, which also returns TotalRecord.
    /// </summary>
    [Fact]
    public void TrakingNumberMinusOneTakesAllRowsWithoutTotal()
    {
        var all = Call("SyncTablesNewMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 10, "PageIndex", 1, "TrakingNumber", -1));
        Assert.Equal(5, all.Rows.Count);
        Assert.Empty(all.Sums);
    }

    [Fact]
    public void EmptyDateTrakingTakesAllRows()
    {
        Assert.Equal(5, Call("SyncTablesMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 10, "PageIndex", 1,
            "DateTraking", "")).Rows.Count);
    }

    [Fact]
    public void PagesAndTotalRecord()
    {
        Answer Page(int index) => Call("SyncTablesNewMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "PageSize", 2, "PageIndex", index, "TrakingNumber", 0));
        var first = Page(1);
        Assert.Equal("5", first.Sums["TotalRecord"]);
        Assert.Equal(new[] { "1003", "1004" }, Page(2).Column("Code"));
        Assert.Equal(new[] { "1005" }, Page(3).Column("Code"));
        // With ColumnName "*", the count covers every row that passes the search fields, so the
        // Tehran filter alone decides the 2.
        Assert.Equal("2", Call("SyncTotalRecordNewMarketerFennotro", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "*", "TrakingNumber", 0,
            "SearchFields", Field("City", 2, "Tehran"))).Sums["TotalRecord"]);
    }

    [Fact]
    public void UserIdZeroTakesEveryUser()
    {
        Assert.Equal("5", Call("SyncTotalRecordAssistantSaleOffline", E("FiscalYear", Db, "ReportCode", "Customers", "ColumnName", "Code",
            "DateTraking", "", "IMEI", 1, "UserID", 0)).Sums["TotalRecord"]);
    }

    [Fact]
    public void UnknownReportIdInDataMapAnswersFalse()
    {
        var answer = Call("GetReportDashboardFennotro", E("CustomerBranchID", Branch, "FiscalYear", Db, "Year", 1403, "ReportID", Guid.NewGuid(),
            "PageSize", 10, "PageIndex", 1));
        Assert.False(answer.Result);
        Assert.Equal(new[] { "خطا" }, answer.Messages);
    }
}
