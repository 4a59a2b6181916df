/*
 * Defines string constants for wCamera. Each constant holds its own name as text, so using the
 * constant and writing its name as a literal give the same value. Nothing here gives the numbers
 * inside the names any meaning beyond keeping each name distinct.
 */
namespace Ingress.Door
{
    /// <summary>
    /// The numbered texts wCamera names, each its own name as text.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The value must match the name exactly. Any code that uses these values as keys sees only
        /// the value, so renaming a constant without changing its value, or the reverse, makes the
        /// two differ.
        /// </summary>
        public const string TIG_STRING__779928 = "TIG_STRING__779928";
        public const string TIG_STRING__779948 = "TIG_STRING__779948";
        public const string TIG_STRING__779992 = "TIG_STRING__779992";
        public const string TIG_STRING__780040 = "TIG_STRING__780040";
        public const string TIG_STRING__780066 = "TIG_STRING__780066";
        public const string TIG_STRING__780160 = "TIG_STRING__780160";
        public const string TIG_STRING__780178 = "TIG_STRING__780178";
        public const string TIG_STRING__780184 = "TIG_STRING__780184";
        public const string TIG_STRING__780200 = "TIG_STRING__780200";
        public const string TIG_STRING__780236 = "TIG_STRING__780236";
        public const string TIG_STRING__780254 = "TIG_STRING__780254";
        public const string TIG_STRING__780272 = "TIG_STRING__780272";
        public const string TIG_STRING__780278 = "TIG_STRING__780278";
        public const string TIG_STRING__780284 = "TIG_STRING__780284";
        public const string TIG_STRING__780290 = "TIG_STRING__780290";
        public const string TIG_STRING__780304 = "TIG_STRING__780304";
        public const string TIG_STRING__780356 = "TIG_STRING__780356";
        public const string TIG_STRING__780424 = "TIG_STRING__780424";
        public const string TIG_STRING__780450 = "TIG_STRING__780450";
        public const string TIG_STRING__780544 = "TIG_STRING__780544";
        public const string TIG_STRING__780550 = "TIG_STRING__780550";
        public const string TIG_STRING__780576 = "TIG_STRING__780576";
        public const string TIG_STRING__780594 = "TIG_STRING__780594";
        public const string TIG_STRING__780630 = "TIG_STRING__780630";
        public const string TIG_STRING__780644 = "TIG_STRING__780644";
        public const string TIG_STRING__780678 = "TIG_STRING__780678";
        /// <summary>
        /// TIG_STRING__780742 is declared before TIG_STRING__780736. The order of declarations has
        /// no effect on any constant's value.
        /// </summary>
        public const string TIG_STRING__780742 = "TIG_STRING__780742";
        public const string TIG_STRING__780736 = "TIG_STRING__780736";
        public const string TIG_STRING__780748 = "TIG_STRING__780748";
        public const string TIG_STRING__780762 = "TIG_STRING__780762";
        public const string TIG_STRING__780780 = "TIG_STRING__780780";
        public const string TIG_STRING__780790 = "TIG_STRING__780790";
        public const string TIG_STRING__780796 = "TIG_STRING__780796";
        public const string TIG_STRING__780822 = "TIG_STRING__780822";
        public const string TIG_STRING__780916 = "TIG_STRING__780916";
        /// <summary>
        /// The class is static and holds only constants, so it has no state and nothing to
        /// initialize.
        /// </summary>
        public const string TIG_STRING__780934 = "TIG_STRING__780934";
    }
}
