/*
 * Checks the library's self-contained helpers one at a time. Each is built directly or through a
 * fresh kernel and driven with fixed inputs whose expected outputs pin down its rules: date
 * arithmetic, sequential GUIDs, phone and string formatting, hashing, encryption, resources,
 * script splitting and paging. Many asserts fix edge cases, such as blank input, null arguments
 * and out-of-range paging, that a change to a helper has to keep.
 */
using System;
using System.Data.SqlTypes;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Ninject;
using Xunit;
using Zalrivel.Sitefinity.Utils.Headless.Data;
using Zalrivel.Sitefinity.Utils.Headless.Data.Searchers;
using Zalrivel.Sitefinity.Utils.Headless.Encryption;
using Zalrivel.Sitefinity.Utils.Headless.Files;
using Zalrivel.Sitefinity.Utils.Headless.Objects;
using Zalrivel.Sitefinity.Utils.Headless.Settings;
using Zalrivel.Sitefinity.Utils.Headless.SMS;
using Zalrivel.Sitefinity.Utils.Headless.SMS.Interfaces;

namespace Zalrivel.Sitefinity.Utils.Headless.Tests
{
    public class PlainJobsTests
    {
        [Fact]
        public void DateUtils_DoesDateArithmetic()
        {
            var dates = new DateUtils();
            var thursday = new DateTime(2026, 12, 10, 14, 35, 47, DateTimeKind.Utc);

            // Seconds are zeroed while hours and minutes stay. The expected value has an
            // unspecified kind, which still matches because DateTime equality compares only ticks;
            // the next line checks the requested Kind.
            Assert.Equal(new DateTime(2026, 12, 10, 14, 35, 0), dates.DropSeconds(thursday));
            Assert.Equal(DateTimeKind.Local, dates.DropSeconds(thursday, DateTimeKind.Local).Kind);
            // The result takes the date from the first argument and the time of day from the
            // second.
            Assert.Equal(new DateTime(2026, 1, 2, 14, 35, 47), dates.GetCombined(new DateTime(2026, 1, 2), thursday));
            // The day becomes the first of the month and the time of day is kept.
            Assert.Equal(new DateTime(2026, 12, 1, 14, 35, 47), dates.GetFirstDayOfMonth(thursday));
            // The given day is a Thursday and the result is the Sunday four days earlier with the
            // time kept, so weeks start on Sunday.
            Assert.Equal(new DateTime(2026, 12, 6, 14, 35, 47), dates.GetFirstDayOfWeek(thursday));
            // Only calendar months count, not days: from month 12 of one year to month 1 of the
            // year after next is 13, with the later date passed first.
            Assert.Equal(13, dates.GetMonthDiff(new DateTime(2027, 1, 31), new DateTime(2025, 12, 1)));
            Assert.True((DateTime.UtcNow - dates.GetUtcNow()).Duration() < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void GuidUtils_GivesGuidsInSqlServerOrder()
        {
            // A new GuidUtils for every GUID still gives ordered values, so ordering does not
            // depend on state held by one instance. All 100 are usually made within a few
            // milliseconds and must still be distinct.
            var guids = Enumerable.Range(0, 100).Select(_ => new GuidUtils().GetSequential()).ToList();

            // SqlGuid compares byte groups the way SQL Server does, starting from the last group.
            // Matching the generated order means the GUIDs would be inserted in index order.
            Assert.Equal(guids, guids.OrderBy(x => new SqlGuid(x)));
            Assert.Equal(100, guids.Distinct().Count());
        }

        [Fact]
        public void InstanceHelper_CreatesTheClassOfAPathThroughTheKernel()
        {
            var helper = Kernel.Create().Get<InstanceHelper>();

            // The configured class path is resolved to a type and created through the kernel.
            Assert.IsType<EmailTextSender>(helper.GetInstance<ITextSender>(new UtilsAppSettings(new AppSettingsStorage()).SMSProviderClassPath));
            Assert.Throws<ArgumentNullException>(() => helper.GetInstance<object>(null));
            Assert.Throws<ArgumentException>(() => helper.GetInstance<object>(" "));
            // Null raises ArgumentNullException, whitespace raises ArgumentException, and a type
            // name that does not resolve raises NullReferenceException.
            Assert.Throws<NullReferenceException>(() => helper.GetInstance<object>("No.Such.Type"));
        }

        [Fact]
        public void JsonProvider_EncodesAndDecodes()
        {
            var json = new JsonProvider();
            var text = json.Encode(new PlivoSettings { AuthId = "id", SourcePhone = "15550100" });

            Assert.Equal("id", json.Decode<PlivoSettings>(text).AuthId);
            // DecodeAnonymous fills an anonymous type shaped like the sample object and reads only
            // the properties it declares.
            Assert.Equal("15550100", json.DecodeAnonymous(text, new { SourcePhone = "" }).SourcePhone);
        }

        [Fact]
        public void LoadableTypeReader_ReadsTheTypesOfEveryLoadedAssembly()
        {
            var types = new LoadableTypeReader().GetTypesFromAllAssemblies();

            // Types from this assembly and from a referenced library both appear, so the reader
            // scans all loaded assemblies, not only the calling one.
            Assert.Contains(typeof(PlainJobsTests), types);
            Assert.Contains(typeof(StandardKernel), types);
        }

        [Fact]
        public void PhoneUtils_FormatsAndStrips()
        {
            var phones = new PhoneUtils();

            // The last ten digits are formatted as area code in brackets, three digits, a hyphen
            // and four digits. Any digits before them get a leading "+", or are dropped when the
            // second argument is true. Seven digits give only the three-and-four form.
            Assert.Equal("+44 (555) 010-1234", phones.FormatPhone("44 555.010.1234"));
            Assert.Equal("(555) 010-1234", phones.FormatPhone("+44 (555) 010-1234", true));
            Assert.Equal("555-0101", phones.FormatPhone("5550101"));
            Assert.Equal("123", phones.FormatPhone("1-2-3"));
            // Other digit counts come back as bare digits, as with "1-2-3", and blank input gives
            // an empty string.
            Assert.Equal("", phones.FormatPhone(" "));
            Assert.Equal("445550101234", phones.StripPhone("+44 (555) 010-1234"));
            // Stripping keeps only digits; with true it also drops the digits before the last ten.
            Assert.Equal("5550101234", phones.StripPhone("+44 (555) 010-1234", true));
        }

        [Fact]
        public void RandomStringGenerator_UsesOnlyTheCharacterSet()
        {
            var generator = new RandomStringGenerator();
            // With a two-letter set and 64 characters, both letters should appear and nothing else
            // may.
            var random = generator.GetRandomString(64, "ab");

            Assert.Equal(64, random.Length);
            Assert.Equal("ab", string.Concat(random.Distinct().OrderBy(x => x)));
            // A zero length or a whitespace-only character set raises ArgumentException.
            Assert.Throws<ArgumentException>(() => generator.GetRandomString(0));
            Assert.Throws<ArgumentException>(() => generator.GetRandomString(5, " "));
        }

        [Fact]
        public void StringHelper_SplitsConvertsAndTrims()
        {
            var strings = new StringHelper();

            // Punctuation is dropped, and so is the apostrophe with the letters after it, so
            // "It's" gives "It".
            Assert.Equal(new[] { "It", "a", "test" }, strings.GetWords("It's a test!"));
            // A run of capitals stays together as one word, a space goes before each capitalised
            // word, surrounding whitespace is trimmed, and the first letter keeps its case.
            Assert.Equal("convert Camel Case To HTML Sentence", strings.ConvertCamelCaseToSentence(" convertCamelCaseToHTMLSentence "));
            // Words are lowercased and joined by single hyphens, symbols such as "&" leave no
            // doubled hyphen, and null gives an empty string.
            Assert.Equal("hello-world-co", strings.TransformForUrl(" Hello World & Co "));
            Assert.Equal("", strings.TransformForUrl(null));
            // A trailing "'s" is removed. TryTrim returns its default for null.
            Assert.Equal("dog", strings.TrimSuffix("dog's"));
            Assert.Equal("a", strings.TryTrim(" a "));
            Assert.Equal("x", strings.TryTrim(null, "x"));
        }

        [Fact]
        public void PasswordHasher_HashesAndVerifies()
        {
            var hasher = new PasswordHasher();
            var hash = hasher.BuildHash("s3cret");

            // IsHash tells a built hash apart from plain text, and verification succeeds only for
            // the original password.
            Assert.True(hasher.IsHash(hash));
            Assert.False(hasher.IsHash("s3cret"));
            Assert.True(hasher.VerifyHash("s3cret", hash));
            Assert.False(hasher.VerifyHash("wrong", hash));
        }

        [Fact]
        public async Task StreamEncryption_EncryptsAndDecrypts()
        {
            var encryption = new StreamEncryption();
            var plain = new MemoryStream(Encoding.UTF8.GetBytes("secret text"));
            var encrypted = new MemoryStream();
            var decrypted = new MemoryStream();

            // The encrypted stream goes to decryption without being rewound, and plain is reused
            // after it has been read. For these asserts to hold, the methods must read their input
            // from the start whatever its position.
            await encryption.EncryptStreamAsync(plain, encrypted, "key");
            await encryption.DecryptStreamAsync(encrypted, decrypted, "key");

            Assert.Equal("secret text", Encoding.UTF8.GetString(decrypted.ToArray()));
            Assert.True(await encryption.GetIsEncryptedAsync(encrypted));
            Assert.False(await encryption.GetIsEncryptedAsync(plain));
            // Decrypting unmarked data throws exactly Exception, since ThrowsAsync matches the
            // exact type. A whitespace key raises ArgumentNullException.
            await Assert.ThrowsAsync<Exception>(() => encryption.DecryptStreamAsync(plain, new MemoryStream(), "key"));
            await Assert.ThrowsAsync<ArgumentNullException>(() => encryption.EncryptStreamAsync(plain, encrypted, " "));
            // 11 is the UTF-8 byte length of the plain text.
            Assert.Equal(11, await encryption.GetDecryptedSize(encrypted, "key"));
        }

        [Fact]
        public async Task StringEncryption_EncryptsAndDecrypts()
        {
            var encryption = Kernel.Create().Get<StringEncryption>();
            // The cipher text round-trips and is recognised as encrypted, while plain text is not.
            var cipher = encryption.EncryptStringAES("hello", "key");

            Assert.Equal("hello", encryption.DecryptStringAES(cipher, "key"));
            Assert.True(encryption.IsEncrypted(cipher));
            Assert.False(encryption.IsEncrypted("hello"));
            // Plain base64 is not taken as encrypted, so the check looks for more than base64
            // form.
            Assert.False(await encryption.IsEncryptedAsync("aGVsbG8="));
            // This overload takes a hash algorithm, and the same algorithm is passed again to
            // decrypt.
            cipher = await encryption.EncryptStringAESAsync("hello", "key", HashAlgorithmName.SHA256);
            Assert.Equal("hello", await encryption.DecryptStringAESAsync(cipher, "key", HashAlgorithmName.SHA256));
            // Input that is not base64 raises FormatException.
            Assert.Throws<FormatException>(() => encryption.DecryptStringAES("not base64!", "key"));
        }

        [Fact]
        public void EmbeddedResource_ReadsTextAndStream()
        {
            // The resource is named without a namespace prefix.
            var resource = new EmbeddedResource(typeof(PlainJobsTests).Assembly, "Template.cshtml");

            // GetString and GetStream yield the same text, and a null assembly raises
            // ArgumentNullException.
            Assert.StartsWith("<p>Dear @Model.Name", resource.GetString());
            Assert.Equal(resource.GetString(), new StreamReader(resource.GetStream()).ReadToEnd());
            Assert.Throws<ArgumentNullException>(() => new EmbeddedResource(null, "Template.cshtml"));
        }

        [Fact]
        public void ScriptSplitter_SplitsAtGoLines()
        {
            // Only lines holding just GO, in any case and with surrounding whitespace, split the
            // script; "GOOD" inside a statement does not. Empty batches between consecutive GO
            // lines are dropped.
            var parts = new ScriptSplitter().SplitScript("CREATE TABLE A (Id int)\nGO\n  go  \nSELECT 'GOOD'\nGo");

            Assert.Equal(new[] { "CREATE TABLE A (Id int)", "SELECT 'GOOD'" }, parts.Select(x => x.Trim()));
            // A whitespace-only script yields no parts.
            Assert.Empty(new ScriptSplitter().SplitScript(" "));
        }

        [Fact]
        public void SearcherHelper_SortsAndPages()
        {
            var helper = new SearcherHelper();
            var items = Enumerable.Range(1, 25).AsQueryable();
            var args = new ArgsBase { PageIndex = 1, PageSize = 10, SortDirection = SortDirections.Descending };

            // PageIndex counts from zero. Index 1 with size 10 skips the first ten of the
            // descending 25..16 and takes 15 down to 6, while total reports all 25 items.
            Assert.Equal(Enumerable.Range(6, 10).Reverse(), helper.ApplyPaging(helper.OrderBy(items, x => x, args), args, out var total));
            Assert.Equal(25, total);
            // Null args leave the default ascending order.
            Assert.Equal(1, helper.OrderBy(items, x => x, null).First());
            // Default args page nothing: all 25 items come back and total stays 0.
            Assert.Equal(25, helper.ApplyPaging(items, new ArgsBase(), out total).Count());
            Assert.Equal(0, total);
            // A negative page index or page size raises ArgumentException.
            Assert.Throws<ArgumentException>(() => helper.ApplyPaging(items, new ArgsBase { PageIndex = -1 }, out total));
            Assert.Throws<ArgumentException>(() => helper.ApplyPaging(items, new ArgsBase { PageSize = -1 }, out total));
        }
    }
}
