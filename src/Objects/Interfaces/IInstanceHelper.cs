/*
 * Contract that returns an instance of T located by a class path string.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface IInstanceHelper
    {
        T GetInstance<T>(string classPath);
    }
}
