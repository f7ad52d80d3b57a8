/*
 * Maps readable icon names to single-character strings for an icon font. Each value is one escaped
 * code point in the Unicode Private Use Area (U+E000 to U+F8FF), so it has no standard glyph. It
 * shows the named icon only when the text is drawn with a font that maps that code point; with
 * other fonts it typically draws a placeholder box or nothing. Entries run in ascending code-point
 * order.
 */
namespace Renrazo.Utilities
{
	/// <summary>
	/// Members are const strings, so they can serve as attribute arguments and switch case labels;
	/// because U+F004 to U+F5C8 all lie below U+FFFF, each string has Length 1 and needs no
	/// surrogate pair.
	/// </summary>
	public static class IconFontRegular
	{
		/// <summary>
		/// Heart, at U+F004, is the lowest value here; putting a new entry out of place breaks the
		/// ascending sequence that makes a duplicate code point easy to spot.
		/// </summary>
		public const string Heart = "\uf004";
		public const string Star = "\uf005";
		public const string User = "\uf007";
		public const string Clock = "\uf017";
		public const string ListAlt = "\uf022";
		public const string Flag = "\uf024";
		public const string Bookmark = "\uf02e";
		public const string Image = "\uf03e";
		public const string Edit = "\uf044";
		public const string TimesCircle = "\uf057";
		public const string CheckCircle = "\uf058";
		public const string QuestionCircle = "\uf059";
		/// <summary>
		/// Eye (U+F06E) and EyeSlash (U+F070) are separate code points, so switching between them
		/// means replacing the whole string; U+F06F between them has no entry.
		/// </summary>
		public const string Eye = "\uf06e";
		public const string EyeSlash = "\uf070";
		public const string CalendarAlt = "\uf073";
		public const string Comment = "\uf075";
		public const string Folder = "\uf07b";
		public const string FolderOpen = "\uf07c";
		public const string ChartBar = "\uf080";
		public const string Comments = "\uf086";
		public const string StarHalf = "\uf089";
		public const string Lemon = "\uf094";
		public const string CreditCard = "\uf09d";
		public const string Hdd = "\uf0a0";
		public const string HandPointRight = "\uf0a4";
		public const string HandPointLeft = "\uf0a5";
		public const string HandPointUp = "\uf0a6";
		public const string HandPointDown = "\uf0a7";
		public const string Copy = "\uf0c5";
		public const string Save = "\uf0c7";
		public const string Square = "\uf0c8";
		public const string Envelope = "\uf0e0";
		public const string Lightbulb = "\uf0eb";
		public const string Bell = "\uf0f3";
		public const string Hospital = "\uf0f8";
		public const string PlusSquare = "\uf0fe";
		public const string Circle = "\uf111";
		public const string Smile = "\uf118";
		public const string Frown = "\uf119";
		public const string Meh = "\uf11a";
		public const string Keyboard = "\uf11c";
		public const string Calendar = "\uf133";
		public const string PlayCircle = "\uf144";
		public const string MinusSquare = "\uf146";
		public const string CheckSquare = "\uf14a";
		public const string ShareSquare = "\uf14d";
		public const string Compass = "\uf14e";
		public const string CaretSquareDown = "\uf150";
		public const string CaretSquareUp = "\uf151";
		public const string CaretSquareRight = "\uf152";
		public const string File = "\uf15b";
		public const string FileAlt = "\uf15c";
		public const string ThumbsUp = "\uf164";
		public const string ThumbsDown = "\uf165";
		public const string Sun = "\uf185";
		public const string Moon = "\uf186";
		public const string CaretSquareLeft = "\uf191";
		public const string DotCircle = "\uf192";
		public const string Building = "\uf1ad";
		/// <summary>
		/// FilePdf through FileCode fill the unbroken run U+F1C1 to U+F1C9; for example, U+F1C1
		/// plus 4 is U+F1C5, FileImage, which holds only while the run stays contiguous.
		/// </summary>
		public const string FilePdf = "\uf1c1";
		public const string FileWord = "\uf1c2";
		public const string FileExcel = "\uf1c3";
		public const string FilePowerpoint = "\uf1c4";
		public const string FileImage = "\uf1c5";
		public const string FileArchive = "\uf1c6";
		public const string FileAudio = "\uf1c7";
		public const string FileVideo = "\uf1c8";
		public const string FileCode = "\uf1c9";
		public const string LifeRing = "\uf1cd";
		public const string PaperPlane = "\uf1d8";
		public const string Futbol = "\uf1e3";
		public const string Newspaper = "\uf1ea";
		public const string BellSlash = "\uf1f6";
		public const string Copyright = "\uf1f9";
		public const string ClosedCaptioning = "\uf20a";
		public const string ObjectGroup = "\uf247";
		public const string ObjectUngroup = "\uf248";
		public const string StickyNote = "\uf249";
		public const string Clone = "\uf24d";
		public const string Hourglass = "\uf254";
		/// <summary>
		/// HandRock to HandPeace run from U+F255 to U+F25B without gaps; Registered follows at
		/// U+F25D, so U+F25C is not defined here.
		/// </summary>
		public const string HandRock = "\uf255";
		public const string HandPaper = "\uf256";
		public const string HandScissors = "\uf257";
		public const string HandLizard = "\uf258";
		public const string HandSpock = "\uf259";
		public const string HandPointer = "\uf25a";
		public const string HandPeace = "\uf25b";
		public const string Registered = "\uf25d";
		/// <summary>
		/// CalendarPlus to CalendarCheck fill U+F271 to U+F274, far from Calendar (U+F133) and
		/// CalendarAlt (U+F073), so related names do not imply nearby code points.
		/// </summary>
		public const string CalendarPlus = "\uf271";
		public const string CalendarMinus = "\uf272";
		public const string CalendarTimes = "\uf273";
		public const string CalendarCheck = "\uf274";
		public const string Map = "\uf279";
		public const string CommentAlt = "\uf27a";
		public const string PauseCircle = "\uf28b";
		public const string StopCircle = "\uf28d";
		public const string Handshake = "\uf2b5";
		public const string EnvelopeOpen = "\uf2b6";
		public const string AddressBook = "\uf2b9";
		public const string AddressCard = "\uf2bb";
		public const string UserCircle = "\uf2bd";
		public const string IdBadge = "\uf2c1";
		public const string IdCard = "\uf2c2";
		public const string WindowMaximize = "\uf2d0";
		public const string WindowMinimize = "\uf2d1";
		public const string WindowRestore = "\uf2d2";
		public const string Snowflake = "\uf2dc";
		public const string TrashAlt = "\uf2ed";
		public const string Images = "\uf302";
		public const string Clipboard = "\uf328";
		/// <summary>
		/// ArrowAltCircle entries run from U+F358 to U+F35B in the order Down, Left, Right, Up, so
		/// their code-point order here matches alphabetical order, not a direction sequence.
		/// </summary>
		public const string ArrowAltCircleDown = "\uf358";
		public const string ArrowAltCircleLeft = "\uf359";
		public const string ArrowAltCircleRight = "\uf35a";
		public const string ArrowAltCircleUp = "\uf35b";
		public const string Gem = "\uf3a5";
		public const string MoneyBillAlt = "\uf3d1";
		public const string WindowClose = "\uf410";
		public const string CommentDots = "\uf4ad";
		public const string SmileWink = "\uf4da";
		public const string Angry = "\uf556";
		public const string Dizzy = "\uf567";
		public const string Flushed = "\uf579";
		public const string FrownOpen = "\uf57a";
		public const string Grimace = "\uf57f";
		/// <summary>
		/// Grin through GrinWink cover every code point from U+F580 to U+F58C; Grimace, just
		/// before, sits at U+F57F.
		/// </summary>
		public const string Grin = "\uf580";
		public const string GrinAlt = "\uf581";
		public const string GrinBeam = "\uf582";
		public const string GrinBeamSweat = "\uf583";
		public const string GrinHearts = "\uf584";
		public const string GrinSquint = "\uf585";
		public const string GrinSquintTears = "\uf586";
		public const string GrinStars = "\uf587";
		public const string GrinTears = "\uf588";
		public const string GrinTongue = "\uf589";
		public const string GrinTongueSquint = "\uf58a";
		public const string GrinTongueWink = "\uf58b";
		public const string GrinWink = "\uf58c";
		public const string Kiss = "\uf596";
		public const string KissBeam = "\uf597";
		public const string KissWinkHeart = "\uf598";
		public const string Laugh = "\uf599";
		public const string LaughBeam = "\uf59a";
		public const string LaughSquint = "\uf59b";
		public const string LaughWink = "\uf59c";
		public const string MehBlank = "\uf5a4";
		public const string MehRollingEyes = "\uf5a5";
		public const string SadCry = "\uf5b3";
		public const string SadTear = "\uf5b4";
		public const string SmileBeam = "\uf5b8";
		public const string Surprise = "\uf5c2";
		/// <summary>
		/// Tired, at U+F5C8, is the highest value; an entry with a higher code point goes after
		/// this line to keep the order.
		/// </summary>
		public const string Tired = "\uf5c8";
	}
}
