/*
 * Checks the sync calls that return a marketer's invoice or voucher lines beyond the tracking
 * numbers the app sends for each account code. Sync sends the fiscal year, marketer, paging and
 * any tracks, while the Test variants take no tracks. The TotalRecord sum counts every matching
 * line, whatever the page size.
 */
using Xunit;
using static Soap;

/// <summary>
/// A marketer's invoice and voucher lines past the tracking numbers that the app holds.
/// </summary>
public class SyncLineTests
{
    /// <summary>
    /// Each tuple becomes one ClassParameterTrack. For example, (1001, 2) sends code 1001 with
    /// tracking number 2.
    /// </summary>
    static string Tracks(params (int Code, int Tracking)[] tracks) => "<ParameterTracks>" + string.Concat(tracks.Select(t =>
        "<ClassParameterTrack>" + E("Code", t.Code, "TrackingNumber", t.Tracking) + "</ClassParameterTrack>")) + "</ParameterTracks>";

    /// <summary>
    /// With the default empty tracks, no ParameterTracks element is sent.
    /// </summary>
    static Answer Sync(string method, string marketer, int pageSize, int pageIndex, string tracks = "") =>
        Call(method, E("FiscalYear", Db, "MarketerCode", marketer, "PageSize", pageSize, "PageIndex", pageIndex) + tracks);

    [Fact]
    public void MarketerInvoiceLines()
    {
        // Code 1001 past 2 returns tracking numbers 3, 4 and 5, with TotalRecord 3. The Test
        // variant returns all five lines.
        var lines = Sync("SyncMarketerFactor", "11", 10, 1, Tracks((1001, 2)));
        Assert.Equal(new[] { "3", "4", "5" }, lines.Column("TrakingNumber"));
        Assert.Equal("3", lines.Sums["TotalRecord"]);
        Assert.Equal(5, Sync("SyncMarketerFactorTest", "11", 10, 1).Rows.Count);
    }

    [Fact]
    public void MarketerVoucherLines()
    {
        // 1001 past 1 and 1002 past 3 leave a single line, with tracking number 2.
        var lines = Sync("SyncMarketerVoucher", "11", 10, 1, Tracks((1001, 1), (1002, 3)));
        Assert.Equal(new[] { "2" }, lines.Column("TrakingNumber"));
        Assert.Equal("1", lines.Sums["TotalRecord"]);
        Assert.Equal(new[] { "1001", "1001", "1002" }, Sync("SyncMarketerVoucherTest", "11", 10, 1).Column("CodeHesab"));
    }

    [Fact]
    public void TrackingNumberPastNewestLineLeavesCodeOut()
    {
        // 1001 past 3 returns only the two lines of code 1002.
        Assert.Equal(new[] { "1002", "1002" }, Sync("SyncMarketerFactor", "11", 10, 1, Tracks((1001, 3))).Column("CustomerCode"));
    }

    [Fact]
    public void SecondPage()
    {
        // Page 2 of size 2 holds tracking numbers 3 and 4, while TotalRecord still counts all 5
        // lines.
        var page = Sync("SyncMarketerFactorTest", "11", 2, 2);
        Assert.Equal(new[] { "3", "4" }, page.Column("TrakingNumber"));
        Assert.Equal("5", page.Sums["TotalRecord"]);
    }

    [Fact]
    public void MarketerWithNoLines()
    {
        // Marketer 99 still succeeds, with no rows and TotalRecord "0".
        var lines = Sync("SyncMarketerFactor", "99", 10, 1);
        Assert.True(lines.Result);
        Assert.Empty(lines.Rows);
        Assert.Equal("0", lines.Sums["TotalRecord"]);
    }
}
