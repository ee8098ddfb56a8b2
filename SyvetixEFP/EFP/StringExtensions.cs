/*
 * Lets callers test a string for null, empty or whitespace as an extension call.
 */
namespace Syvetix.EFP
{
    public static class StringExtensions
    {
        public static bool IsNullOrWhiteSpace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }
}
