/*
 * Serializable data holder for a single cheque; its only logic is the constructor's default for
 * ChequeType.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassCheque
/// </summary>
[Serializable]
public class ClassCheque
{
    public ClassCheque()
    {
        // A new instance starts with ChequeType 1 instead of the byte default of 0.
        ChequeType = 1;
    }

    public Guid ChequeID { get; set; }
    public string CustomerCode { get; set; }
    public string OrderID { get; set; }
    public string DateReg { get; set; }
    public string ChequeDate { get; set; }
    public string ChequeNumber { get; set; }
    public string AccountNo { get; set; }
    public string Bank { get; set; }
    public double Price { get; set; }
    public string Description { get; set; }
    public byte ChequeType { get; set; }
    
}
