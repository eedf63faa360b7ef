/*
 * Splits SQL-style script text into batches at lines holding only GO, in any case, with
 * surrounding whitespace allowed.
 */
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zalrivel.Sitefinity.Utils.Headless.Data
{
    public class ScriptSplitter : IScriptSplitter
    {
        public IList<string> SplitScript(string scriptContent)
        {
            // Null, empty or whitespace input gives an empty list instead of one blank batch.
            if (string.IsNullOrWhiteSpace(scriptContent))
                return new List<string>();

            var splitter = new Regex(@"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);
            // Blank pieces are dropped, so "A\nGO\nGO\nB" gives two batches, one holding A and one
            // holding B.
            return splitter.Split(scriptContent).Where(x => !string.IsNullOrWhiteSpace(x)).ToList();
        }
    }
}
