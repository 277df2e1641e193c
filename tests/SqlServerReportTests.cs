/*
 * Runs report calls against three branches whose ids differ only in their last digit, and checks
 * search, ordering and paging over the Products rows, coded 101 to 107. Report builds every
 * request, so each test only gives the branch digit, the paging, search and order fragments, and
 * sometimes the method. Several tests repeat the same query on two branches to show that both give
 * the same rows.
 */
using Xunit;
using static Soap;

/// <summary>
/// The data map's SQL Server reports, run by wsvc itself on the SQL Server stand-in's Products table.
/// </summary>
public class SqlServerReportTests
{
    /// <summary>
    /// Each value is the last character appended to both the branch Guid and the report Guid.
    /// Unreachable is the branch that answers with a failure.
    /// </summary>
    const string Sql2000 = "2", Later = "3", Unreachable = "4";

    /// <summary>
    /// Branch "3" gives ids ending in 5e03 and 5a03. IMEI is left out whenever the method name
    /// contains "Fennotro".
    /// </summary>
    static Answer Report(string branch, string body, string method = "GetReportAssistantSale") =>
        Call(method, E("CustomerBranchID", "7d0f1a52-4a8e-4c1b-9a3e-2f6b1c0d5e0" + branch, "FiscalYear", Db, "Year", 1403,
            "ReportID", "0b9c2f6e-5d41-4e7a-8c3b-1a2d3e4f5a0" + branch) + body + (method.Contains("Fennotro") ? "" : E("IMEI", 1)));

    [Fact]
    public void MappedSqlServerReports()
    {
        var byCode = E("Orderbys", Order("Code", "ASC"));
        // Page 1 of size 3, sorted by Code, gives 101, 102, 103.
        Assert.Equal(new[] { "101", "102", "103" }, Report(Later, E("PageSize", 3, "PageIndex", 1) + byCode, "GetReportDashboardFennotro").Column("Code"));
        Assert.Equal(new[] { "Black Tea", "Coffee" }, Report(Sql2000, E("PageSize", 2, "PageIndex", 1, "Orderbys", Order("Name", "ASC")),
            "GetReportMarketerFennotro").Column("Name"));
        Assert.Equal(new[] { "104", "105", "106" }, Report(Later, E("PageSize", 3, "PageIndex", 1, "SearchFields", Field("GroupName", 2, "Food")) + byCode,
            "GetReportAssistantRestaurant").Column("Code"));
        Assert.Equal(new[] { "Soap" }, Report(Sql2000, E("PageSize", 5, "PageIndex", 1, "SearchFields", Field("GroupName", 2, "Home")) + byCode).Column("Name"));
    }

    [Fact]
    public void SearchFieldWithTwoValuesMatchesEither()
    {
        // Two values under one Equal search return the union of both groups, four codes in all.
        var answer = Report(Later, E("PageSize", 10, "PageIndex", 1, "SearchFields", Field("GroupName", 2, "Home", "Drinks")));
        Assert.Equal(new[] { "101", "102", "103", "107" }, answer.Column("Code"));
    }

    [Fact]
    public void IsNotNullSearchWithNoValues()
    {
        // Operation 9 with no values still runs, and all 7 rows come back.
        Assert.Equal(7, Report(Later, E("PageSize", 10, "PageIndex", 1, "SearchFields", Field("GroupName", 9))).Rows.Count);
    }

    [Fact]
    public void LikeSearch()
    {
        // Operation 0 with "Tea" matches only the two names that contain it.
        Assert.Equal(new[] { "101", "102" }, Report(Sql2000, E("PageSize", 10, "PageIndex", 1, "SearchFields", Field("Name", 0, "Tea"))).Column("Code"));
    }

    [Fact]
    public void OrderByDescending()
    {
        // Descending price order must give 104 then 103 on both branches.
        foreach (var branch in new[] { Sql2000, Later })
        {
            Assert.Equal(new[] { "104", "103" }, Report(branch, E("PageSize", 2, "PageIndex", 1, "Orderbys", Order("Price", "DESC"))).Column("Code"));
        }
    }

    [Fact]
    public void SecondPageInBothPagingForms()
    {
        foreach (var branch in new[] { Sql2000, Later })
        {
            // Page 2 of size 2 skips two rows, so codes 103 and 104 come back on both branches.
            Assert.Equal(new[] { "103", "104" }, Report(branch, E("PageSize", 2, "PageIndex", 2, "Orderbys", Order("Code", "ASC"))).Column("Code"));
        }
    }

    [Fact]
    public void ReportsOwnOrderByWhenNoneIsSent()
    {
        foreach (var branch in new[] { Sql2000, Later })
        {
            // With no Orderbys, the report's own ordering must still give the codes in ascending
            // order.
            Assert.Equal(new[] { "101", "102", "103" }, Report(branch, E("PageSize", 3, "PageIndex", 1)).Column("Code"));
        }
    }

    [Fact]
    public void UnreachableDatabaseAnswersFalse()
    {
        // Must fail with exactly the one fixed message shown, and no rows.
        var answer = Report(Unreachable, E("PageSize", 10, "PageIndex", 1));
        Assert.False(answer.Result);
        Assert.Equal(new[] { "خطا در ارتباط با پایگاه داده" }, answer.Messages);
    }
}
