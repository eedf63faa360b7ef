/*
 * Contract that creates an ITextSender through a parameterless method.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces
{
    public interface ITextSenderFactory
    {
        ITextSender CreateTextSender();
    }
}
