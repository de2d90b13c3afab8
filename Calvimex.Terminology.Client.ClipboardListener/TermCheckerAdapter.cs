/*
 * Wraps the terminology application in one shared, remotable object for the clipboard listener.
 * Init resolves the application through ObjectBuilder from a configuration file in the program's
 * base directory, hands it the content dialog as its client and sets its language to the
 * two-letter code of the current UI culture. Text is then passed to term mining or term checking,
 * and checking colors each found term in the dialog. Checking, mining, character input,
 * ClientSettings and LicenseInfo yield false, null or nothing before Init; ShowOptions, ShowHelp
 * and the activation calls use the application unchecked, so they need Init first.
 */
using System;
using System.IO;
using System.Threading;
using Calvimex.FrameWork.Licensing;
using Calvimex.FrameWork;
using Calvimex.Terminology.DataTypes;
using System.Linq;
using Calvimex.Terminology.Settings;

namespace Calvimex.Terminology.Client.ClipboardListener
{
	public class TermCheckerAdapter : MarshalByRefObject
	{
			protected TermCheckerAdapter()
			{}

			#region SINGLETON PATTERN
			public static TermCheckerAdapter Instance
			{
				get
				{
					if (_instance == null)
						_instance = new TermCheckerAdapter();
					return _instance;
				}
			}

			/// <summary>
			/// Only drops the shared instance; the next Instance access builds a new, uninitialized
			/// adapter.
			/// </summary>
			public void Free()
			{
				_instance = null;
			}
			#endregion

			public void Init(ClipboardContentDialog contentDialog)
			{
				// Repeated calls keep the first dialog and application.
				if (_isInit)
					return;

				_contentDialog = contentDialog;

				_termapp = ObjectBuilder.Resolve<IApplication>(_editorName, _termAppTypeName, _configurationFile, _editorName);
				_termapp.Init(_contentDialog);
				_termapp.Language = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;
				_isInit = true;
				
			}

			public bool IsInit
			{
				get
				{
					return _isInit;
				}
			}

			public bool EnableTermMining
			{
				get
				{
					return IsInit && _termapp.ClientSettings.EnableTermMining;
				}
			}

			public IClientSettings ClientSettings
			{
				get
				{
					if (IsInit)
						return _termapp.ClientSettings;
					return null;
				}

			}

			public ILicenseModule LicenseInfo
			{
				get
				{
					if (IsInit)
					{
						// The license module name depends on the product type of the resolved
						// application.
						if (_termapp.Product == ProductType.CalvimexTermCheckPlus)
							return _termapp.LicenseValidator.GetModule("FNTermCheckPlusClipboardListener");
						return _termapp.LicenseValidator.GetModule("FNTermCheckClipboardListener");
					}
					return null;
				}

			}
  

			public bool ShowOptions()
			{
				_termapp.ChangeConfiguration();
				return true;
			}
            
			public bool ShowHelp()
			{
				_termapp.ShowHelp();
				return true;
			}

			public void ActivateCalvimex()
			{
				_termapp.LicenseValidator.Activate();
			}

			public void DeactivateCalvimex()
			{
				_termapp.LicenseValidator.Deactivate();
			}
  
			public bool TermMining(string text)
			{
				if (!IsInit)
					return false;

				return _termapp.TermMining(text);
			}

		
			public bool TermChecking(string text)
			{
				if (!IsInit)
					return false;

				var terms = _termapp.Indicate(text);

				// Only settings with MarkType are applied, each coloring the terms of its own
				// type; since every MarkAll restarts from the top of the text, a later setting
				// repaints terms it shares with an earlier one.
				foreach (IMarkingSettings setting in _termapp.ClientSettings.MarkingSettings.Where(c => c.MarkType))
				{
				    // The indicated terms are enumerated again for each setting.
				    var entries = terms.ToArray();
					foreach (IIndexEntry term in entries.Where(c=> c.Type == setting.Type))
					{
						_contentDialog.MarkAll(term.ToWord(), setting.Color);
					}
				}

				return true;
			}

			public void CheckCharacter(char c, IntPtr clientWindow)
			{
				if (!IsInit)
					return;

				_termapp.CheckInput(c, clientWindow);
			}

            // Override the Interface to increase the lifetime of this interface
            public override Object InitializeLifetimeService()
            {
                System.Runtime.Remoting.Lifetime.ILease lease =
                    (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
                // Lease times are only changed while the lease is still in its initial state; each
                // of the three is set to a year.
                if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
                {
                    lease.InitialLeaseTime = TimeSpan.FromDays(365);
                    lease.SponsorshipTimeout = TimeSpan.FromDays(365);
                    lease.RenewOnCallTime = TimeSpan.FromDays(365);
                }
                return lease;
            }

            #region private parts
            private static string _termAppTypeName = "TermApplication";
            private static string _configurationFileName = "Calvimex.Terminology.Application.dll.config";
            /// <summary>
            /// Static initializers run in textual order, so _configurationFileName must stay above
            /// this line or it would still be null here.
            /// </summary>
            private static string _configurationFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, _configurationFileName);
            private static string _editorName = "Calvimex.ClipboardListener";
            private IApplication _termapp;
            private bool _isInit;
            private static TermCheckerAdapter _instance = null;
            private ClipboardContentDialog _contentDialog;
			#endregion
    }
}
