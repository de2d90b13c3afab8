// Example: the FrameMaker plug-in's part. It takes the text items of a document (here each line of
// a text file is one String item, as FrameMaker's F_ApiGetText hands them over), builds a
// TextItemCollection and hands it to the application's Indicate; the index view runs until closed.
//   mono FrameMakerHost.exe DOCUMENT
using System;
using System.IO;
using System.Windows.Forms;
using Calvimex.FrameWork;
using Calvimex.FrameWork.FrameMaker;
using Calvimex.Terminology;

public static class Program
{
    [STAThread]
    public static int Main(string[] args)
    {
        var items = new TextItemCollection { FileName = args[0] };
        int offset = 0;
        foreach (string line in File.ReadAllLines(args[0]))
        {
            items.Add(offset, eFMTextItemType.String, line + "\n");
            offset += line.Length + 1;
        }

        IApplication application = ObjectBuilder.Resolve<IApplication>("FrameMaker", "TermApplication", "", "FrameMaker");
        application.Init(null);
        if (application.Indicate(items) == null)
            return 1;
        Application.Run(Application.OpenForms[0]);
        return 0;
    }
}
