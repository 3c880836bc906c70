/*
 * The keys of the game's texts. Only the member names are used: Localize.GetMemberName gives the
 * name and Localize.GetTextValue looks its text up.
 */
public static class Messages
{
	public static string accept;
	public static string access_permission;
	public static string congratulation;
	public static string download_this_amazing_game;
	public static string enjoying_the_game;
	public static string exit;
	public static string just_managed_a_score;
	public static string later;
	public static string needs_read_write;
	public static string no;
	public static string ok;
	public static string oops;
	public static string paused;
	public static string quit_game;
	public static string rate;
	public static string removed_all_ad;
	public static string restored_all_items;
	public static string resume;
	public static string resume_game;
	public static string share_anyway;
	public static string shared_title;
	public static string successfully_purchased;
	public static string there_was_a_problem_connection_to_the_network;
	public static string there_was_a_problem_during_purchase;
	public static string there_was_a_problem_during_restore_purchase;
	public static string yes;
}
