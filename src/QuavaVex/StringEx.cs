/*
 * Extension forms of string's null-or-empty and null-or-whitespace checks.
 */
namespace QuavaVex
{
    internal static class StringEx
    {
        public static bool IsNullOrEmpty(this string s) => string.IsNullOrEmpty(s);

        public static bool IsNullOrWhiteSpace(this string s) => string.IsNullOrWhiteSpace(s);
    }
}
