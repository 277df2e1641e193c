/*
 * Serializable data holder for one voucher line, with decimal Debtor and Creditor amounts against
 * CodeHesab and a Guid RecordID.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassMarketerVoucherItem
/// </summary>
[Serializable]
public class ClassMarketerVoucherItem
{
    public decimal Debtor { get; set; }
    public decimal Creditor { get; set; }
    public decimal CodeHesab { get; set; }
    public string Date { get; set; }
    public decimal Radif { get; set; }
    public Guid RecordID { get; set; }
    public decimal VoucherNo { get; set; }
    public string Description { get; set; }
    /// <summary>
    /// Long, like TrakingNumber on ClassFactorItem.
    /// </summary>
    public long TrakingNumber { get; set; }
}
