/*
 * Runs each save call of the field apps end to end. A test posts an order, pay, cheque, voucher,
 * GPS point, contact detail or visit through Soap.Call and asserts the returned Result. It then
 * reads the saved row back with Stored, which runs a report query with an equality search on one
 * column. The static helpers build the XML fragments these calls take and put fresh Guids in them,
 * so each run can find its own rows. Inside this class, Order resolves to the local order builder
 * and not to Soap.Order, because class members win over using static imports.
 */
using Xunit;
using static Soap;

/// <summary>
/// The field apps' saves, stored by the Tasks stand-in and read back through a report call.
/// </summary>
public class SaveTests
{
    /// <summary>
    /// Asks GetDataTablesAssistantSale for the table named as ReportCode, searching one column with
    /// operation 2, which Field's summary calls Equal. PageSize is 0 with PageIndex 1, and the
    /// assertions expect every matching row back, as in the count of 2 for OrderItems. The value is
    /// sent through ToString, so a Guid or long is matched in its text form.
    /// </summary>
    static List<Dictionary<string, string>> Stored(string table, string column, object value) =>
        Call("GetDataTablesAssistantSale", E("FiscalYear", Db, "ReportCode", table, "PageSize", 0, "PageIndex", 1,
            "SearchFields", Field(column, 2, value.ToString()), "IMEI", 1)).Rows;

    /// <summary>
    /// Each call makes a new CustomerRecordID. The customer code and store code are parameters so
    /// that tests can send a code that is not a number or an empty store code.
    /// </summary>
    static string Order(Guid id, string customerCode = "1001", string storeCode = "3") =>
        "<order>" + E("OrderID", id, "CustomerCode", customerCode, "CustomerRecordID", Guid.NewGuid(), "OrderDate", "1403/07/01",
            "Description", "test", "StoreCode", storeCode) + "</order>";

    /// <summary>
    /// Each item gets its own OrderItemID, with quantity 2 at unit price 50000. Serials become
    /// xsd:string anyType elements, and the Serials element is left empty when no serial is given.
    /// </summary>
    static string Item(string itemCode, params string[] serials) =>
        "<ClassOrderItem>" + E("OrderItemID", Guid.NewGuid(), "ItemCode", itemCode, "Total", 2, "UnitPrice", 50000)
        + "<Serials>" + string.Concat(serials.Select(s => $"<anyType xsi:type=\"xsd:string\">{s}</anyType>")) + "</Serials></ClassOrderItem>";

    /// <summary>
    /// OrderID ties the pay to its order. MarketerSaves removes the exact element
    /// &lt;Description&gt;cash&lt;/Description&gt; to send a pay that has no description.
    /// </summary>
    static string Pay(Guid order) => E("PayID", Guid.NewGuid(), "CustomerCode", 1001, "OrderID", order, "DateReg", "1403/07/01",
        "Price", 100000, "Description", "cash", "PayType", 1, "AccountCode", 10);

    /// <summary>
    /// The number defaults to "12345". An empty number is sent in
    /// EmptyStoreCodeAndChequeNumberAreAccepted, where the stored ChequeNumber must then read "0".
    /// </summary>
    static string Cheque(Guid order, string number = "12345") => E("ChequeID", Guid.NewGuid(), "CustomerCode", 1001, "OrderID", order,
        "DateReg", "1403/07/01", "ChequeDate", "1403/08/01", "ChequeNumber", number, "AccountNo", "77", "Bank", "Melli", "Price", 120000, "Description", "cheque");

    /// <summary>
    /// Posts one order with items 2001 and 2003, one pay and one cheque, all tied to id.
    /// MarketerSaves expects two OrderItems rows and one row each in Pays and Cheques for that id.
    /// </summary>
    static Answer MarketerOrder(Guid id, string customerCode = "1001") =>
        Call("SendOrderMarketerFennotro", E("FiscalYearID", Db, "MarketerCode", 11) + Order(id, customerCode)
            + "<orderItems>" + Item("2001") + Item("2003") + "</orderItems>"
            + "<pays><ClassPay>" + Pay(id) + "</ClassPay></pays><cheques><ClassCheque>" + Cheque(id) + "</ClassCheque></cheques>");

