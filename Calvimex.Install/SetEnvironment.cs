/*
 * Runs as a setup package's custom action. On install it reads the "target" and "RegKeyStamp"
 * parameters from the installer context and lets the base installer run. It then writes the
 * current date, turned into letters, as a "Stamp" value under a machine-wide registry key named
 * from RegKeyStamp, and hides an "_Installers" folder under the install path. Init must run first,
 * since both later steps read the fields it fills.
 */
using Microsoft.Win32;
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Configuration.Install;
using System.Security.Permissions;

namespace Calvimex.Install
{
    /*! 
 *     @param Target Install Path
 *     \n Registry Subkey ( unti-cracker )
 */
    [RunInstaller(true)]
    public class SetEnvironment : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Holds the container created in InitializeComponent; Dispose releases it.
        /// </summary>
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }

        #region Private Param

        private string _registrySubKey = string.Empty;
        private string _instPath = string.Empty;

        #endregion
        public SetEnvironment()
        {
            InitializeComponent();
        }

        [SecurityPermission(SecurityAction.Demand)]
        public override void Install(IDictionary stateSaver)
        {
            try
            {
                // The stamp and hide steps run only after base.Install has returned without error.
                Init();
                base.Install(stateSaver);
                SetInstDate();
                HideInstallerDirectory();
            }
            catch (Exception e)
            {
                // Printed, then handed on, so the installer host reports the failure.
                Console.WriteLine(e.Message);
                throw;
            }
        }

        [SecurityPermission(SecurityAction.Demand)]
        public override void Commit(IDictionary savedState)
        {
            base.Commit(savedState);
        }

        [SecurityPermission(SecurityAction.Demand)]
        public override void Rollback(IDictionary savedState)
        {
            base.Rollback(savedState);
        }

        [SecurityPermission(SecurityAction.Demand)]
        public override void Uninstall(IDictionary savedState)
        {
            // Only the base uninstall runs, so the Stamp value and the folder's hidden attribute
            // stay in place.
            base.Uninstall(savedState);
        }

        #region Private Function

        private void Init()
        {
            GetInstPath();
            GetApiClientParameter();
        }

        private string GetInstPath()
        {
            // The path is worked out once; later calls return the cached value.
            if (_instPath != string.Empty)
                return _instPath;
            //get install path
            _instPath = Context.Parameters["target"];

            _instPath = _instPath.Trim();

            //remove '\\\\', but keep a UNC path's leading pair
            if (_instPath.StartsWith("\\\\"))
                _instPath = "\\\\" + _instPath;
            // Replace makes one left-to-right pass, so four backslashes collapse to two: a UNC
            // path such as \\server\share first gets two extra in front and keeps its leading
            // pair.
            _instPath = _instPath.Replace("\\\\", "\\");

            // Finds the last character that is not a backslash, cuts everything after it and
            // appends exactly one backslash, so "C:\App\\" and "C:\App" both become "C:\App\". An
            // empty or all-backslash string is left unchanged.
            for (int i = (_instPath.Length - 1); i >= 0; i--)
            {
                if (_instPath[i] != '\\')
                {
                    _instPath = _instPath.Substring(0, i + 1);
                    _instPath += "\\";
                    break;
                }
            }
            return _instPath;
        }
        private void GetApiClientParameter()
        {
            _registrySubKey = Context.Parameters["RegKeyStamp"];

        }

        /*! 
        * InstDate:
        * |-- StampInst
        *  |--C* |-H* |-M* |-B* |-G* |-Y* |-S* |-E* |-Z* |-T*
        */
        private void SetInstDate()
        {
            string regKey = string.Format(@"SOFTWARE\TELROREX\Calvimex5.0\{0}", _registrySubKey);
            RegistryKey hkml = Registry.LocalMachine;
            // Opened writable; if the key does not exist, OpenSubKey returns null and no value is
            // written.
            RegistryKey key = hkml.OpenSubKey(regKey, true);

            SetInstDateToReg(key, EncodeInstDate());

            if (key != null)
                key.Close();
            hkml.Close();
        }
        private void SetInstDateToReg(RegistryKey key, string dateEncoded)
        {
            if (key == null)
                return;
            // An existing non-empty Stamp is kept, so a reinstall does not change the recorded
            // date.
            if (key.GetValue("Stamp", string.Empty).ToString() != string.Empty)
                return;
            key.SetValue("Stamp", dateEncoded);
        }
        private string EncodeInstDate()
        {
            // Year padded to four digits, month and day to two, giving eight digits.
            string plainTxt = string.Format("{0:D4}{1:D2}{2:D2}", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
            string encodedTxt = string.Empty;
            for (int i = 0; i < plainTxt.Length; i++)
            {
                // Each digit maps to one fixed letter, for example 0 to S and 9 to H, so the
                // result is always eight letters. No default case is needed because only digits
                // occur.
                switch (plainTxt[i])
                {
                    case '0':
                        encodedTxt += "S";
                        continue;
                    case '1':
                        encodedTxt += "Y";
                        continue;
                    case '2':
                        encodedTxt += "Z";
                        continue;
                    case '3':
                        encodedTxt += "T";
                        continue;
                    case '4':
                        encodedTxt += "E";
                        continue;
                    case '5':
                        encodedTxt += "C";
                        continue;
                    case '6':
                        encodedTxt += "G";
                        continue;
                    case '7':
                        encodedTxt += "M";
                        continue;
                    case '8':
                        encodedTxt += "B";
                        continue;
                    case '9':
                        encodedTxt += "H";
                        continue;
                }
            }
            return encodedTxt;
        }
        private void HideInstallerDirectory()
        {
            // _instPath already ends in a backslash, so Combine appends the folder name directly.
            string dir = Path.Combine(_instPath, @"_Installers\");
            // Errors here are printed and swallowed, so failing to hide the folder does not fail
            // the install.
            try
            {
                if (!Directory.Exists(dir))
                    return;
                DirectoryInfo info = new DirectoryInfo(dir);
                // Assigning replaces the whole attribute set with Hidden alone, dropping flags
                // such as ReadOnly.
                info.Attributes = FileAttributes.Hidden;
                info.Refresh();
            }
            catch (Exception e) { Console.WriteLine(e.Message); }
        }
        #endregion
    }
}
