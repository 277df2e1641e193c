/*
 * Serializable data holder for one location reading; coordinates, speed, accuracy and distance are
 * doubles, while the time is kept as a string.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for ClassGPSPoint
/// </summary>
[Serializable]
public class ClassGPSPoint
{
    public Double Latitude { get; set; }
    public Double Longitude { get; set; }
    public String Provider { get; set; }
    public Double Speed { get; set; }
    public String TimePoint { get; set; }
    public Double Accuracy { get; set; }
    public Double Distance { get; set; }
}
