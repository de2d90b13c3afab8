/*
 * Registers a plugin when the package is installed and unregisters it when it is removed. On
 * install it reads the setup parameters: the target folder, the ini file path, the home folder,
 * and the plugin's name, description and DLL name. For the ini path and the home folder it falls
 * back to registry values. It then writes an APIClients entry into the ini file and gives the
 * plugin's registry key a LoadOrder value one higher than the highest among its sibling keys. On
 * uninstall it reads the same parameters again, deletes the ini entry and removes LoadOrder. Init
 * must run first, because the later steps only read the fields it fills.
 */
using System;
using System.Configuration.Install;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Collections;
using Microsoft.Win32;

namespace Calvimex.Install
{
	/// <summary>
	/// Installer that registers a FrameMaker plugin.
	/// </summary>
	[System.ComponentModel.RunInstaller(true)]
	public class RegisterPlugins : System.Configuration.Install.Installer
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Filled by Init; if _makeriniFile stays empty, WriteMakerIniEntry writes nothing, and
		/// GetInstPath caches _instPath after its first call.
		/// </summary>
		string _makeriniFile = string.Empty;
		string _instPath = string.Empty;
		string _fmHome = string.Empty;

		/// <summary>
		/// _fmPluginName also serves as the ini key and as the name of the plugin's registry
		/// subkey.
		/// </summary>
		string _fmPluginName = string.Empty;
		string _fmPluginDesc = string.Empty;
		string _fmPluginDLLName = string.Empty;

