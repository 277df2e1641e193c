using System;
using System.Web;

/// <summary>
/// Summary description for ClassParameterTrack
/// </summary>
[Serializable]
public class ClassParameterTrack
{
    /// <summary>
    /// Pairs a code with the tracking number given to it.
    /// </summary>
    public string Code { get; set; }
    public long TrackingNumber { get; set; }
}
