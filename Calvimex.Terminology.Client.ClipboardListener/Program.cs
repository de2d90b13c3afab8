using System;
using System.Windows.Forms;

namespace Calvimex.Terminology.Client.ClipboardListener
{
    /// <summary>
    /// The clipboard listener: shows and term-checks every text copied to the clipboard, offers the
    /// term application's calls from a tray icon and hands what is typed in the dialog to the live check.
    /// </summary>
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            var dialog = new ClipboardContentDialog();
            TermCheckerAdapter adapter = TermCheckerAdapter.Instance;
            adapter.Init(dialog);
            dialog.Settings = adapter.ClientSettings;

            // The dialog only hides when closed, so its window lives as long as the program.
            ClipboardManager clipboard = ClipboardManager.Instance;
            clipboard.ClipboardChanged += (s, e) =>
            {
                string text = clipboard.LastClipboardText ?? string.Empty;
                dialog.SetText(text);
                dialog.Show();
                adapter.TermChecking(text);
                if (adapter.EnableTermMining)
                    adapter.TermMining(text);
            };
            clipboard.RegisterClipboardManager(dialog.Handle);
            Control content = dialog.Controls.Find("rtClipboardContent", true)[0];
            content.KeyPress += (s, e) => adapter.CheckCharacter(e.KeyChar, content.Handle);

            var menu = new ContextMenuStrip();
            menu.Items.Add("Options", null, (s, e) => adapter.ShowOptions());
            menu.Items.Add("Help", null, (s, e) => adapter.ShowHelp());
            menu.Items.Add("Term mining", null, (s, e) => adapter.TermMining(clipboard.LastClipboardText ?? string.Empty));
            menu.Items.Add("Activate", null, (s, e) => adapter.ActivateCalvimex());
            menu.Items.Add("Deactivate", null, (s, e) => adapter.DeactivateCalvimex());
            menu.Items.Add("Exit", null, (s, e) =>
            {
                clipboard.UnregisterClipboardManager(dialog.Handle);
                System.Windows.Forms.Application.ExitThread();
            });
            using (new NotifyIcon { Icon = System.Drawing.SystemIcons.Information, Text = dialog.Text, ContextMenuStrip = menu, Visible = true })
            {
                System.Windows.Forms.Application.Run();
            }
        }
    }
}
