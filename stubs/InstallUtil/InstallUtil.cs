// Stand-in for the installer host (Windows Installer's custom action host, InstallUtil.exe), which
// hands the custom actions their parameters. Mono's installutil.exe runs the same steps but gives
// the installers no InstallContext (so no parameters) and runs Install for /uninstall too, and
// Mono's InstallContext(logFile, commandLine) keeps the slash in each name and lower-cases each value.
//   mono InstallUtil.exe [/u] [/name=value ...] Assembly.dll
// Every [RunInstaller(true)] installer of the assembly gets an InstallContext holding the
// /name=value parameters; install runs Install and then Commit (rolling back on failure),
// /u runs Uninstall.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Reflection;

public static class InstallUtil
{
    public static int Main(string[] args)
    {
        bool uninstall = false;
        string assembly = null;
        InstallContext context = new InstallContext();
        foreach (string arg in args)
        {
            if (arg == "/u" || arg == "/uninstall")
                uninstall = true;
            else if (arg.StartsWith("/") && arg.Contains("="))
                context.Parameters[arg.Substring(1, arg.IndexOf('=') - 1)] = arg.Substring(arg.IndexOf('=') + 1);
            else
                assembly = arg;
        }
        if (assembly == null)
        {
            Console.Error.WriteLine("usage: InstallUtil.exe [/u] [/name=value ...] Assembly.dll");
            return 1;
        }

        List<Installer> done = new List<Installer>();
        Hashtable state = new Hashtable();
        try
        {
            foreach (Type type in Assembly.LoadFrom(assembly).GetTypes())
            {
                RunInstallerAttribute run = (RunInstallerAttribute)Attribute.GetCustomAttribute(type, typeof(RunInstallerAttribute));
                if (!type.IsSubclassOf(typeof(Installer)) || run == null || !run.RunInstaller)
                    continue;
                Installer installer = (Installer)Activator.CreateInstance(type);
                installer.Context = context;
                Console.WriteLine((uninstall ? "Uninstall: " : "Install: ") + type.FullName);
                if (uninstall)
                    installer.Uninstall(state);
                else
                    installer.Install(state);
                done.Add(installer);
            }
            if (!uninstall)
            {
                // Mono's Installer.Commit raises no events, so the host raises them as installutil does.
                foreach (Installer installer in done)
                {
                    Raise(installer, "OnCommitting", state);
                    installer.Commit(state);
                    Raise(installer, "OnCommitted", state);
                }
            }
            return 0;
        }
        catch (Exception e)
        {
            Console.Error.WriteLine(e);
            if (!uninstall)
                foreach (Installer installer in done)
                    installer.Rollback(state);
            return 1;
        }
    }

    private static void Raise(Installer installer, string name, IDictionary state)
    {
        MethodInfo method = installer.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
        method.Invoke(installer, new object[] { state });
    }
}
