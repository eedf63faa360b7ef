/*
 * Contract that produces Guids through a parameterless GetSequential method.
 */
using System;

namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface IGuidUtils
    {
        Guid GetSequential();
    }
}
