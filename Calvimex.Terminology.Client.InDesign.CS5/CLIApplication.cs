/*
 * Lets a native plug-in host a managed terminology application. ApplicationInit must be called
 * first: it builds a client session from the DLL name, creates the application, keeps it reachable
 * through a GCHandle, initialises it and sets its language to German or English. The other methods
 * reach the application through that handle, and Dispose frees the handle.
 */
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
			if (m_handleApplication.IsAllocated)
				m_handleApplication.Free();
		}

		/// <summary>
		/// Returns 1 on success and 0 on any exception, including one thrown by Init or the
		/// language check, in which case the handle may already be allocated.
		/// </summary>
		public unsafe int ApplicationInit(sbyte* clientDllName)
		{
			_clientSession = new ClientSessionWrapper(clientDllName);
			try
			{
				var app = (IApplication)Module1.CreateInstance("Calvimex.Terminology.Application", "Calvimex.Terminology.Application");
				if (app != null)
				{
					m_handleApplication = GCHandle.Alloc(app);
				}
				app.Init(_clientSession);
				if (_clientSession.IsGermanApplication())
				{
					app.Language = "de";
				}
				else
				{
					app.Language = "en";
				}
			}
			catch (Exception)
			{
				// 0 tells the plug-in that the application did not start.
				return 0;
			}
			return 1;
		}

		/// <summary>
		/// Resolves every requested assembly to this one, whatever name args carries.
		/// </summary>
		public static System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
		{
			return typeof(CLIApplication).Assembly;
		}

		/// <summary>
		/// Only while the lease is still Initial, it sets the initial time, sponsorship timeout and
		/// per-call renewal to 365 days, keeping the remoted object alive through long sessions.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			var lease = (System.Runtime.Remoting.Lifetime.ILease)base.InitializeLifetimeService();
			if (lease.CurrentState == System.Runtime.Remoting.Lifetime.LeaseState.Initial)
			{
				lease.InitialLeaseTime = TimeSpan.FromDays(365.0);
				lease.SponsorshipTimeout = TimeSpan.FromDays(365.0);
				lease.RenewOnCallTime = TimeSpan.FromDays(365.0);
			}
			return lease;
		}

		/// <summary>
		/// Returns null before ApplicationInit allocates the handle or after Dispose frees it.
		/// </summary>
		public IApplication GetApplicationInterface()
		{
			if (!m_handleApplication.IsAllocated)
				return null;
			return (IApplication)m_handleApplication.Target;
		}

		/// <summary>
		/// A null interface or any other failure, remoting included, is swallowed.
		/// </summary>
		public void ShowOptions()
		{
			try
			{
				GetApplicationInterface().ChangeConfiguration();
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				return ;
			}
			catch (Exception)
			{
				return ;
			}
		}

		/// <summary>
		/// Any exception, including a failed string conversion, yields false, the same as a
		/// negative result.
		/// </summary>
		public unsafe bool TermMining(WideString* str)
		{
			try
			{
				var currentWord = Module1.ToManagedString(str);
				return GetApplicationInterface().TermMining(currentWord);
			}
			catch (System.Runtime.Remoting.RemotingException)
			{
				return false;
			}
			catch (Exception)
			{
				return false;
			}
		}

		/// <summary>
		/// Nothing is caught here or in the two methods below, so failures reach the caller and
		/// true is returned only on success.
		/// </summary>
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
