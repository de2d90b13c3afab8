/*
 * Loads an XML file into a document, first copying it to a temporary file when the utility reports
 * the original as not readable, and removing that copy after the load.
 */
namespace Calvimex.Terminology
{
    using System.IO;
    using System.Xml;

    using Calvimex.FrameWork.Utilities;

    public static class XmlDocumentExtension
    {
        public static void LoadReadOnly(this XmlDocument document, string fileName)
        {
            var newFileName = fileName;
            var deleteCopy = false;

            if (!FileUtilities.IsFileReadable(newFileName))
            {
                newFileName = Path.GetTempFileName();
                // Overwrite must be allowed because GetTempFileName has already created an empty
                // file at this path.
                File.Copy(fileName, newFileName, true);
                deleteCopy = true;
            }

            try
            {
                document.Load(newFileName);
            }
            finally
            {
                // The copy is deleted whether or not the load succeeds.
                if (deleteCopy)
                    File.Delete(newFileName);
            }
        }
    }
}
