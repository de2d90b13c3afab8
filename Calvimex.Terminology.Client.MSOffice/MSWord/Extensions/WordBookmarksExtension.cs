/*
 * Marks text with Word bookmarks whose names carry a fixed prefix, a running number and an encoded
 * old character style name, then finds or deletes them by that prefix. Adding uses the shared
 * static counter, finding filters lazily by prefix, and removing copies that filtered sequence
 * into a list before deleting.
 */
using Microsoft.Office.Interop.Word;
using Calvimex.Terminology.Client.MSOffice.Word2010.Plugin.Properties;

using System;
using System.Collections.Generic;

namespace Calvimex.Terminology.Client.MSOffice.MSWord.Extensions
{
  internal static class WordBookmarksExtension
  {
      /// <summary>
      /// Shared by every call and document; it is raised before use, so the first name gets 1 and
      /// names stay distinct until the setter resets it.
      /// </summary>
      private static int _bookmarkCounter = 0;
      public static string _oldStyle = "FN_TermCheck_OldCharStyle";

      internal static int BookmarkCounter
      {
         get
         {
            return _bookmarkCounter;
         }
         set
         {
            _bookmarkCounter = value;
         }
      }

      /// <summary>
      /// return all bookmarks that contains TermCheck bookmarks.
      /// </summary>
      internal static IEnumerable<Bookmark> GetTermCheckBookmarks(this Bookmarks bookmarks)
      {
         if (bookmarks == null)
         {
            // A null collection yields one null element, not an empty sequence, so callers
            // iterating the result see a null item.
            yield return null;
            yield break;
         }

         System.Collections.IEnumerator iter = bookmarks.GetEnumerator();

         while (iter.MoveNext())
         {
            if (((Bookmark)iter.Current).Name.StartsWith(_oldStyle))
            {
               yield return (Bookmark)iter.Current;
            }
         }
      }



      /// <summary>
      /// Remove all TermCheck bookmarks.
      /// </summary>
      internal static void RemoveTermCheckBookmarks(this Bookmarks bookmarks)
      {
         // Word's collection shrinks with each deletion, so the bookmarks are taken first.
         System.Collections.IEnumerator enumBookm = new List<Bookmark>(bookmarks.GetTermCheckBookmarks()).GetEnumerator();
         while (enumBookm.MoveNext())
         {
            if (((Bookmark)enumBookm.Current).Name.StartsWith(_oldStyle))
            {
               ((Bookmark)enumBookm.Current).ClearAndDelete();
            }
         }
      }

      /// <summary>
      /// Add bookmark based on old CS templatename
      /// </summary>
      internal static Bookmark AddTermCheckBookmark(this Bookmarks bookmarks, string oldStyleName)
      {
         _bookmarkCounter++;

         // Spaces become three underscores and dots two; counter 3 with "Heading 1.x" gives
         // "FN_TermCheck_OldCharStyle3_Heading___1__x".
         string bookmarkName = _oldStyle + _bookmarkCounter.ToString() + "_" + oldStyleName.Replace(" ", "___").Replace(".", "__");

         // the range is optional
         object optionalMissing = System.Reflection.Missing.Value;

         try
         {
            return bookmarks.Add(bookmarkName, ref optionalMissing);
         }
         catch (Exception e)
         {
            string message = string.Format(Resources.EXCEPTION_BOOKMARK_WRONGCHAR, oldStyleName);
            // Any Add failure is rethrown with a message that names the style, keeping Word's
            // exception as the inner one.
            throw new WordBookmarkException(message, e);
         }
      }


   }
}
