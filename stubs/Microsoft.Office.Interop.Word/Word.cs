// Stand-in for Microsoft.Office.Interop.Word, a host program (Word) that cannot run here: the
// calls that the add-in makes are kept plain, and nothing is written.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Word
{
    public class Application
    {
        public Documents Documents { get; } = new Documents();
        public Selection Selection { get; } = new Selection();
        public void Quit() { }
    }

    public class Documents
    {
        private readonly List<Document> open = new List<Document>();
        /// <summary>Word's collection counts from 1.</summary>
        public Document this[object index] => open[(int)index - 1];
        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog)
        {
            var doc = new Document();
            open.Add(doc);
            return doc;
        }
    }

    public class Document
    {
        public void SaveAs(object FileName) { }
        public void Close() { }
    }

    public class Selection
    {
        public Find Find { get; } = new Find();
        public Range Range { get; } = new Range();
        public InlineShapes InlineShapes { get; } = new InlineShapes();
    }

    public class Range
    {
    }

    public class InlineShape
    {
    }

    public class InlineShapes
    {
        public InlineShape AddPicture(string FileName, ref object LinkToFile, ref object SaveWithDocument, ref object Range) => new InlineShape();
    }

    public class Replacement
    {
        public void ClearFormatting() { }
    }

    public class Find
    {
        public Replacement Replacement { get; } = new Replacement();
        public void ClearFormatting() { }
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards,
            ref object MatchSoundsLike, ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format,
            ref object ReplaceWith, ref object Replace, ref object MatchKana, ref object MatchDiacritics,
            ref object MatchAlefHamza, ref object MatchControl) => false;
    }
}
