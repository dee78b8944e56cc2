/*
 * Loads one XML document once and serves its DataPath and ConnectionString elements. Read can be
 * called first to choose the file; otherwise the first property access loads the default file.
 */
using System.Xml;

namespace CalmeVik.GBMMS.Common
{
    /// <summary>
    /// The settings file BaseInfo.dll (XML): the data path and the database connection string.
    /// </summary>
    public static class SettingsXml
    {
        private static XmlDocument doc;
        private static string fileName;

        public static void Read(string file)
        {
            fileName = file;
            doc = new XmlDocument();
            doc.Load(file);
        }

        public static void Save()
        {
            // Throws if neither Read nor a property access has loaded the document yet.
            doc.Save(fileName);
        }

        public static string DataPath
        {
            get { return Element("DataPath").InnerText; }
            set { Element("DataPath").InnerText = value; }
        }

        public static string ConnectionString
        {
            get { return Element("ConnectionString").InnerText; }
        }

        private static XmlElement Element(string name)
        {
            if (doc == null) Read(DataBaseInfo.GetSysPath() + "BaseInfo.dll");
            XmlElement e = doc.DocumentElement[name];
            // A missing element is created empty in memory only: ConnectionString then returns an
            // empty string, and the new element reaches the file only after Save.
            if (e == null) e = (XmlElement)doc.DocumentElement.AppendChild(doc.CreateElement(name));
            return e;
        }
    }
}
