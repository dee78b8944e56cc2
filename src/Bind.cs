/*
 * Holds a name and a code as one entry, readable through its public fields or the read-only Name
 * and Code properties.
 */
namespace CalmeVik.GBMMS.Facade
{
    public class Bind
    {
        public string strName;
        public string strCode;

        public Bind(string name, string code)
        {
            strName = name;
            strCode = code;
        }

        public string Name
        {
            get { return strName; }
        }

        public string Code
        {
            get { return strCode; }
        }
    }
}