    [Fact]
    public void SaleAssistantOfflineSaves()
    {
        var id = Guid.NewGuid();
        // IMEI comes after the cheques. order.Number must match the order_No of the Orders row
        // found by the order's own record id.
        var order = Call("SendOrderAssistantSaleOffline", E("FiscalYearID", Db, "MarketerCode", 11) + Order(id) + "<orderItems>" + Item("2001") + "</orderItems>"
            + "<pays><ClassPay>" + Pay(id) + "</ClassPay></pays><cheques><ClassCheque>" + Cheque(id) + "</ClassCheque></cheques>" + E("IMEI", 1));
        Assert.True(order.Result);
        Assert.Equal(order.Number.ToString(), Stored("Orders", "_RecordID", id).Single()["order_No"]);
        Assert.True(Call("SendPayAssistantSaleOffline", E("FiscalYearID", Db, "MarketerCode", 11, "pay", Pay(id), "IMEI", 1)).Result);
        Assert.True(Call("SendChequeAssistantSaleOffline", E("FiscalYearID", Db, "MarketerCode", 11, "cheque", Cheque(id), "IMEI", 1)).Result);
        var line = Guid.NewGuid();
        // The voucher line has its own RecordID so it can be read back, and its Debtor of 5000
        // must appear as _bedeh.
        var voucher = Call("SendVoucherAssistantSaleOffline", E("FiscalYearID", Db, "MarketerCode", 11) + "<vouchers><ClassVoucher>"
            + E("RecordID", line, "VoucherIndex", 1, "Date", "1403/07/02", "VoucherNo", 88, "AccountCode", 1001, "Debtor", 5000, "Creditor", 0)
            + "</ClassVoucher></vouchers>" + E("IMEI", 1));
        Assert.True(voucher.Result);
        Assert.Equal("5000", Stored("VoucherDocs", "_RecordID", line).Single()["_bedeh"]);
    }

    [Fact]
    public void MarketerSaves()
    {
        var id = Guid.NewGuid();
        var order = MarketerOrder(id);
        Assert.True(order.Result);
        Assert.Equal("11", Stored("Orders", "order_No", order.Number).Single()["marketerCode"]);
        Assert.Equal(2, Stored("OrderItems", "OrderID", id).Count);
        Assert.Single(Stored("Pays", "OrderID", id));
        Assert.Single(Stored("Cheques", "OrderID", id));
        Assert.True(Call("SendPayMarketerFennotro", E("FiscalYearID", Db, "MarketerCode", 11, "pay", Pay(id))).Result);
        // The whole Description element is removed, and the pay must still save and come back with
        // a Number above 0.
        var bare = Call("SendPayMarketerFennotro", E("FiscalYearID", Db, "MarketerCode", 11, "pay", Pay(id).Replace("<Description>cash</Description>", "")));
        Assert.True(bare.Result && bare.Number > 0);
        // Sends no pay element at all. The test only requires that the reply's messages lack this
        // fixed text, whose prefix marks the refused order in CustomerCodeThatIsNoNumberIsRefused.
        Assert.DoesNotContain("خطا در ذخیره اطلاعات سفارش سرویس نرم افزار امین", Call("SendPayMarketerFennotro", E("FiscalYearID", Db, "MarketerCode", 11)).Messages);
        Assert.True(Call("SendChequeMarketerFennotro", E("FiscalYearID", Db, "MarketerCode", 11, "cheque", Cheque(id))).Result);
    }

    [Fact]
    public void RestaurantOrders()
    {
        // The order is placed at table 6, and the Orders row found by the returned number must
        // show 6 in miz. TestOrderRestaurant takes only a table number and must likewise store
        // table 7.
        var order = Call("SendOrderAssistantRestaurant", E("FiscalYearID", Db, "UserID", 1, "TableNumber", 6, "IsEdit", "false", "OperationCode", 10,
            "FactorNO", 0) + Order(Guid.NewGuid()) + "<orderItems>" + Item("1011") + "</orderItems>" + E("IMEI", 1));
        Assert.True(order.Result);
        Assert.Equal("6", Stored("Orders", "order_No", order.Number).Single()["miz"]);
        var test = Call("TestOrderRestaurant", E("TableNumber", 7, "IMEI", 1));
        Assert.True(test.Result);
        Assert.Equal("7", Stored("Orders", "order_No", test.Number).Single()["miz"]);
    }

    [Fact]
    public void SaleAssistantOrderAndSerials()
    {
        var serial = "SN-" + Guid.NewGuid();
        // A local function, so the same duplicate query runs before and after the save. Duplicate
        // comes back as the text "False" or "True".
        Answer Check() => Call("CheckDuplicateSaleAssistant", E("FiscalYear", Db, "ItemCode", 2003, "Serial", serial, "IMEI", 1));
        Assert.Equal("False", Check().Rows.Single()["Duplicate"]);
        // Item 2003 carries two serials: the one being checked and a second with "-2" appended.
        // After the save the first one must count as a duplicate.
        var order = Call("SendOrderAssistantSale", E("FiscalYearID", Db, "UserID", 1, "IsEdit", "false", "OperationCode", 10, "FactorNO", 0)
            + Order(Guid.NewGuid()) + "<orderItems>" + Item("2003", serial, serial + "-2") + "</orderItems>" + E("IMEI", 1));
        Assert.True(order.Result);
        Assert.Equal("True", Check().Rows.Single()["Duplicate"]);
    }

