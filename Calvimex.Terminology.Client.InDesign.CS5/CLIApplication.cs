using System;
using System.Runtime.Versioning;
using System.Runtime.InteropServices;

namespace Calvimex.Terminology.Client.InDesign.CS5
{
	public class CLIApplication : MarshalByRefObject, IDisposable
	{
		private GCHandle m_handleApplication;
		private ClientSessionWrapper _clientSession;

		public CLIApplication()
		{
		}

		private void FreeApplicationHandle()
		{
			// Free on an unallocated handle throws, so this check lets Dispose run more than once.
			if (m_handleApplication.IsAllocated)
				m_handleApplication.Free();
		}

		public unsafe int ApplicationInit(sbyte* clientDllName)
		{
			_clientSession = new ClientSessionWrapper(clientDllName);
			try
			{
				var app = (IApplication)global::Module1.CreateInstance("Calvimex.Terminology.Application", "Calvimex.Terminology.Application");
				if (app != null)
				{
					// The handle keeps the application reachable for GetApplicationInterface until
					// Dispose frees it.
					var gch = GCHandle.Alloc(app);
					m_handleApplication = gch;
				}
				app.Init(_clientSession);
				// Any host that is not German gets English.
				if (_clientSession.IsGermanApplication())
				{
					app.Language = "de";
				}
				else
				{
					app.Language = "en";
				}
			}
			catch (Exception ex)
			{
				// 0 tells the plug-in that the application did not start.
				var result = ex.Message;
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Every resolve request gets this assembly, whatever name was asked for.
		/// </summary>
		public static global::System.Reflection.Assembly CurrentDomain_AssemblyResolve(global::System.Object sender, ResolveEventArgs args)
		{
			return typeof(CLIApplication).Assembly;
		}

		/// <summary>
		/// Lease times can only be changed while the lease is still Initial. Setting all three to
		/// 365 days keeps the remote object alive through a year of idle time or renewed calls.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			var lease = (global::System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			if (lease.CurrentState == global::System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				var timeSpan = System.TimeSpan.FromDays(365.0);
				lease.InitialLeaseTime = timeSpan;
				var sponsorshipTimeout = System.TimeSpan.FromDays(365.0);
				lease.SponsorshipTimeout = sponsorshipTimeout;
				var renewOnCallTime = System.TimeSpan.FromDays(365.0);
				lease.RenewOnCallTime = renewOnCallTime;
			}
			return lease;
		}

		public IApplication GetApplicationInterface()
		{
			// With no handle there is no application. TermMining then returns false and
			// ShowOptions returns quietly, because both catch every exception.
			if (!m_handleApplication.IsAllocated)
				return null;
			return (IApplication)m_handleApplication.Target;
		}

		public void ShowOptions()
		{
			try
			{
				GetApplicationInterface().ChangeConfiguration();
			}
			catch (global::System.Runtime.Remoting.RemotingException ex)
			{
				var result = ex.ToString();
				return ;
			}
			catch (global::System.Exception ex)
			{
				var result = ex.Message;
				return ;
			}
		}

		public unsafe global::System.Boolean TermMining(global::WideString* str)
		{
			try
			{
				var currentWord = global::Module1.ToManagedString(str);
				return GetApplicationInterface().TermMining(currentWord);
			}
			catch (global::System.Runtime.Remoting.RemotingException ex)
			{
				var result = ex.ToString();
				return false;
			}
			catch (global::System.Exception ex)
			{
				var result = ex.Message;
				return false;
			}
		}

		public bool ActivateLicense()
		{
			GetApplicationInterface().LicenseValidator.Activate();
			return true;
		}

		public bool DeactivateLicense()
		{
			GetApplicationInterface().LicenseValidator.Deactivate();
			return true;
		}

		public bool ShowHelp()
		{
			GetApplicationInterface().ShowHelp();
			return true;
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				FreeApplicationHandle();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
