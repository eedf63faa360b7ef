/*
 * Drives the library's mail and text senders end to end. Mails go over SMTP to the loopback server
 * in Kernel.Smtp and are read back by recipient. Plivo messages are read back from the static
 * MessageInterface.Created queue. Each test sends to recipients under its own domain, so taking
 * the last mail for an address finds that test's mail even though all tests share one server. The
 * settings tests rely on the test config file supplying the SMS provider, the Plivo JSON and the
 * number and blank keys read here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Sockets;
using Ninject;
using Ninject.Extensions.Factory;
using Plivo;
using Xunit;
using Zalrivel.Sitefinity.Utils.Headless.Emails;
using Zalrivel.Sitefinity.Utils.Headless.Files;
using Zalrivel.Sitefinity.Utils.Headless.Settings;
using Zalrivel.Sitefinity.Utils.Headless.Settings.Interfaces;
using Zalrivel.Sitefinity.Utils.Headless.SMS;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Tests
{
    public class MessagingTests
    {
        /// <summary>
        /// The ampersand in Name checks HTML encoding, and Address.City checks a lookup through a
        /// nested member. Rendered is the text the template must produce from this model.
        /// </summary>
        private static readonly object Model = new { Name = "Bo & Co", Address = new { City = "Oslo" } };
        private const string Rendered = "<p>Dear Bo &amp; Co, see @home and Oslo.</p>";

        [Fact]
        public void StringEmail_SendsToTheValidAddresses()
        {
            var email = Kernel.Create().Get<StringEmail>();
            // One To entry holds a valid and an invalid address separated by a semicolon. The
            // expected recipients show that the entry is split, only valid addresses are kept, and
            // CC addresses follow the To addresses.
            email.SendStringEmail(new StringEmailArgs { ToAddresses = { "ann@string.example; not an email" }, CC = { "cc@string.example" }, Subject = "Hi", Body = "<p>Hello</p>" });

            var mail = Kernel.Smtp.For("ann@string.example");
            // No FromAddress is given, so the sender falls back to the default sender profile's
            // address set in Kernel's static constructor.
            Assert.Equal("cms@site.example", mail.From);
            Assert.Equal(new[] { "ann@string.example", "cc@string.example" }, mail.To);
            Assert.Equal("<p>Hello</p>", mail.Body);
            // A missing body raises ArgumentException, and a missing recipient list raises
            // InvalidOperationException.
            Assert.Throws<ArgumentException>(() => email.SendStringEmail(new StringEmailArgs { ToAddresses = { "ann@string.example" } }));
            Assert.Throws<InvalidOperationException>(() => email.SendStringEmail(new StringEmailArgs { Body = "x" }));
            // Starting and then stopping a listener picks a port that nothing listens on, so
            // connecting is refused. That failure surfaces from the send as SmtpException.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            closed.Stop();
            // SmtpSettingsOverride replaces the default sender profile for this single send.
            Assert.Throws<SmtpException>(() => email.SendStringEmail(new StringEmailArgs { ToAddresses = { "ann@string.example" }, Body = "x", SmtpSettingsOverride = new SmtpSettings { Host = "127.0.0.1", Port = ((IPEndPoint)closed.LocalEndpoint).Port } }));
        }

        [Fact]
        public void TemplateEmail_RendersTheTemplateFile()
        {
            var email = Kernel.Create().Get<TemplateEmail>();
            // The template file is looked up beside the test assembly, so Template.cshtml must be
            // copied to the output directory. A path with no file behind it raises
            // ArgumentException.
            var template = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Template.cshtml");
            email.SendTemplateEmail(new TemplateEmailArgs { ToAddresses = { "bo@template.example" }, FromAddress = "shop@site.example", TemplatePath = template }, Model);

            var mail = Kernel.Smtp.For("bo@template.example");
            Assert.Equal("shop@site.example", mail.From);
            Assert.Equal(Rendered, mail.Body.Trim());
            Assert.Throws<ArgumentException>(() => email.SendTemplateEmail(new TemplateEmailArgs { ToAddresses = { "bo@template.example" }, TemplatePath = template + ".none" }));
        }

        [Fact]
        public void EmbeddedTemplateEmail_RendersTheResource()
        {
            // Reads the same template as a manifest resource of this assembly instead of from
            // disk, and it must render to the same text.
            var template = new EmbeddedResource(typeof(MessagingTests).Assembly, "Template.cshtml");
            Kernel.Create().Get<EmbeddedTemplateEmail>().SendTemplateEmail(new EmbeddedTemplateEmailArgs { ToAddresses = { "bo@embedded.example" }, Template = template }, Model);

            Assert.Equal(Rendered, Kernel.Smtp.For("bo@embedded.example").Body.Trim());
        }

        [Fact]
        public void ErrorEmail_CarriesTheException()
        {
            Kernel.Create().Get<ErrorEmail>().SendErrorEmail("Failed", new List<string> { "ops@error.example" }, new InvalidOperationException("disk full"));

            // The body begins with the exception's ToString form: full type name, a colon, then
            // the message.
            Assert.StartsWith("System.InvalidOperationException: disk full", Kernel.Smtp.For("ops@error.example").Body);
        }

        [Fact]
        public void EmailValidator_TellsValidAddresses()
        {
            var validator = new EmailValidator();

            // A valid address needs a domain with a dot and exactly one at-sign. Null counts as
            // invalid rather than throwing.
            Assert.True(validator.GetIsValid("ann@mail.site.org"));
            Assert.False(validator.GetIsValid("ann@site"));
            Assert.False(validator.GetIsValid("ann@@site.org"));
            Assert.False(validator.GetIsValid(null));
        }

        [Fact]
        public void SmtpClientBuilder_TakesTheDefaultSenderProfileOrTheOverride()
        {
            var builder = Kernel.Create().Get<SmtpClientBuilder>();
            // SmtpSettingsAccessor reads the default sender profile, so these are the values set
            // in Kernel's static constructor.
            var settings = new SmtpSettingsAccessor().Settings;

            Assert.Equal("127.0.0.1", settings.Host);
            Assert.Equal("cms@site.example", settings.DefaultSenderEmailAddress);
            Assert.False(settings.EnableSSL);
            // Without an override, the client is built from that profile and targets the loopback
            // server's port.
            Assert.Equal(Kernel.Smtp.Port, builder.GetClient().Port);
            var client = builder.GetClient(new SmtpSettings { Host = "mail.site.example", Port = 2525, EnableSSL = true, UserName = "u", Password = "p" });
            Assert.Equal("mail.site.example", client.Host);
            Assert.True(client.EnableSsl);
            Assert.Equal("u", ((NetworkCredential)client.Credentials).UserName);
            // Credentials are set only when both a user name and a password are present; with a
            // user name alone, none are set.
            Assert.Null(builder.GetClient(new SmtpSettings { Host = "h", UserName = "u" }).Credentials);
        }

        [Fact]
        public void EmailTextSender_MailsTheCarrierGateway()
        {
            var sender = Kernel.Create().Get<EmailTextSender>();
            // Phone and domain are trimmed and joined as phone, at-sign, domain to form the
            // recipient, and the text becomes the mail body.
            sender.SendText(" 5550101234 ", " txt.carrier.example ", "Your code is 1234");

            Assert.True(sender.RequiresDomain);
            Assert.Equal("Your code is 1234", Kernel.Smtp.For("5550101234@txt.carrier.example").Body);
            // This sender requires a domain, so a whitespace domain raises ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => sender.SendText("5550101234", " ", "x"));
        }

        [Fact]
        public void PlivoTextSender_CreatesAMessageWithTheSettings()
        {
            var sender = Kernel.Create().Get<PlivoTextSender>();
            // This sender takes no domain. Its auth id and source number come from the Plivo JSON
            // in the config file.
            sender.SendText("5550102222", null, "Plivo hello");

            var message = MessageInterface.Created.Last(x => x.Text == "Plivo hello");
            Assert.False(sender.RequiresDomain);
            // The ten-digit number is sent with a leading 1 added.
            Assert.Equal(new[] { "15550102222" }, message.Destinations);
            Assert.Equal("15550100000", message.Source);
            Assert.Equal("MA-TEST", message.AuthId);
            Assert.Throws<ArgumentNullException>(() => sender.SendText("5550102222", null, " "));
        }

        [Fact]
        public void TextSenderFactory_CreatesTheSenderThatTheSettingsName()
        {
            var kernel = Kernel.Create();
            // The factory picks the sender class from the SMS provider setting when it is called.
            // With the config file that setting names EmailTextSender; after PlivoSetting is
            // bound, the same factory yields PlivoTextSender.
            kernel.Bind<ITextSenderFactory>().ToFactory(() => new TextSenderInstanceProvider());

            Assert.IsType<EmailTextSender>(kernel.Get<ITextSenderFactory>().CreateTextSender());
            kernel.Bind<IAppSettingsStorage>().ToConstant(new PlivoSetting());
            Assert.IsType<PlivoTextSender>(kernel.Get<ITextSenderFactory>().CreateTextSender());
        }

        [Fact]
        public void AppSettings_ReadTheConfigFileWithDefaults()
        {
            var storage = new AppSettingsStorage();
            var settings = new UtilsAppSettings(storage);

            // Get converts the stored string to the requested type. A blank or absent key yields
            // the given default.
            Assert.Equal(42, storage.Get<int>("Zalrivel_Tests_Number"));
            Assert.Equal("default", storage.Get("Zalrivel_Tests_Blank", "default"));
            Assert.Equal("default", storage.Get("Zalrivel_Tests_Missing", "default"));
            Assert.Equal("Zalrivel.Sitefinity.Utils.Headless.SMS.EmailTextSender,Zalrivel.Sitefinity.Utils.Headless", settings.SMSProviderClassPath);
            Assert.Contains("\"AuthId\":\"MA-TEST\"", settings.SMSProviderConfigJson);
        }

        private class PlivoSetting : IAppSettingsStorage
        {
            public T Get<T>(string key, T def = default)
            {
                // Answers only the SMS provider key, with PlivoTextSender's assembly-qualified
                // name. Every other key goes to the config-backed storage, so the Plivo
                // credentials still come from the config file.
                return key == "Zalrivel_Utils_SMSProvider"
                    ? (T)(object)typeof(PlivoTextSender).AssemblyQualifiedName
                    : new AppSettingsStorage().Get(key, def);
            }
        }
    }
}
