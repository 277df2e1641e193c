/*
 * Saves an object to a file as XML and loads it back, either as plain XML or with every character
 * shifted by an integer password. The shifted pair turns the object into text with XmlSerializer
 * and a MemoryStream, then runs that text through Encript on write and Decript on read. The same
 * type and password must be used in both directions for the XML to come back intact.
 */
using System;
using System.Web;

/// <summary>
/// Summary description for Encription
/// </summary>
public class Encription
{
    /// <summary>
    /// Deletes any existing file first, then writes the shifted XML text. Any failure is rethrown
    /// as a plain Exception that carries only the original message.
    /// </summary>
    public static void CreateEncriptFile(string pathFile, object schema, Type type, int password)
    {
        try
        {
            if (System.IO.File.Exists(pathFile))
            {
                System.IO.File.Delete(pathFile);
            }

            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(type);
            serializer.Serialize(memoryStream, schema);

            // Serialize leaves the stream at its end, so it is rewound before reading; without
            // this, ReadToEnd would return an empty string.
            memoryStream.Position = 0;
            System.IO.StreamReader sR = new System.IO.StreamReader(memoryStream);
            string dataOriginal = sR.ReadToEnd();

            System.IO.File.WriteAllText(pathFile, Encript(dataOriginal, password));

        }
        catch (Exception ex)
        {
            throw new Exception(ex.Message);
        }
    }

    /// <summary>
    /// Reverses CreateEncriptFile by reading the text, unshifting it and deserializing it. A
    /// missing file, a wrong password or malformed XML all land in the empty catch, so the method
    /// then returns null.
    /// </summary>
    public static object CreateDecriptFile(string pathFile, Type type, int password)
    {
        object list = null;
        try
        {
            string Data = System.IO.File.ReadAllText(pathFile);
            string decriptData = Decript(Data, password);
            System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(type);


            byte[] docBytes = System.Text.Encoding.UTF8.GetBytes(decriptData);
            System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(docBytes);
            list = serializer.Deserialize(memoryStream);
        }
        catch
        {
        }

        return list;
    }

    public static void CreateSerializeFile(string pathFile, object schema, Type type)
    {
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(type);
        serializer.Serialize(memoryStream, schema);

        memoryStream.Position = 0;
        System.IO.StreamReader sR = new System.IO.StreamReader(memoryStream);
        string Data = sR.ReadToEnd();

        System.IO.File.WriteAllText(pathFile, Data);


    }

    public static object CreateDeSerializeFile(string pathFile, Type type)
    {
        string Data = System.IO.File.ReadAllText(pathFile);

        System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(type);


        byte[] docBytes = System.Text.Encoding.UTF8.GetBytes(Data);
        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream(docBytes);

        object ret = serializer.Deserialize(memoryStream);
        return ret;
    }

    /// <summary>
    /// Adds shift to each UTF-16 code unit, so with a shift of 3, 'A' (65) becomes 'D' (68). The
    /// char cast wraps sums above 65535 back into the low range, and Decript subtracts the same
    /// amount to restore the text.
    /// </summary>
    private static string Encript(string value, int shift)
    {
        char[] buffer = value.ToCharArray();
        for (int i = 0; i < buffer.Length; i++)
        {
            char letter = buffer[i];
            letter = (char)(letter + shift);
            buffer[i] = letter;
        }
        return new string(buffer);
    }
    private static string Decript(string value, int shift)
    {
        char[] buffer = value.ToCharArray();
        for (int i = 0; i < buffer.Length; i++)
        {
            char letter = buffer[i];
            letter = (char)(letter - shift);
            buffer[i] = letter;
        }
        return new string(buffer);
    }
}
