/*
 * Contract for formatting or stripping phone strings, optionally removing the country part.
 */
namespace Zalrivel.Sitefinity.Utils.Headless.Objects.Interfaces
{
    public interface IPhoneUtils
    {
        string FormatPhone(string phone, bool stripCountry = false);
        string StripPhone(string phone, bool stripCountry = false);
    }
}
