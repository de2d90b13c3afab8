/*
 * Defines a delegate type for key-press callbacks that receive the sender and key data and return
 * a bool.
 */
using System;
using System.Windows.Forms;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;

using Calvimex.Terminology.Client.MSOffice.Word2010.Plugin;
using Calvimex.FrameWork.Utilities;

using Microsoft.Office.Tools.Word;

namespace Calvimex.Terminology.Client.MSOffice.MSWord
{
   public delegate bool KeyboardEventHandler(Object sender, KeyPressedEventArgs e);
}
