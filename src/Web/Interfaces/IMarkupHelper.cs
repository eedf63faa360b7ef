/*
 * Contract that removes HTML markup from a string and returns the text.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Web.Interfaces
{
    public interface IMarkupHelper
    {
        string StripHtml(string html);
    }
}
