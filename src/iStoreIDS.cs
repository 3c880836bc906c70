/// <summary>
/// String IDs shared by the store code. BUILD_ID prefixes market product IDs, and the rest equal
/// item IDs defined in IStoreCredits, so balances and purchase events are matched by string.
/// </summary>
public class IStoreIDS 
{
	public const string BUILD_ID = "com.ralvetro.swing";
	/// <summary>
	/// Begins with a dot because the market product ID is built as BUILD_ID followed by this value.
	/// </summary>
	public const string REMOVE_AD = ".removead";
	public const string BUY_1000_STAR = ".1000stars";
	public const string VIRTUAL_CURRENCY = "vc";

	public const string CHAR_0 = "char0";
	public const string CHAR_1 = "char1";
	public const string CHAR_2 = "char2";
	public const string CHAR_3 = "char3";
	public const string CHAR_4 = "char4";
	public const string CHAR_5 = "char5";
	public const string CHAR_6 = "char6";
	public const string CHAR_7 = "char7";
	public const string CHAR_8 = "char8";
	public const string CHAR_9 = "char9";
	public const string CHAR_10 = "char10";
	public const string CHAR_11 = "char11";
	public const string CHAR_12 = "char12";
	public const string CHAR_13 = "char13";
	public const string CHAR_14 = "char14";

	public const string OCTAGON = "Octagon";
	public const string RECTANGLE = "Rectangle";

	/// <summary>
	/// Level-unlock product IDs per platform; the Android and iOS values are the same.
	/// </summary>
	public static string ANDROID_PRODUCT_LEVEL_2 = "unlock_level_2";
	public static string IOS_PRODUCT_LEVEL_2 = "unlock_level_2";

	public static string ANDROID_PRODUCT_LEVEL_3 = "unlock_level_3";
	public static string IOS_PRODUCT_LEVEL_3 = "unlock_level_3";
}
