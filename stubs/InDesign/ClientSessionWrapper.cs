// Stand-in for the InDesign CS5 client session (native code of the InDesign plug-in, wrapped for
// .NET): made with the plug-in's dll name, it reaches the InDesign application that loaded that
// plug-in. IsGermanApplication tells whether InDesign runs in German; Find, Replace and ReplaceAll
// act on the text of its front document. Here the host (an example program or a test) opens its
// session under the plug-in's dll name with Open, giving its user interface locale and the text.
using System;
using System.Collections.Generic;
using Calvimex.Terminology.Client;
using Calvimex.Terminology.DataTypes;

public unsafe class ClientSessionWrapper : MarshalByRefObject, IClientExtensions
{
    /// <summary> One InDesign application as its plug-in sees it </summary>
    public class Host
    {
        public string Locale;
        public string Text;
        public int SelectionStart;
        public int SelectionLength;
    }

    private static readonly Dictionary<string, Host> _hosts = new Dictionary<string, Host>();
    private readonly Host _host;

    /// <summary> The host opens the session of its plug-in </summary>
    public static Host Open(string clientDllName, string locale, string text)
    {
        return _hosts[clientDllName] = new Host { Locale = locale, Text = text };
    }

    /// <summary> Connects to the host of the plug-in; no host has loaded it: KeyNotFoundException </summary>
    public ClientSessionWrapper(sbyte* clientDllName)
    {
        _host = _hosts[new string(clientDllName)];
    }

    public bool IsGermanApplication()
    {
        return _host.Locale.StartsWith("de", StringComparison.OrdinalIgnoreCase);
    }

    public FindReplaceResult Find(IWord word)
    {
        int found = _host.Text.IndexOf(word.Text, _host.SelectionStart + _host.SelectionLength, StringComparison.OrdinalIgnoreCase);
        if (found < 0)
            return new FindReplaceResult { Error = FindReplaceError.NoMatch };
        _host.SelectionStart = found;
        _host.SelectionLength = word.Text.Length;
        return new FindReplaceResult { Error = FindReplaceError.Success, Matches = 1 };
    }

    public FindReplaceResult Replace(IWord word, IWord replaceWord)
    {
        if (string.Compare(_host.Text, _host.SelectionStart, word.Text, 0, _host.SelectionLength, StringComparison.OrdinalIgnoreCase) != 0
            || _host.SelectionLength != word.Text.Length)
            return new FindReplaceResult { Error = FindReplaceError.SelectionDontMatch };
        _host.Text = _host.Text.Remove(_host.SelectionStart, _host.SelectionLength).Insert(_host.SelectionStart, replaceWord.Text);
        _host.SelectionLength = replaceWord.Text.Length;
        return Find(word);
    }

    public FindReplaceResult ReplaceAll(IWord word, IWord replaceWord)
    {
        _host.SelectionStart = _host.SelectionLength = 0;
        int matches = 0;
        for (FindReplaceResult found = Find(word); found.Error == FindReplaceError.Success; matches++)
            found = Replace(word, replaceWord);
        return new FindReplaceResult { Error = matches > 0 ? FindReplaceError.Success : FindReplaceError.NoMatch, Matches = matches };
    }
}
