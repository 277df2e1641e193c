/*
 * Serializable data holder for one voucher row: a Guid RecordID, an int VoucherIndex, and decimal
 * account code, Debtor and Creditor amounts.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassVoucher
/// </summary>
[Serializable]
public class ClassVoucher
{
    public Guid RecordID { get; set; }
    public int VoucherIndex { get; set; }
    public string Date { get; set; }
    public decimal VoucherNo { get; set; }
    public decimal AccountCode { get; set; }
    public decimal Debtor { get; set; }
    public decimal Creditor { get; set; }
    public string Description { get; set; }
}
