/*
 * Contract that reads one embedded resource as either a string or a Stream.
 */
using System.IO;

namespace Zalrivel.Sitefinity.Utils.Headless.Files.Interfaces
{
    public interface IEmbeddedResource
    {
        string GetString();
        Stream GetStream();
    }
}
