// Stand-in for RazorEngine, which no registry here serves. It compiles no Razor: it puts the model's value,
// HTML-encoded, in place of each @Model.Member (members of members too), and a literal @ for @@.
using System;
using System.Net;
using System.Text.RegularExpressions;

namespace RazorEngine
{
    public static class Razor
    {
        private static readonly Regex Expression = new Regex(@"@@|@Model((?:\.\w+)+)");

        public static string Parse(string razorTemplate, object model, string cacheName)
        {
            return Expression.Replace(razorTemplate, match =>
            {
                if (match.Value == "@@")
                {
                    return "@";
                }

                var value = model;
                foreach (var member in match.Groups[1].Value.Substring(1).Split('.'))
                {
                    if (value == null)
                    {
                        break;
                    }

                    var property = value.GetType().GetProperty(member)
                                   ?? throw new InvalidOperationException(value.GetType() + " has no member " + member);
                    value = property.GetValue(value);
                }

                return WebUtility.HtmlEncode(Convert.ToString(value));
            });
        }
    }
}
