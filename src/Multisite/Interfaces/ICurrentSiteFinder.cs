/*
 * Contract with one parameterless method that returns an ISite, the Sitefinity multisite site
 * abstraction.
 */
using Zalrivel.Sitefinity.Utils.Headless.Data.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Managers.Interfaces;
using Telerik.Sitefinity.Multisite;
using Telerik.Sitefinity.Multisite.Model;

namespace Zalrivel.Sitefinity.Utils.Headless.Multisite.Interfaces
{
    public interface ICurrentSiteFinder
    {
        ISite FindCurrentSite();
    }
}
