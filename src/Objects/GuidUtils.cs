/*
 * Creates sequential GUIDs with RT.Comb's SQL Server-ordered provider.
 */
using System;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using RT.Comb;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects
{
    public class GuidUtils : IGuidUtils
    {
        public Guid GetSequential()
        {
            return Provider.Sql.Create();
        }
    }
}
