/*
 * Holds string constants of single icon-font characters that pages assign to label text so the
 * labels render glyphs. Each value is one code point above U+FFFF, written with the \U escape.
 */
namespace LorbeTra.Mobile.Resource
{
    public class Staticfile
    {
        /// <summary>
        /// Nested class that groups glyph names, so callers write Staticfile.IconFont.Name.
        /// </summary>
        public class IconFont
        {
            /// <summary>
            /// A \U escape above U+FFFF gives a two-char UTF-16 surrogate pair, so each string's
            /// Length is 2. Any label showing one needs a font with a glyph at that code point.
            /// Because these are const, callers copy the values in at compile time, and code in
            /// other assemblies must be rebuilt to pick up a change.
            /// </summary>
            public const string CalendarMonth = "\U000F00F5";
            public const string Cash = "\U000F0CC7";
            public const string Cashtransactions = "\U000F0D17";
            public const string CashUsd = "\U000F0D0D";
            public const string CashUsdOutline = "\U000F0D0F";
            public const string CloseCircle = "\U000F0156";
            public const string CloseCircleOutline = "\U000F0159";
            public const string CursorMove = "\U000F01BF";
            public const string CurrencyUsd = "\U000F01BA";
            public const string Download = "\U000F01DA";
            public const string FacebookMessenger = "\U000F0B7E";
            public const string Google = "\U000F02D0";
            public const string InformationOutline = "\U000F02FC";
            public const string Login = "\U000F02FD";
            public const string MapMarker = "\U000F034E";
            public const string MotorcycleElectric = "\U000F0DF2";
            public const string Phone = "\U000F03F2";
            public const string PlusCircle = "\U000F0417";
            public const string QrcodeScan = "\U000F0434";
            public const string Seatbelt = "\U000F0D47";
            public const string Sprinkler = "\U000F105E";
            public const string StarOutline = "\U000F04CE";
            public const string Wallet = "\U000F05AB";
            public const string Web = "\U000F059F";
            public const string WebCancel = "\U000F0DFE";
            public const string WebRefresh = "\U000F1080";
        }
    }
}