    [Fact]
    public void GpsPoints()
    {
        // Builds one point at 35.7, 51.4. The Provider field holds a fresh Guid, so each table can
        // be searched for this run's row alone.
        string Points(string provider) => E("FiscalYearID", Db, "MarketerCode", 11) + "<gpsPoints><ClassGPSPoint>" + E("Latitude", 35.7, "Longitude", 51.4,
            "Provider", provider, "Speed", 0, "TimePoint", "2026-12-14 10:00:00", "Accuracy", 5, "Distance", 0) + "</ClassGPSPoint></gpsPoints>";
        var provider = Guid.NewGuid().ToString();
        Assert.True(Call("SendMarketerGPSPoint", Points(provider)).Result);
        Assert.Equal("35.7", Stored("VisitorPoints", "_Provider", provider).Single()["_Lat"]);
        // The same point goes to a second call, and its row lands in GPSPoints with marketer code
        // 11.
        Assert.True(Call("SendGPSPoint", Points(provider)).Result);
        Assert.Equal("11", Stored("GPSPoints", "_Provider", provider).Single()["_MarketerCode"]);
    }

    [Fact]
    public void CustomersContactDetails()
    {
        // The same RecordID goes to both calls, and the detail is read back from two different
        // tables.
        string Details(Guid id) => "<accountDetails><ClassAccountDetail>" + E("RecordID", id, "CustomerName", "Ali", "Address", "Tehran",
            "Mobile", "0912", "Phone", "021") + "</ClassAccountDetail></accountDetails>";
        var id = Guid.NewGuid();
        Assert.True(Call("SendCustomerAssistantSaleOffline", E("FiscalYearID", Db) + Details(id)).Result);
        Assert.Equal("0912", Stored("SaleAccountDetails", "_RecordID", id).Single()["_Mobile"]);
        Assert.True(Call("SendMarketerAccountDetail", E("FiscalYearID", Db, "MarketerCode", 11) + Details(id)).Result);
        // For the marketer's copy, the marketer code 11 is expected in ID_Level1.
        Assert.Equal("11", Stored("VisitorAccountDetails", "_RecordID", id).Single()["ID_Level1"]);
    }

    [Fact]
    public void Visits()
    {
        var id = Guid.NewGuid();
        // VisitDescriptionRecordID is the key used to read the visit back, through
        // Ssharh_RecordID, with the customer code in CodeHesab.
        Assert.True(Call("SendSaleVisitVisitor", E("FiscalYearID", Db, "MarketerCode", 11) + "<VisitMarketers><ClassVisitMarketer>"
            + E("VisitTime", "10:00", "VisitDate", "1403/07/01", "CustomerCode", 1001, "VisitDescriptionRecordID", id, "Description", "visit")
            + "</ClassVisitMarketer></VisitMarketers>").Result);
        Assert.Equal("1001", Stored("VisitVisitors", "Ssharh_RecordID", id).Single()["CodeHesab"]);
    }

    [Fact]
    public void TwoOrdersGetTwoNumbers()
    {
        // Two orders saved one after the other must not share an order number.
        Assert.NotEqual(MarketerOrder(Guid.NewGuid()).Number, MarketerOrder(Guid.NewGuid()).Number);
    }

    [Fact]
    public void EmptyStoreCodeAndChequeNumberAreAccepted()
    {
        var id = Guid.NewGuid();
        // Sends an empty store code, an empty orderItems element, no pays and a cheque with an
        // empty number, and all of it must still save.
        var order = Call("SendOrderAssistantSaleOffline", E("FiscalYearID", Db, "MarketerCode", 11) + Order(id, storeCode: "") + "<orderItems></orderItems>"
            + "<cheques><ClassCheque>" + Cheque(id, "") + "</ClassCheque></cheques>" + E("IMEI", 1));
        Assert.True(order.Result);
        Assert.Equal("0", Stored("Cheques", "OrderID", id).Single()["ChequeNumber"]);
    }

    [Fact]
    public void CustomerCodeThatIsNoNumberIsRefused()
    {
        // "C-1001" is not a number, so the call must fail with exactly one message that starts
        // with the fixed order-save error prefix.
        var answer = MarketerOrder(Guid.NewGuid(), "C-1001");
        Assert.False(answer.Result);
        Assert.StartsWith("خطا در ذخیره اطلاعات سفارش", answer.Messages.Single());
    }
}
