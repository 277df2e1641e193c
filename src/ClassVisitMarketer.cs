/*
 * Serializable data holder for one visit, with date and time as separate strings and CustomerCode
 * as a decimal instead of text.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassVisitMarketer
/// </summary>
[Serializable]
public class ClassVisitMarketer
{
    public string VisitTime { get; set; }
    public string VisitDate { get; set; }
    public decimal CustomerCode { get; set; }
    public Guid VisitDescriptionRecordID { get; set; }
    public string Description { get; set; }
}
