// Stand-in for the hidden-string class Languages.Language: each message key is given by name, its
// placeholder is the name; nothing decoded.
namespace Languages
{
    public static class Language
    {
        public const string MsgId1690136 = nameof(MsgId1690136);
        public const string MsgId1690168 = nameof(MsgId1690168);
        public const string MsgId1690176 = nameof(MsgId1690176);
        public const string MsgId1690196 = nameof(MsgId1690196);
        public const string MsgId1690222 = nameof(MsgId1690222);
        public const string MsgId1690234 = nameof(MsgId1690234);
        public const string MsgId1690246 = nameof(MsgId1690246);
        public const string MsgId1690270 = nameof(MsgId1690270);
        public const string MsgId1690286 = nameof(MsgId1690286);
        public const string MsgId1690304 = nameof(MsgId1690304);
        public const string MsgId1690320 = nameof(MsgId1690320);
        public const string MsgId1690872 = nameof(MsgId1690872);
        public const string MsgId1690910 = nameof(MsgId1690910);
        public const string MsgId1690944 = nameof(MsgId1690944);
    }
}
