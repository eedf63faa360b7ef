/*
 * Contract that splits one script text into a list of pieces.
 */
using System.Collections.Generic;

namespace Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces
{
    public interface IScriptSplitter
    {
        IList<string> SplitScript(string scriptContent);
    }
}
