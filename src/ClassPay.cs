/*
 * Serializable data holder for one payment; the constructor sets PayType to 1 instead of the byte
 * default of 0.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassPay
/// </summary>
[Serializable]
public class ClassPay
{
    public ClassPay()
    {
        PayType = 1;
    }

    public Guid PayID { get; set; }
    public string CustomerCode { get; set; }
    public string OrderID { get; set; }
    public string DateReg { get; set; }
    public double Price { get; set; }
    public string Description { get; set; }
    public byte PayType { get; set; }
    /// <summary>
    /// A string here, unlike the decimal AccountCode on ClassVoucher.
    /// </summary>
    public string AccountCode { get; set; }

}
