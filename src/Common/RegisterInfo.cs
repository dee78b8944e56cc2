using System.IO;

namespace CalmeVik.GBMMS.Common
{
    // The registration file: it holds the registration code, empty until the copy is registered.
    public static class RegisterInfo
    {
        public static string Code = "";

        public static void Read(string file)
        {
            Code = File.ReadAllText(file).Trim();
        }

        public static void Write(string file)
        {
            File.WriteAllText(file, Code);
        }
    }
}
