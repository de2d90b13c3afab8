using System.IO;

namespace Calvimex.FrameWork.Utilities
{
    public static class FileUtilities
    {
        /// <summary>
        /// True when the file can be opened for reading while others hold it open.
        /// </summary>
        public static bool IsFileReadable(string fileName)
        {
            try
            {
                using (new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    return true;
                }
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
