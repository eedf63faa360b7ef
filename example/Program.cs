/*
 * Wires the library's services into a Ninject kernel, then resolves a few of them and prints each
 * result to the console. All bindings are declared before the first Get, because a Get builds its
 * object at that moment and resolves the constructor's parameters through these same bindings.
 */
using System;
using Ninject;
using Ninject.Extensions.Factory;
using Zalrivel.Sitefinity.Utils.Headless.Emails;
using Zalrivel.Sitefinity.Utils.Headless.Emails.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Encryption;
using Zalrivel.Sitefinity.Utils.Headless.Encryption.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Objects;
using Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.Settings;
using Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.SMS;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Example
{
    /// <summary>A site's start-up binds the library's classes in its kernel, then resolves and calls them.</summary>
    public static class Program
    {
        public static void Main()
        {
            var kernel = new StandardKernel();
            kernel.Bind<IStringHelper>().To<StringHelper>();
            kernel.Bind<IPhoneUtils>().To<PhoneUtils>();
            kernel.Bind<IPasswordHasher>().To<PasswordHasher>();
            kernel.Bind<IStreamEncryption>().To<StreamEncryption>();
            kernel.Bind<IStringEncryption>().To<StringEncryption>();
            kernel.Bind<IAppSettingsStorage>().To<AppSettingsStorage>();
            kernel.Bind<IUtilsAppSettings>().To<UtilsAppSettings>();
            kernel.Bind<ISmtpSettingsAccessor>().To<SmtpSettingsAccessor>();
            kernel.Bind<ISmtpClientBuilder>().To<SmtpClientBuilder>();
            kernel.Bind<IStringEmail>().To<StringEmail>();
            // ITextSenderFactory gets no class of its own. A generated proxy takes each call of a
            // factory method, with its arguments, to TextSenderInstanceProvider, and that
            // provider's GetInstance supplies the object returned.
            kernel.Bind<ITextSenderFactory>().ToFactory(() => new TextSenderInstanceProvider());

            Console.WriteLine("URL name:          " + kernel.Get<IStringHelper>().TransformForUrl("Spring Sale & Events"));
            Console.WriteLine("Phone:             " + kernel.Get<IPhoneUtils>().FormatPhone("15550101234"));

            var hasher = kernel.Get<IPasswordHasher>();
            // VerifyHash gets the same password that built the hash, so the printed value shows
            // whether the two methods agree with each other.
            var hash = hasher.BuildHash("s3cret");
            Console.WriteLine("Password verifies: " + hasher.VerifyHash("s3cret", hash));

            var encryption = kernel.Get<IStringEncryption>();
            // Decryption gets the text that encryption returned and the same key string, so the
            // last line shows whether the round trip gives back the plain text.
            var cipherText = encryption.EncryptStringAES("card 4111", "shared secret");
            Console.WriteLine("Encrypted:         " + encryption.IsEncrypted(cipherText));
            Console.WriteLine("Decrypted:         " + encryption.DecryptStringAES(cipherText, "shared secret"));

            var textSender = kernel.Get<ITextSenderFactory>().CreateTextSender();
            // The interface hides which sender the factory chose, so the concrete class name is
            // printed, along with a note when that sender's RequiresDomain is set.
            Console.WriteLine("Text sender:       " + textSender.GetType().Name + (textSender.RequiresDomain ? ", through a carrier's email gateway" : ""));
        }
    }
}
