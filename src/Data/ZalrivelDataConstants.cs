/*
 * Holds a single constant: the namespace prefix of Sitefinity dynamic module content types.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Data
{
    public class ZalrivelDataConstants
    {
        public const string DynamicModuleTypePrefix = "Telerik.Sitefinity.DynamicTypes.Model";
    }
}
