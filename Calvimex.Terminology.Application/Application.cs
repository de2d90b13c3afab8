/*
 * Connects a host client to the terminology components, shows the dialogs for them and keeps the
 * client's settings in a per-user XML file. Init resolves a checker, an indexer and a license
 * validator through ObjectBuilder, and wires the indexer's events to the checker, so the checker
 * takes part in every indexing run. Indicate, Check and TermMining share one pattern: pick a data
 * source (asking the user when needed), clear and reload the checker's data, then index the input.
 * Each shows failures in a message box and returns null or false instead of throwing. The instance
 * derives from MarshalByRefObject and sets a long remoting lease, so clients can call it through a
 * proxy. HWND should be set before any dialog is shown, because every dialog and message box uses
 * that window as its owner.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Runtime.Remoting.Lifetime;
using System.Windows.Forms;

using Calvimex.Terminology.Client;
using Calvimex.Terminology.Client.GUI;
using Calvimex.Terminology.DataTypes;
using Calvimex.Terminology.Properties;
using Calvimex.Terminology.Settings;

using Calvimex.FrameWork;
using Calvimex.FrameWork.Licensing;
using Calvimex.FrameWork.Utilities;


namespace Calvimex.Terminology
{
    /// <summary>
    /// Calls from a client in another application domain reach this object through a remoting
    /// proxy; InitializeLifetimeService at the end keeps that proxy alive.
    /// </summary>
    public class Application :MarshalByRefObject, IApplication
    {
        IIndexer _indexer;
        /// <summary>
        /// Holds the terminology data that each Indicate, Check and TermMining call clears and
        /// reloads from the chosen source.
        /// </summary>
        IChecker _checker;
        ILicenseValidator _licenseValidator;
        /// <summary>
        /// A single results window is reused across Indicate calls; the field is null while no
        /// window is open, because OnDialogClosed drops it.
        /// </summary>
        IndexViewDialog _wordsDialog;
        InputResultDialogController _inputController;
        /// <summary>
        /// Stays null until HWND is set, so until then dialogs and message boxes have no owner
        /// window.
        /// </summary>
        WindowWrapper _parentWindow;
        IAppConfiguration _configuration;
        IClientExtensions _client;
        /// <summary>
        /// A second checker used only for keystroke checks in CheckInput, so that it keeps its data
        /// apart from _checker; it is resolved on first use.
        /// </summary>
        IChecker _liveChecker;
        IIndexerSettings _liveCheckerSettings;

        /// <summary>
        /// Used as the ObjectBuilder container name in Init and as the suffix of the settings file
        /// name, so it must be set before Init.
        /// </summary>
        string _name = string.Empty;
        string _language = string.Empty;

        #region IApplication Members
        public int HWND
        {
            set 
            { 
                // Only a setter exists; the handle is wrapped so it can be passed as the owner
                // window to MessageBox.Show and to ShowDialog.
                _parentWindow = new WindowWrapper(value); 
            }
        }

        /// <summary>
        /// Leaves Name empty, so the components come from the container with the empty name and the
        /// settings file has no suffix.
        /// </summary>
        public Application()
        {
        }

        /// <summary>
        /// Die Anwendung für den genannten Client; der Name wählt den Container der Konfiguration.
        /// </summary>
        public Application(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Baut Pflege-, Indizierungskomponente und Lizenzverifikator über den ObjectBuilder auf,
        /// verbindet die Ereignisse des Indexers mit dem Checker und liest die Benutzereinstellungen.
        /// </summary>
        public void Init(IClientExtensions client)
        {
            // The order matters: _configuration needs the resolved checker and indexer, and
            // ReadConfiguration at the end needs _configuration.
            _client = client;
            _checker = ObjectBuilder.Resolve<IChecker>(Name, "Checker", "");
            _indexer = ObjectBuilder.Resolve<IIndexer>(Name, "Indexer", "");
            _licenseValidator = ObjectBuilder.Resolve<ILicenseValidator>("LicenseValidator", "LicenseValidator", "");
            // The configuration holds the same settings objects as the components, so loading or
            // editing the configuration changes the live checker and indexer settings directly.
            _configuration = new Configuration(_checker.DataSourceFactory) { CheckerSettings = _checker.Settings, IndexerSettings = _indexer.Settings };

            // From here on, the checker's CheckRead, PrepareSplitString and CheckWrite run inside
            // the indexer's Indicate and Save calls; calling Init twice would attach each handler
            // a second time.
            _indexer.PreAddIndex += _checker.CheckRead;
            _indexer.SplittingString += _checker.PrepareSplitString;
            _indexer.PreSaveIndex += _checker.CheckWrite;

            // A missing settings file is not an error; the configuration then keeps its defaults.
            ReadConfiguration();
        }

        public ProductType Product
        {
            get 
            {
                // The product is chosen by comparing the full type name of the checker, so
                // renaming or moving that class changes the result to CalvimexTermCheckLight.
                if (_checker != null && _checker.GetType().FullName == "Calvimex.Terminology.Database.UniTermPlusChecker")
                {
                    return ProductType.CalvimexTermCheckPlus;
                }
                else
                {
                    return ProductType.CalvimexTermCheckLight;
                }
            }
        }
        /// <summary>
        /// Gibt eine Referenz auf den im Client verwendeten Lizenzverifikator zurück
        /// </summary>
        public ILicenseValidator LicenseValidator
        {
            get { return _licenseValidator; }
        }
        /// <summary>
        /// Gibt eine Referenz auf die im Client verwendete Indizierungskomponente zurück
        /// </summary>
        public IIndexer Indexer
        {
            get { return _indexer; }
        }

        /// <summary>
        /// Gibt eine Referenz auf die im Client verwendete Pflegekomponente zurück
        /// </summary>
        public IChecker Checker
        {
            get { return _checker; }
        }

        /// <summary>
        /// Gibt das Einstellungsobjekt für Clientspezifische Einstellungen zurück.
        /// </summary>
        /// <remarks>Wird eine Einstellung nach der Verwendung in einem GUI verändert, sollte die
        /// geänderte Einstellung mittels <see cref="WriteConfiguration"/> in den Einstellungsspeicher
        /// geschrieben werden.</remarks>
        public IClientSettings ClientSettings
        {
            get { return _configuration.ClientSettings; }
        }
        /// <summary>
        /// Gibt das Einstellungsobjekt für die Pflegekomponente zurück.
        /// </summary>
        public ICheckerSettings CheckerSettings
        {
            get { return _checker.Settings; }
        }

        /// <summary>
        /// Gibt das Einstellungsobjekt für die Indizierungskomponente zurück.
        /// </summary>
        public IIndexerSettings IndexerSettings
        {
            get { return _indexer.Settings; }
        }
        /// <summary>
        /// Die Anwendung der die Komponente angehört
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
        /// <summary>
        /// Die Sprachversion mit der verwendet wird.
        /// </summary>
        public string Language
        {
            set 
            { 
                _language = value;
                // Null is stored but changes no culture.
                if (value == null) return;
                // An unknown culture name makes the CultureInfo constructor throw; the empty catch
                // then leaves the thread's culture as it was. Only the thread that sets this
                // property is affected.
                try
                {
                    CultureInfo culture = new CultureInfo(value);
                    System.Threading.Thread.CurrentThread.CurrentCulture = culture;
                    System.Threading.Thread.CurrentThread.CurrentUICulture = culture;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Indiziert den Eingabestring.
        /// Die Quelle der Kommandos wird dabei vom Benutzer im GUI festgelegt
        /// </summary>
        /// <param name="data">Der zu indizierende String.</param>
        /// <returns>Der Index des Strings</returns>
        public IIndex Indicate(object data)
        {
            // First we have to select a DataSource
            IDataSourceSettings settings = GetDataSourceSettings();
            // Null means the user cancelled the data source selection, so nothing is indexed.
            if (settings == null) return null;
            return Indicate(data, settings);
        }
        /// <summary>
        /// Indiziert den Eingabestring. Die Quelle der Kommandos wird angegeben.
        /// </summary>
        /// <param name="data">Der zu indizierende String.</param>
        /// <param name="setting">Die Einstellungen der Quelle der Terminologie.</param>
        /// <returns>Der Index des Strings.</returns>
        public IIndex Indicate(object data, IDataSourceSettings setting)
        {
            try
            {
                // Clearing before reading makes the checker hold only the data of this source, not
                // data left from a previously selected source.
                Checker.ClearData(setting);
                Checker.ReadData(setting);
            }
            catch (IOException e)
            {
                string msg = string.Format(Resources._MSG_ERR_DANTCANTREAD, setting.Name);
                if (MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    // Retry calls the method again from the start, so the user can retry as often
                    // as they like; each retry clears and reloads the data again.
                    return Indicate(data, setting);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                // Any other read failure gives no retry option and ends the call with null.
                string msg = string.Format(Resources._MSG_ERR_DATAREADUNEXPECTED, setting.Name);
                MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            IIndex index;
            try
            {

                if (_wordsDialog != null)
                {
                    // The dialog's old index is detached before the new index is built.
                    _wordsDialog.DataSource = null;    // Release old DataSource
                }

                index = _indexer.Indicate(data);

                // The dialog and its event handlers are created only when no window is open, so
                // handlers are attached once per window.
                if (_wordsDialog == null)
                {
                    _wordsDialog = new IndexViewDialog();
                    _wordsDialog.HelpRequested += new HelpEventHandler(OnHelpRequest);
                    _wordsDialog.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(OnHelpButtonClicked);
                    // OnDialogClosed sets _wordsDialog to null, so the next call builds a fresh
                    // window instead of showing a closed form.
                    _wordsDialog.FormClosed += new FormClosedEventHandler(OnDialogClosed);
                    _wordsDialog.FindActionExecuted += new SearchEventHandler(_wordsDialog_FindActionExecuted);
                    _wordsDialog.SaveResultClick += new EventHandler(_wordDialog_SaveResult);
                }
                // Assigning the index again also refreshes a window that is already open.
                _wordsDialog.DataSource = index;
                if (!_wordsDialog.Visible)
                {
                    // Show is modeless, so the call returns at once while the window stays open; a
                    // window that is already visible is only brought to the front.
                    _wordsDialog.Show(_parentWindow);
                }
                _wordsDialog.BringToFront();
                return index;
            }
            catch (Exception e)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_DATAINDEXUNEXPECTED + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        /// <summary>
        /// Prüft den Eingabestring.
        /// Die Quelle der Kommandos wird dabei vom Benutzer im GUI festgelegt
        /// </summary>
        /// <param name="data">Der zu indizierende String.</param>
        /// <returns>Der Termindex des Strings.</returns>
        public IIndex Check(object data)
        {
            IDataSourceSettings settings = GetDataSourceSettings();
            if (settings == null) return null;
            return Check(data, settings);
        }
        /// <summary>
        /// Prüft den Eingabestring. Die Quelle der Kommandos wird angegeben.
        /// </summary>
        /// <param name="data">Der zu indizierende String.</param>
        /// <param name="setting">Die Einstellungen der Quelle der Terminologie.</param>
        /// <returns>Der Index des Strings.</returns>
        public IIndex Check(object data, IDataSourceSettings setting)
        {
            try
            {
                Checker.ClearData(setting);
                Checker.ReadData(setting);
            }
            catch (IOException e)
            {
                string msg = string.Format(Resources._MSG_ERR_DANTCANTREAD, setting.Name);
                if (MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    return Check(data, setting);
                }
                else
                {
                    return null;
                }
            }
            catch (Exception e)
            {
                string msg = string.Format(Resources._MSG_ERR_DATAREADUNEXPECTED, setting.Name);
                MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }

            try
            {
                // Same loading as Indicate, but the index goes straight back to the caller and no
                // window is shown.
                return _indexer.Indicate(data);
            }
            catch (Exception e)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_DATAINDEXUNEXPECTED + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        /// <summary>
        /// Organisiert die Ausführung des Fachbegriffs Mining.
        /// </summary>
        /// <param name="data">Der zu analysierende Inhalt.</param>
        /// <returns>Falls die Aktion erfolgreich abgeschlossen wurde.</returns>
        public bool TermMining(object data)
        {
            IDataSourceSettings settings = GetDataSourceSettings();
            if (settings == null) return false;
            return TermMining(data, settings);
        }
        /// <summary>
        /// Exectutes TermMining with different Checker Settings.
        /// </summary>
        public bool TermMining(object data, IDataSourceSettings setting)
        {
            try
            {
                Checker.ClearData(setting);
                Checker.ReadData(setting);
            }
            catch (IOException e)
            {
                string msg = string.Format(Resources._MSG_ERR_DANTCANTREAD, setting.Name);
                if (MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    return TermMining(data, setting);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                string msg = string.Format(Resources._MSG_ERR_DATAREADUNEXPECTED, setting.Name);
                MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                // The index is saved into the checker's current data source in ascending
                // alphabetical order; because of the PreSaveIndex wiring, the checker's CheckWrite
                // runs during this save.
                IIndex index = _indexer.Indicate(data);

                Indexer.Save(Checker.CurrentDataSource, index, OrderType.Alpha | OrderType.Ascendant);
            }
            catch (Exception e)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_DATAINDEXUNEXPECTED + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            try
            {
                // True is returned only after the checker's data has been written back to the
                // source.
                Checker.WriteData(setting);
                return true;
            }
            catch (IOException e)
            {
                string msg = string.Format(Resources._MSG_ERR_DANTCANTWRITE, setting.Name);
                if (MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.RetryCancel, MessageBoxIcon.Error) == DialogResult.Retry)
                {
                    // A retry after a write failure reruns the whole method, so the data is
                    // reloaded and the input is indexed again before the next write.
                    return TermMining(data, setting);
                }
                else
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                string msg = string.Format(Resources._MSG_ERR_DATAWRITEUNEXPECTED, setting.Name);
                MessageBox.Show(_parentWindow, msg + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

        }

        /// <summary>
        /// Ueberschreibt die Daten der Quelle.
        /// </summary>
        /// <returns>Gibt true zurueck wenn ohne Fehler geschrieben werden konnte</returns>
        public bool WriteTermData(IDataSourceSettings setting)
        {
            // Unlike the methods above, this one shows no message; an exception from WriteData
            // reaches the caller, so true means only that nothing was thrown.
            _checker.WriteData(setting);

            return true;
        }

        public void CheckInput(char c, nint clientWindow)
        {
            // This runs for a single typed character, but it may still open the data source
            // selection dialog when no source is remembered.
            IDataSourceSettings settings = GetDataSourceSettings();
            if (settings == null) return;
            CheckInput(c, settings, clientWindow);
        }

        private void CheckInput(char c, IDataSourceSettings settings, nint clientWindow)
        {
            try
            {
                // The live checker and its settings are resolved only on the first call and then
                // reused.
                if (_liveChecker == null)
                {
                    _liveChecker = ObjectBuilder.Resolve<IChecker>(Name, "LiveChecker", "");
                }
                if (_liveCheckerSettings == null)
                {
                    _liveCheckerSettings = ObjectBuilder.Resolve<IIndexerSettings>(Name, "LiveCheckerSettings", "");
                }
                // The live checker rereads the source data on every typed character.
                _liveChecker.ReadData(settings);
                if (_inputController == null)
                {
                    // The controller is created once and keeps the live checker and settings it
                    // received here.
                    _inputController = new InputResultDialogController(_liveChecker, _liveCheckerSettings);
                }
                if (_inputController == null) return;
                _inputController.Check(c, clientWindow);
            }
            catch (System.Exception e)
            {
                // Every exception is absorbed here, so a failed keystroke check shows no message
                // and the caller never sees an error.
                e.ToString();
            }
        }

        #endregion



        /// <summary>
        /// Ändert die Einstellungen
        /// </summary>
        public void ChangeConfiguration()
        {
            try
            {
                // The dialog works on the live configuration object.
                OptionDialog dialog = new OptionDialog(_configuration);
                DialogResult result = dialog.ShowDialog(_parentWindow);
                // Any result other than OK returns before anything is written to the settings
                // file.
                if (result != DialogResult.OK) return;
                
                WriteConfiguration();

                // Each data source listed in the dialog is passed to CreateData after the settings
                // are saved.
                foreach (IDataSourceSettings settings in dialog.DatabaseSettings)
                {
                    _checker.CreateData(settings);
                }
            }
            catch (Exception e)
            {
                // An error while saving or creating data sources is shown and ends the method;
                // settings written before the error stay written.
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_USRSET_CHANGING + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        #region private Members
        /// <summary>
        /// Wird aufgerufen wenn der Dialog geschlossen wurde.
        /// </summary>
        protected void OnDialogClosed(Object sender, FormClosedEventArgs e)
        {
            // The closed window's index is detached first, then the reference is dropped, so the
            // next Indicate call creates a new window.
            _wordsDialog.DataSource = null;
            _wordsDialog = null;
        }
        /// <summary>
        /// Wird aufgerufen um die Hilfe anzuzeigen
        /// </summary>
        private void OnHelpRequest(object sender, HelpEventArgs hlpevent)
        {
            ShowHelp();
            // Handled stops the request from being passed on to the parent controls.
            hlpevent.Handled = true;
        }
        /// <summary>
        /// Wird aufgerufen um die Hilfe anzuzeigen
        /// </summary>
        private void OnHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            ShowHelp();
            // Cancelling the HelpButtonClicked event stops the form from entering its
            // question-mark help mode, so only ShowHelp runs.
            e.Cancel = true;
        }
        /// <summary>
        /// Lässt den Benutzer eine Datenquelle auswählen.
        /// </summary>
        /// <returns>Das Ergebnis der Auswahl (OK, Cancel)</returns>
        protected DialogResult SelectDatabase()
        {
            using DatabaseSelectionDialog dialog = new DatabaseSelectionDialog();

            // The tree shows every known data source, with the current one preselected.
            dialog.DatabaseTreeView.Settings = _configuration.AvailableDataBases;
            dialog.DatabaseTreeView.SelectedSetting = _configuration.CurrentDataSourceSetting;

            dialog.cbKeepDefault.Checked = _configuration.RememberDatabaseSetting;

            DialogResult result = dialog.ShowDialog(_parentWindow);
            // On cancel, nothing in the configuration changes and nothing is saved.
            if (result != DialogResult.OK) return dialog.DialogResult;

            // Create the DataSources if they doesn't exist
            foreach (IDataSourceSettings each in dialog.DatabaseTreeView.Settings)
            {
                // The dialog may list sources that do not exist yet, so CreateData is called for
                // every listed source, not only for the selected one.
                _checker.CreateData(each);
            }
            // Set the current DataSource...

            _configuration.CurrentDataSourceSetting = dialog.DatabaseTreeView.SelectedSetting;
            // The client's CaseSensitive flag is copied into the chosen source setting. This
            // expects the dialog to return a selected setting; a null selection would throw here.
            _configuration.CurrentDataSourceSetting.CaseSensitive = _configuration.ClientSettings.CaseSensitive;
            _configuration.RememberDatabaseSetting = dialog.cbKeepDefault.Checked;
            // The new selection and the remember flag are saved at once, so GetDataSourceSettings
            // can skip this dialog on later calls when the flag is set.
            WriteConfiguration();

            return dialog.DialogResult;
        }
        /// <summary>
        /// Liest die Konfiguration des Clients
        /// </summary>
        private void ReadConfiguration()
        {
            try
            {
                // The path is built from the client name; for example, the name Word gives the
                // file UsersettingsWord.xml in the Config folder below %APPDATA%.
                string path = @"%APPDATA%\SQUIDDS\Calvimex\1.0\TermCheck\Config\Usersettings" + _name + ".xml";
                path = System.Environment.ExpandEnvironmentVariables(path);
                if (!File.Exists(path))
                {
                    // With no file, the configuration keeps the defaults set when it was built.
                    return;
                }
                string data = File.ReadAllText(path);
                // The deserialized values go into the same settings objects that the checker and
                // indexer use.
                _configuration.Deserialize(data);
            }
            catch (Exception e)
            {
                // A read or parse error is shown, and the settings read before the failure stay in
                // place.
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_USRSET_READ + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Schreibt die Konfigurationen des Clients
        /// </summary>
        private void WriteConfiguration()
        {
            try
            {
                string path = @"%APPDATA%\SQUIDDS\Calvimex\1.0\TermCheck\Config\Usersettings" + _name + ".xml";
                path = System.Environment.ExpandEnvironmentVariables(path);
                // Create the directory if this isn't specified
                if (!Directory.Exists(Path.GetDirectoryName(path)))
                {
                    // The folder tree does not exist before the first save, so it is created here.
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                }
                // Create the file if that isn/t existing...
                if (!File.Exists(path))
                {
                    // File.Create returns an open stream; the using statement closes it at once so
                    // WriteAllText can open the file.
                    using (File.Create(path)) ;
                }
                string data = _configuration.Serialize();
                // WriteAllText replaces the whole file content with the serialized configuration.
                File.WriteAllText(path, data);
            }
            catch (Exception e)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_USRSET_WRITE + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Liefert die Einstellungen der zu verwendenden Terminologiequelle.
        /// </summary>
        /// <returns>Die Einstellungen der Quelle</returns>
        private IDataSourceSettings GetDataSourceSettings()
        {
            // The user is asked to choose when no source is set yet or when the remember flag is
            // off; with a saved source and the flag on, that source is returned without a dialog.
            if (_configuration.CurrentDataSourceSetting == null || !_configuration.RememberDatabaseSetting)
            {
                if (SelectDatabase() != DialogResult.OK) return null;
            }
            return _configuration.CurrentDataSourceSetting;
        }

        public void ShowHelp()
        {
            System.Diagnostics.ProcessStartInfo si = new System.Diagnostics.ProcessStartInfo(Resources.HLP_CALVIMEX_TERMCHECK);
            // UseShellExecute lets the operating system open the resource value with its
            // associated program instead of starting it as an executable.
            si.UseShellExecute = true;
            Process.Start(si);
        }
        #endregion

        #region Term Viewer Helpers
        /// <summary>
        /// A failure in the client is shown to the user and returned as an internal error with zero
        /// matches. The dialog receives a result in every case.
        /// </summary>
        private FindReplaceResult _wordsDialog_FindActionExecuted(Object sender, SearchEventArgs e)
        {
            FindReplaceResult result;
            try
            {
                switch (e.SearchType)
                {
                    case (SearchType.Find):
                        return _client.Find(e.SearchWord);
                    case (SearchType.Replace):
                        return _client.Replace(e.SearchWord, e.ReplaceWord);
                    case (SearchType.ReplaceAll):
                        return _client.ReplaceAll(e.SearchWord, e.ReplaceWord);
                    default:
                        // A search type not listed here throws; the catch below turns it into an
                        // InternalError result.
                        throw new NotSupportedException(e.SearchType.ToString() + "not implemented");
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_FIND_UNEXPECTED + ex.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                result = new FindReplaceResult();
                result.Error = FindReplaceError.InternalError;
                result.Matches = 0;
                return result;
            }
        }

        private void _wordDialog_SaveResult(Object sender, EventArgs e)
        {
            if (!(sender is IndexViewDialog)) return;

            SaveFileDialog saveDlg = new SaveFileDialog();
            // The file filters are numbered from one in the order they appear here.
            saveDlg.Filter = "Text files (*.txt)|*.txt|Calvimex XML (*.xml)|*.xml|Microsoft Excel (*.xml)|*.xml";
            // Index 3 preselects the third filter entry.
            saveDlg.FilterIndex = 3;

            if (saveDlg.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                // FilterIndex is one-based, so this check holds after any choice, and an existing
                // file at the chosen path is deleted before the export.
                if (saveDlg.FilterIndex != 0 && File.Exists(saveDlg.FileName))
                {
                    File.Delete(saveDlg.FileName);
                }
                // Create Directory
                if (!Directory.Exists(Path.GetDirectoryName(saveDlg.FileName)))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(saveDlg.FileName));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_DATAWRITEUNEXPECTED + ex.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The chosen filter number picks the export type; for example, the first filter gives
            // "Export1", which SaveResult resolves from the ExportDataSources container.
            SaveResult(((IndexViewDialog)sender).DataSource, "Export" + saveDlg.FilterIndex.ToString(), saveDlg.FileName);
        }

        private void SaveResult(IIndex idx, string type, string fileName)
        {
            IDataSource dataSource = null;
            try
            {
                // Each export format is a data source resolved by its type name.
                dataSource = ObjectBuilder.Resolve<IDataSource>("ExportDataSources", type, "");
                // A fresh settings object of the same runtime type as the current source's
                // settings is made with its parameterless constructor; with no current source in
                // the checker this throws, and the error is shown.
                dataSource.Settings = (IDataSourceSettings)Activator.CreateInstance(_checker.CurrentDataSource.Settings.GetType());
                // The path is split into folder and name; for example, C:\out\terms.xml gives the
                // connection string C:\out and the name terms.
                dataSource.Settings.ConnectionString = Path.GetDirectoryName(fileName);
                dataSource.Settings.Name = Path.GetFileNameWithoutExtension(fileName);
                // Language name and region are emptied, so the exported file carries no language.
                dataSource.Settings.Language.Name = string.Empty;
                dataSource.Settings.Language.Region = string.Empty;
            }
            catch (Exception e)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_DATAWRITEUNEXPECTED + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            try
            {
                // The index is written first, then the parameterless Write is called.
                dataSource.Write(idx);
                dataSource.Write();
            }
            catch (Exception e)
            {
                MessageBox.Show(_parentWindow, Resources._MSG_ERR_DATAWRITEUNEXPECTED + e.Message, Resources._MSG_TITLE_ERROR, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
        } 
        #endregion

        public override object InitializeLifetimeService()
        {
            // Lease times can be changed only while the lease is still in its initial state, so a
            // lease that is already active is returned unchanged.
            ILease lease = (ILease)base.InitializeLifetimeService();
            if (lease.CurrentState == LeaseState.Initial)
            {
                // Initial lifetime, sponsor timeout and renewal on each call are all set to 365
                // days, so an idle proxy stays valid for a year.
                lease.InitialLeaseTime = TimeSpan.FromDays(365);
                lease.SponsorshipTimeout = TimeSpan.FromDays(365);
                lease.RenewOnCallTime = TimeSpan.FromDays(365);
            }
            return lease;
        }
    }
}
