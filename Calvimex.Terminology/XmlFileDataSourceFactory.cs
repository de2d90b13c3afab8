/*
 * Lists the databases in the ConnectionString folder by parsing the names of its .xml files in the
 * Name, Name_Language or Name_Language_Region form. Files sharing a first part are merged into one
 * settings object, which collects each language or language-and-region pair found.
 */
namespace Calvimex.Terminology
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using Calvimex.Terminology.Settings;

    public class XmlFileDataSourceFactory : DataSourceFactoryBase
    {
        private string _fileExtension = ".xml";

        public XmlFileDataSourceFactory()
        {
        }

        public override IEnumerable<IDataSourceSettings> GetAvailableDatabases()
        {
            var databases = new Dictionary<string, IDataSourceSettings>();

            // Only the top folder is searched, and the extension test is case-sensitive, so a
            // ".XML" file is ignored.
            foreach (var fileName in Directory.GetFiles(this.ConnectionString))
            {
                if (Path.GetExtension(fileName) == this._fileExtension)
                {
                    var fileNameOnly = Path.GetFileNameWithoutExtension(fileName);
                    // RemoveEmptyEntries folds repeated underscores, so "Medical__de" gives the
                    // same two parts as "Medical_de".
                    var parts = fileNameOnly.Split(new[] { '_' }, StringSplitOptions.RemoveEmptyEntries);
                    // Names with more than two underscores, or of underscores only, are skipped
                    // entirely.
                    if (parts.Length > 0 && parts.Length <= 3)
                    {
                        if (! databases.ContainsKey(parts[0]))
                        {
                            databases.Add(parts[0], new DataSourceSettings { Name = parts[0], ConnectionString = this.ConnectionString });
                        }

                        var database = databases[parts[0]];
                        if (parts.Length == 2)
                        {
                            database.AddLanguage(parts[1]);
                        }
                        else if (parts.Length == 3)
                        {
                            database.AddLanguage(parts[1], parts[2]);
                        }
                    }
                }
            }

            // A name-only file yields a settings entry with no language added.
            return databases.Values;
        }
    }
}
