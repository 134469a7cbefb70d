/*
 * Writes a byte array to a file, creating it or overwriting any existing file.
 */
using System.IO;

namespace TORLAFEN.API.UI
{
    public class WriteFileBytes: IWriteFileBytes
    {
        public void Write(string filePath, byte[] result)
        {
            var fs = new FileStream(filePath, FileMode.Create);
            fs.Write(result, 0, result.Length);
            fs.Close();
        }
    }
}