		public RegisterPlugins()
		{
			// This call is required by the Designer.
			InitializeComponent();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand)]
		public override void Install(System.Collections.IDictionary stateSaver)
		{
			// Any exception, including one from base.Install, is only printed to the console, so a
			// failed step does not fail the install.
			try
			{ 
				Init();
				base.Install( stateSaver );
				WriteMakerIniEntries();
				// register load order in registry!!!
				RegisterLoadOrder();
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
		}

		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand)]
		public override void Commit(System.Collections.IDictionary savedState)
		{
			base.Commit (savedState);
		}

		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand)]
		public override void Rollback(System.Collections.IDictionary savedState)
		{
			base.Rollback (savedState);
		}

		[System.Security.Permissions.SecurityPermission(
			System.Security.Permissions.SecurityAction.Demand)]
		public override void Uninstall(System.Collections.IDictionary savedState)
		{
			// The two try blocks are separate, so a failure in Init or in the ini removal does not
			// skip the load order removal, and base.Uninstall still runs.
			try
			{
				Init();
				RemoveMakerIniEntries();
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			try
			{
				// unregister load order in registry!!!
				UnregisterLoadOrder();
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.Message);
			}
			base.Uninstall (savedState);
		}

		/// <summary>
		/// The order of the calls only matters in that all of them must finish before the ini and
		/// registry steps; GetInstPath's return value is discarded because its field is what is
		/// used later.
		/// </summary>
		private void Init()
		{
			//	get installation folder directory
			GetInstPath();

			//	get maker inifile
			GetMakerIniFile();

			//	get FrameMaker installation folder directory
			GetFMInstPath();

			// get api.client values
			GetApiClientParameter();
		}

		private void GetMakerIniFile()
		{
			// A "makerini" setup parameter takes precedence over the registry.
			if (Context.Parameters.ContainsKey("makerini"))
			{
				_makeriniFile = Context.Parameters["makerini"];
				Context.LogMessage("maker.ini file is: " + _makeriniFile);
			}
			else
			{
				// read it from the registry!
				try
				{
					Context.LogMessage("no maker.ini parameter available!!!");

					RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
					RegistryKey subkeySoftware = hklm.OpenSubKey("SOFTWARE");
					RegistryKey subkeyAdobe = subkeySoftware.OpenSubKey("Adobe");
					RegistryKey subkeyFM = subkeyAdobe.OpenSubKey("FrameMaker");

					// loop on the FM versions!!!
					RegistryKey subkeyVersion = subkeyFM.OpenSubKey("14");
					// Tries the version subkeys "14" down to "10" and keeps the first one present;
					// if none exists, or a parent key is missing, the next access throws into the
					// catch below and _makeriniFile stays empty.
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("13");
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("12");
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("11");
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("10");

					// GetValue returns the empty default when IniFile is absent.
					_makeriniFile = subkeyVersion.GetValue("IniFile", string.Empty).ToString();
					Context.LogMessage("maker.ini file is from registry: " + _makeriniFile);

					subkeySoftware.Close();
					subkeyAdobe.Close();
					subkeyFM.Close();
					subkeyVersion.Close();
				}
				catch(Exception ex)
				{
					Context.LogMessage("Error reading maker.ini from registry: " + ex.Message);
					Console.WriteLine(ex.Message);
				}
			}
		}
		private void GetFMInstPath()
		{
			// Follows the same parameter-then-registry pattern as GetMakerIniFile, reading the
			// FMHome value.
			if (Context.Parameters.ContainsKey("fmhome"))
			{
				_fmHome = Context.Parameters["fmhome"];
				Context.LogMessage("FMHome directory is: " + _fmHome);
			}
			else
			{
				// read it from the registry!
				try
				{
					Context.LogMessage("no fmhome parameter available!!!");

					RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
					RegistryKey subkeySoftware = hklm.OpenSubKey("SOFTWARE");
					RegistryKey subkeyAdobe = subkeySoftware.OpenSubKey("Adobe");
					RegistryKey subkeyFM = subkeyAdobe.OpenSubKey("FrameMaker");

					// loop on the FM versions!!!
					RegistryKey subkeyVersion = subkeyFM.OpenSubKey("14");
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("13");
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("12");
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("11");
					if (subkeyVersion == null)
						subkeyVersion = subkeyFM.OpenSubKey("10");

					_fmHome = subkeyVersion.GetValue("FMHome", string.Empty).ToString();
					Context.LogMessage("FMHome directory from registry is: " + _fmHome);

					subkeySoftware.Close();
					subkeyAdobe.Close();
					subkeyFM.Close();
					subkeyVersion.Close();
				}
				catch(Exception ex)
				{
					Context.LogMessage("Error reading FMHome from registry: " + ex.Message);
					Console.WriteLine(ex.Message);
				}
			}
		}

		private string GetInstPath()
		{
			// Returns the cached path; an empty result is recomputed on the next call.
			if (_instPath != string.Empty) return _instPath;

			// If "target" is missing, Trim throws, which ends Init inside the caller's catch.
			_instPath = Context.Parameters["target"];
			_instPath = _instPath.Trim();
			// Collapses doubled backslashes, then the loop strips trailing ones and appends
			// exactly one. "C:\\Fin\\\\" becomes "C:\Fin\", so the DLL name can be appended
			// directly. A UNC path's leading pair is doubled first, so that it stays a pair.
			if (_instPath.StartsWith(@"\\"))
				_instPath = @"\\" + _instPath;
			_instPath = _instPath.Replace(@"\\", @"\");
			// Scans from the end for the last character that is not a backslash; an empty or
			// all-backslash string leaves the loop unchanged.
			for (int i = _instPath.Length - 1; i >= 0; --i)
			{
				if (_instPath[i] != '\\')
				{
					_instPath = _instPath.Substring(0, i + 1);
					_instPath += @"\";
					break;
				}
			}
			return _instPath;
		}

		private void GetApiClientParameter()
		{
			// If both pluginname and plugindllname are missing, EndsWith throws on null. For
			// example, "Foo" yields "Foo.dll" and "Foo.dll" is kept, but since the check is
			// case-sensitive, "Foo.DLL" becomes "Foo.DLL.dll".
			_fmPluginName = Context.Parameters["pluginname"];
			_fmPluginDesc = Context.Parameters["description"];
			_fmPluginDLLName = Context.Parameters["plugindllname"];
			if (string.IsNullOrEmpty(_fmPluginDLLName))
			{
				if (_fmPluginName.EndsWith(".dll"))
					_fmPluginDLLName = _fmPluginName;
				else
					_fmPluginDLLName = _fmPluginName + ".dll";
			}
			
			if (_fmPluginDesc == null)
				_fmPluginDesc = string.Empty;
		}

		#region inifile

		/// <summary>
		/// Unicode Win32 profile writer; its return value is ignored by the callers. A null
		/// lpString deletes the key.
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint="WritePrivateProfileStringW",
			 SetLastError=true,
			 CharSet=System.Runtime.InteropServices.CharSet.Unicode, ExactSpelling=true,
			 CallingConvention=System.Runtime.InteropServices.CallingConvention.StdCall)]
		private static extern int WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFilename);

		private void WriteMakerIniEntries()
		{
			// save maker.ini entries to be read in by the Calvimex dll when loaded
			string section = @"APIClients";
			string key = _fmPluginName;
			// With description "Tool", path "C:\Fin\" and DLL "Foo.dll", the value is
			// "Standard,Tool, C:\Fin\Foo.dll, all".
			string value = @"Standard," + _fmPluginDesc + ", " + _instPath+_fmPluginDLLName+", all";
			
			WriteMakerIniEntry(section, key, value);
		}

		private void WriteMakerIniEntry(string section, string key, string value)
		{
			// Without an ini path, both writing and removal are silently skipped apart from the
			// log line.
			if (_makeriniFile == string.Empty)
			{
				Context.LogMessage(@"No maker.ini file specified");
				return;
			}
			
			Context.LogMessage(@"write maker.ini entry");
			Context.LogMessage(@"entry: section " + section + ", key " + key + ", value " + value + ", ini " + _makeriniFile);
			WritePrivateProfileString(section, key, value, _makeriniFile);
		}

		private void RemoveMakerIniEntries()
		{
			Context.LogMessage(@"remove maker.ini entry: " + _fmPluginName);
			// Passing a null value makes WritePrivateProfileString delete the plugin's key from
			// the APIClients section.
			WriteMakerIniEntry(@"APIClients", _fmPluginName, null);
		}

		#endregion

		#region load order

		private void RegisterLoadOrder()
		{
			RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;

			// Open pluginname key
			RegistryKey key = hklm.OpenSubKey(@"SOFTWARE\TELROREX\Calvimex5.0\FrameMaker\Modules\" + _fmPluginName, true);
			// The plugin's key is not created here; it must already exist, and it is opened for
			// writing.
			if (key == null)
				return;

			// A missing LoadOrder reads as "-1". Only a positive value counts as already
			// registered, so 0 or a negative value gets a new order.
			int loadorder = System.Convert.ToInt32(key.GetValue("LoadOrder", "-1").ToString());
			if (loadorder > 0)
			{
				key.Close();
				return;	// load order is already registered
			}
			// If the sibling values are 3 and 7 and one sibling has none, highest is 7 and this
			// key gets 8. This key's own value is at most 0, so it does not affect the result.
			int highest = GetHighestLoadOrder();
			// add 1 to the highest load value and put this into the LoadOrder
			SetLoadOrder(key, highest + 1);

			key.Close();
			hklm.Close();
		}
		
		private void UnregisterLoadOrder()
		{
			RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;

			// Open pluginname key
			RegistryKey key = hklm.OpenSubKey(@"SOFTWARE\TELROREX\Calvimex5.0\FrameMaker\Modules\" + _fmPluginName, true);
			if (key == null)
				return;

			// Delete
			key.DeleteValue("LoadOrder", false);

			key.Close();
			hklm.Close();
		}

		private void SetLoadOrder(RegistryKey key, int value)
		{
			// Returns without writing when no key is given.
			if (key == null)
				return;
			
			// Set Value for LoadOrder
			key.SetValue("LoadOrder", value);
			return;
		}
		
		private int GetHighestLoadOrder()
		{
			RegistryKey hklm = Microsoft.Win32.Registry.LocalMachine;
			// Opened read-only. When called from RegisterLoadOrder, this parent exists, because
			// its plugin child was just opened.
			RegistryKey keyParent = hklm.OpenSubKey(@"SOFTWARE\TELROREX\Calvimex5.0\FrameMaker\Modules", false);

			// Starting at 0 means the first plugin with no positive sibling values gets order 1.
			int highest = 0;
			RegistryKey key;
			int loadOrder;
			foreach (string item in keyParent.GetSubKeyNames())
			{
				// Open Key
				key = keyParent.OpenSubKey(item, false);
				if (key != null)
				{
					// Missing values count as -1. A value that Convert.ToInt32 cannot parse
					// throws, which aborts the whole load order step.
					loadOrder = System.Convert.ToInt32(key.GetValue("LoadOrder", "-1").ToString());
					if (loadOrder > highest)
						highest = loadOrder;
					key.Close();
				}
			}
			keyParent.Close();

			return highest;
		}

		#endregion
	}
}
