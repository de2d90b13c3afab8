/*
 * Drives an external COM terminology workbench by late binding. Each public method creates a fresh
 * instance from a ProgID, opens the given database file through OpenDBDWBCom, and then calls one
 * more member by name with InvokeMember. No instance is kept between calls, so opening always
 * comes first on the new instance, and every call pays for creating and opening it. Failures in
 * creating, opening or the main call are wrapped in UniTermConnectorExecption, keeping the cause,
 * except the last call in SetCheckTermParameters. The ExportDataBase overloads all reach the
 * four-argument form, which exports to the per-database path from GetLocalXmlFileName.
 */
using System;
using System.IO;
using System.Reflection;
using Calvimex.Terminology.Database.UniTermExtension;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Database
{
    public class UniTermConnector 
    {
        /// <summary>
        /// Returns the language list that the opened database reports, as the raw string the
        /// workbench gives back; a null reply becomes an empty string.
        /// </summary>
        public static string GetAvailableLanguages(string dbFileName)
        {
            object oDic;
            Type DicType = null;

            // GetTypeFromProgID returns null when the ProgID isn't registered, and CreateInstance
            // then throws, so a missing installation reaches the caller with the registry-error
            // message.
            try { DicType = Type.GetTypeFromProgID("EPP.DictionaryWorkbench"); oDic = Activator.CreateInstance(DicType); }
            catch (Exception exc)
            {
                throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nRegistry error:\n" + exc.Message, exc);
            }
            if (oDic == null) { throw new UniTermConnectorExecption ("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nApplication can't be initialized!"); }

            try
            {
                object[] TermCheckPara = { dbFileName };
                DicType.InvokeMember("OpenDBDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
            }
            catch (Exception exc) { throw new UniTermConnectorExecption("Error on Open Database!", exc); }

            object oRet = null;
            try
            {
                // Called with no arguments, so it works on the database opened just above on the
                // same instance.
                oRet = DicType.InvokeMember("GetCheckTermLanguagesDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, new object[0]);
            }
            catch (Exception exc) { throw new UniTermConnectorExecption("UniTerm Application GetCheckTermLanguagesDWBCom failed!\nPlease check if current UniTerm is installed or running!", exc); }

            if (oRet == null) { return string.Empty; }
            // A non-null reply that isn't a string throws InvalidCastException here, outside any
            // wrapping catch.
            return (string)oRet;

        }

        public static void ExportDataBase(string dbFileName)
        {
            // Defaults to German and English, written as one semicolon-separated code string.
            ExportDataBase(dbFileName, "DE;EN");
        }

        /// <summary>
        /// Joins the codes with ';' and adds no trailing separator, e.g. {"DE","EN","FR"} gives
        /// "DE;EN;FR"; an empty array passes an empty string on.
        /// </summary>
        public static void ExportDataBase(string dbFileName, string[] exportLanguages)
        {
            string languageString = "";
            for (int i = 0; i < exportLanguages.Length; i++)
			{
                languageString += exportLanguages[i];
                if (i + 1 < exportLanguages.Length)
                {
                    languageString += ";";
                }
			}

            ExportDataBase(dbFileName, languageString);
        }

        public static void ExportDataBase(string dbFileName, string exportLanguages)
        {
            // Uses "TermCheck" as the export template name.
            ExportDataBase(dbFileName, exportLanguages, "TermCheck");
        }

        /// <summary>
        /// Creates the instance, sets a protocol file, opens the database and exports it to the
        /// local XML path that GetLocalXmlFileName derives from dbFileName.
        /// </summary>
        public static void ExportDataBase(string dbFileName, string exportLanguages, string exportTemplate)
        {
            object oDic = null;
            Type DicType = null;

            try { DicType = Type.GetTypeFromProgID("EPP.DictionaryWorkbench"); oDic = Activator.CreateInstance(DicType); }
            catch (Exception exc) { throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nRegistry error:\n" + exc.Message, exc); }
            if (oDic == null) { throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nApplication can't be initialized!"); }

            try
            {
                // The protocol file sits beside the export with the same name and a .txt
                // extension, e.g. Main.dwb gives Main.txt in the local folder; any failure here is
                // swallowed and the export still runs.
                object[] TermCheckPara = { Path.ChangeExtension(GetLocalXmlFileName(dbFileName), "txt"), "y" };
                DicType.InvokeMember("ProtocolDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
            }
            catch (Exception exc) { exc.ToString(); }

            try
            {
                object[] TermCheckPara = { dbFileName };
                DicType.InvokeMember("OpenDBDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
            }
            catch (Exception exc) { throw new UniTermConnectorExecption("Error on Open Database!", exc); }

            try
            {
                // The same argument array serves both export members below; its first element is
                // the target XML path that UniTermDataSource reads later.
                object[] TermCheckPara = { GetLocalXmlFileName(dbFileName), "C", "a", exportTemplate, "", exportLanguages};
                try
                {
                    // If ExportDWBCom fails for any reason, ExportDBCom is tried with identical
                    // arguments; only the second failure reaches the outer catch, so the first
                    // exception is not kept.
                    DicType.InvokeMember("ExportDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
                }
                catch//fallback for older versions
                {
                    DicType.InvokeMember("ExportDBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
                }
            }
            catch (Exception exc) { oDic = null; throw new UniTermConnectorExecption("Error on Export Database!", exc); }
            // Clears the local reference on the success path, matching what the catch does on the
            // failure path.
            oDic = null;
        }



        /// <summary>
        /// Sends text and a language code to CheckTermsDWBCom on a freshly opened database and
        /// returns the reply as a string, or null when the reply isn't a string.
        /// </summary>
        public static string CheckTerms(string dbFileName, string text, string language)
        {
            // A null or empty language falls back to "DE"; any other value is passed on unchanged,
            // without upper-casing.
            if (string.IsNullOrEmpty(language))
            {
                language = "DE";
            }
            object oDic = null;
            Type DicType = null;

            try { DicType = Type.GetTypeFromProgID("EPP.DictionaryWorkbench"); oDic = Activator.CreateInstance(DicType); }
            catch (Exception exc) { throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nRegistry error:\n" + exc.Message, exc); }
            if (oDic == null) { throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nApplication can't be initialized!"); }

            try
            {
                // Same protocol setup as in the export: a .txt beside the local XML path, with
                // failures ignored.
                object[] TermCheckPara = { Path.ChangeExtension(GetLocalXmlFileName(dbFileName), "txt"), "y" };
                DicType.InvokeMember("ProtocolDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
            }
            catch (Exception exc) { exc.ToString(); }

            try
            {
                object[] TermCheckPara = { dbFileName };
                DicType.InvokeMember("OpenDBDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
            }
            catch (Exception exc) { throw new UniTermConnectorExecption("Error on Open Database!", exc); }

            try
            {
                object[] TermCheckPara = { text, language };
                try
                {
                    // A first failure of this call leads to one retry of the same member with the
                    // same arguments in the catch below; if the retry also fails, the outer catch
                    // wraps that second exception.
                    object output = DicType.InvokeMember("CheckTermsDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
                    oDic = null;
                    return output as string;
                }
                catch
                {
                    object output = DicType.InvokeMember("CheckTermsDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
                    oDic = null;
                    return output as string;
                }                
            }
            catch (Exception exc) { oDic = null; throw new UniTermConnectorExecption("Error on checking terms!", exc); }
        }

        /// <summary>
        /// Reads the check-term parameter string for the database, with the same create, open and
        /// call steps as GetAvailableLanguages and the same null-to-empty rule.
        /// </summary>
        public static string GetCheckTermParameters(string dbFileName)
        {
            object oDic;
            Type DicType = null;

            try { DicType = Type.GetTypeFromProgID("EPP.DictionaryWorkbench"); oDic = Activator.CreateInstance(DicType); }
            catch (Exception exc)
            {
                throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nRegistry error:\n" + exc.Message, exc);
            }
            if (oDic == null) { throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nApplication can't be initialized!"); }

            try
            {
                object[] TermCheckPara = { dbFileName };
                DicType.InvokeMember("OpenDBDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
            }
            catch (Exception exc) { throw new UniTermConnectorExecption("Error on Open Database!", exc); }

            object oRet = null;
            try
            {
                oRet = DicType.InvokeMember("GetCheckTermParametersDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, new object[0]);
            }
            catch (Exception exc) { throw new UniTermConnectorExecption("UniTerm Application GetCheckTermParametersDWBCom failed!\nPlease check if current UniTerm is installed or running!", exc); }

            if(oRet == null) {return string.Empty ;}
            return (string)oRet;

        }

        /// <summary>
        /// Opens the database and hands parameterXml to the workbench; the call returns nothing and
        /// no reply is checked.
        /// </summary>
        public static void SetCheckTermParameters(string dbFileName, string parameterXml)
        {
            object oDic;
            Type DicType = null;

            try { DicType = Type.GetTypeFromProgID("EPP.DictionaryWorkbench"); oDic = Activator.CreateInstance(DicType); }
            catch (Exception exc)
            {
                throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nRegistry error:\n" + exc.Message, exc);
            }
            if (oDic == null) { throw new UniTermConnectorExecption("UniTerm Application cannot be initialized!\nPlease check if UniTerm is installed!\nApplication can't be initialized!"); }

            try
            {
                object[] TermCheckPara = { dbFileName };
                DicType.InvokeMember("OpenDBDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, TermCheckPara);
            }
            catch (Exception exc) { throw new UniTermConnectorExecption("Error on Open Database!", exc); }

            object[] ArgsSetTermCheck = { parameterXml };
            // Unlike the other member calls, a failure here isn't wrapped, so the caller receives
            // the reflection exception directly (TargetInvocationException for an error raised
            // inside the member).
            DicType.InvokeMember("SetCheckTermParametersDWBCom", System.Reflection.BindingFlags.InvokeMethod, null, oDic, ArgsSetTermCheck);

        }


        /// <summary>
        /// Maps a database file to its export path by expanding APPDATA in a fixed folder,
        /// appending only the database's file name and changing the extension to .xml. For example,
        /// "\\server\terms\Main.dwb" gives "&lt;roaming app data&gt;\...\UniTerm\Main.xml", so
        /// databases with the same file name in different folders share one path.
        /// </summary>
        public static string GetLocalXmlFileName(string dbFileName)
        {
            string BaseAppDataPath = @"%APPDATA%\SQUIDDS\Calvimex\1.0\TermCheck\LocalData\UniTerm\";
            BaseAppDataPath = Environment.ExpandEnvironmentVariables(BaseAppDataPath);

            BaseAppDataPath = Path.Combine(BaseAppDataPath, Path.GetFileName(dbFileName));
            BaseAppDataPath = Path.ChangeExtension(BaseAppDataPath, "xml");

            // Creates the folder, with any missing parents, whenever it is absent, so callers can
            // write to the returned path without preparing it.
            if (!Directory.Exists(Path.GetDirectoryName(BaseAppDataPath)))
                Directory.CreateDirectory(Path.GetDirectoryName(BaseAppDataPath));


            return BaseAppDataPath;
        }
    }
}
