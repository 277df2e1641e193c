/*
 * Serializable data holder for one visit view row, with separate date and time strings, a long
 * level ID and a decimal CodeHesab.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for clsViewVisitVisitor
/// </summary>
[Serializable]
public class clsViewVisitVisitor
{
    public  string VisitDate { get; set; }
    public string VisitTime { get; set; }
    public long IDLevelAfloat { get; set; }
    public decimal CodeHesab { get; set; }
    public Guid Ssharh_RecordID { get; set; }
    public string Description { get; set; }



}
