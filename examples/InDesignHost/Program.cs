// Example: the InDesign CS5 plug-in's part. It opens the host session under the plug-in's dll name
// (with InDesign's locale), starts the bridge with ApplicationInit and makes one of its calls:
//   mono InDesignHost.exe LOCALE mine WORD | options | help | activate | deactivate
using System;
using System.Text;
using Calvimex.Terminology.Client.InDesign.CS5;

public static unsafe class Program
{
    private const string ClientDllName = "CalvimexTermCheck.pln";

    [STAThread]
    public static int Main(string[] args)
    {
        ClientSessionWrapper.Open(ClientDllName, args[0], args.Length > 2 ? args[2] : string.Empty);
        using (var bridge = new CLIApplication())
        {
            fixed (byte* name = Encoding.ASCII.GetBytes(ClientDllName + "\0"))
                bridge.ApplicationInit((sbyte*)name);
            switch (args[1])
            {
                case "mine":
                    var word = new WideString(args[2]);
                    try
                    {
                        Console.WriteLine("TermMining: " + bridge.TermMining(&word));
                    }
                    finally
                    {
                        word.Free();
                    }
                    break;
                case "options":
                    bridge.ShowOptions();
                    break;
                case "help":
                    // ShowHelp lets the shell's error through to the host.
                    try
                    {
                        Console.WriteLine("ShowHelp: " + bridge.ShowHelp());
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("ShowHelp: " + e.Message);
                    }
                    break;
                case "activate":
                    Console.WriteLine("ActivateLicense: " + bridge.ActivateLicense());
                    break;
                case "deactivate":
                    Console.WriteLine("DeactivateLicense: " + bridge.DeactivateLicense());
                    break;
            }
        }
        return 0;
    }
}
