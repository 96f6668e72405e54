/*
 * Converts objects to and from indented XML strings with XmlSerializer, and returns an empty
 * string or null when something fails instead of throwing.
 */
using System;
using System.Xml;
using System.Text;
using System.IO;
using System.Xml.Serialization;

public class ObjectSerializer
{
    public ObjectSerializer()
    {
    }

    public static string Serialize(object pObject, Type type)
    {
        XmlSerializer serializer = new XmlSerializer(type);
        StringBuilder builder = new StringBuilder();

        string strData = string.Empty;

        try
        {
            using (XmlTextWriter writer = new XmlTextWriter(new StringWriter(builder)))
            {
                writer.Formatting = Formatting.Indented;
                serializer.Serialize(writer, pObject);
                // The text is taken after Serialize has written the whole document into the
                // builder.
                strData = builder.ToString();
            }
        }
        catch
        {
            // Any failure comes back as an empty string, so callers should test for it rather than
            // catch exceptions.
            strData = string.Empty ;
        }

        return strData;
    }


    public static object Deserialize(string strData, Type type)
    {
        object pObject = null;

        try
        {
            XmlSerializer serializer = new XmlSerializer(type);

            using (StringReader reader = new StringReader(strData))
            {
                XmlReaderSettings settings = new XmlReaderSettings();
                // A DTD in the input causes an exception, and with no resolver no external
                // resource is fetched; either way the catch below returns null.
                settings.ProhibitDtd = true;
                settings.XmlResolver = null;

                using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                {
                    pObject = serializer.Deserialize(xmlReader);
                }
            }
        }
        catch
        {
            // Malformed XML or a type mismatch also ends here, so callers must check for null
            // before they cast the result.
            pObject = null;
        }

        return pObject;
    }
}
