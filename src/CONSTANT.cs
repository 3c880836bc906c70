/*
 * Holds string settings, localisation lookup keys, and a PV cache of shared vectors and
 * WaitForSeconds objects so callers can reuse instances instead of allocating them. CONSTANT and
 * LANGUAGE_KEY only expose constants. PV alone has logic: Vect and Wait look up small dictionaries
 * filled from static fields declared above them, and they fall back to new objects on a miss.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Everything here is const and so copied into calling code at compile time, except giftID, which
/// is a static field that can be reassigned while the game runs.
/// </summary>
public class CONSTANT {

	public const String FB_APP_LINK = "https://fb.me/YOUR_FB_APP_ID";
	public const String FB_PAGE_LINK = "https://www.facebook.com/ExampleStudio";
	public const String FB_PAGE_LINK_W_APP = "fb://page/YOUR_FB_PAGE_ID";
	/// <summary>
	/// Renaming a storage key makes the game read a different entry, so values saved under the old
	/// key are no longer found.
	/// </summary>
	public const String KEY_HS = "key_hs";
	public const String KEY_FIRST_AD_SERVED = "FirstAdServed";
	public const String KEY_IS_TUTORIAL_SHOWN = "isTutorialShown";
	public const String LEADERBOARD_ID_1 = "YOUR_LEADERBOARD_ID";
	public const String RATE_URL = "https://play.google.com/store/apps/details?id=com.example.swing";
	public const String TAG_MENU_UI = "UIMenu";

	public static String giftID = "YOUR_GIFT_ID";
}

/// <summary>
/// Each constant is a lookup key into localisation text, not the text that is shown. The class
/// inherits MonoBehaviour yet only holds constants, so nothing needs an instance to read them.
/// </summary>
public class LANGUAGE_KEY : MonoBehaviour
{
	public const string AVERAGE = "average";
	public const string BEST = "best";
	public const string CHECKOUT = "checkout.game";
	public const string GAME = "game";
	public const string IM_GETTING_BETTER = "im.getting.better";
	public const string IT_IS_NOT_EASY = "it.is.not.easy.first";
	public const string LANGUAGE = "language";
	public const string MY_PERSONAL_BEST = "my.personal.best";
	public const string MY_SCORE = "my.score.is";
	public const string OVER = "over";
	public const string PAUSE = "pause";
	public const string PLAYED = "played";
	public const string ROTATE_LEFT = "rotate.left";
	public const string ROTATE_RIGHT = "rotate.right";
	public const string SCORE = "score";
	public const string SELECT = "select";
	public const string STATS = "stats";
	public const string TAP_HERE = "tap.here";
	public const string TIME = "time.spent";
	public const string STAT_MESSAGE = "stat.message";
	public const string RATE = "rate";
	public const string RATE_DESCRIPTION = "rate.description";
	public const string SHARE = "share";
	public const string BACK = "back";
	public const string TOTAL_SCORE = "total.score";
	public const string YOU_HAVE = "you.have";
	public const string RUBY = "ruby";
	public const string PURCHASE = "purchase";
	public const string PLAY = "play";
	public const string PLAY_INSTRUCTION = "play.instruction";
	public const string BUY = "buy";
	public const string TAP = "tap";
	public const string LEFT_RIGHT = "left.right";
	public const string TO_ROTATE = "to.rotate";
	public const string COLLECT = "collect";
	public const string DIAMOND = "diamond";
	public const string TO_INCREASE = "to.increase.point";
	public const string SHIELD = "shield";
	public const string TO_PROTECT_FROM_SPIKE = "to.protect.from.spike";
	public const string RUBY_UP = "ruby.up";
	public const string TO_BUY_BALL = "to.buy.ball";
	public const string CHOOSE_A_BALL = "choose.a.ball";
	public const string COMPLETE_ACHIEVEMENTS = "complete.achievements";
	public const string UNLOCK_LEVEL_NOW = "unlock.level.now";
	public const string LEVELS = "levels";
	public const string CONGRATULATION = "congratulation";
	public const string SUCCESSFULLY_UNLOCKED = "successfully.unlocked";
	public const string SUCCESSFULLY_PURCHASED = "successfully.purchased";
	public const string YOU_NEED = "you.need";
	public const string MORE_RUBIE_TO_UNLOCK = "more.rubie.to.unlock";
	public const string RUBY_COLLECTED = "ruby.collected";
	public const string TOTAL_RUBY = "total.ruby";
	public const string TO_UNLOCK = "to.unlock.this";
	public const string WOOPS = "woops";
	public const string RUBIES = "rubies";
	public const string WATCH_AD_BONUS = "watch.ad.bonus";
	public const string PLAY_BONUS_ROUND = "play.bonus.round";
	public const string YES = "yes";
	public const string NO = "no";
	public const string HOW_TO = "how.to";
	public const string COLLECT_ALL_RUBY_BONUS = "collect.all.ruby.bonus";
	public const string ARE_YOU_READY_BONUS_ROUND = "are.you.ready.bonus.round";
	public const string WAIT_IS_TOO_MUCH = "wait.is.too.much.for.you";
	public const string SURVIVE_FOR_BONUS = "survive.pre.bonus";
	public const string SANTA_IS_HERE = "santa.is.here";
	public const string FB_GIFT_ERROR = "fb.gift.error";
	public const string YOU_GET_100_RUBY = "you.get.100.ruby";
	public const string CANCEL_VIDEO_MSG = "cancel.video.message";
	public const string CAREFUL = "careful";
	public const string MORE_GAMES = "more.games";
	public const string DOUBLE_YOUR_RUBIE = "double.rubie";
}

public class PV
{
    /// <summary>
    /// Returns a Vector2 even though both sources are Vector3, so the implicit conversion drops z:
    /// Vect(1) gives the cached VECTOR_1 as (1, 1), while Vect(2) misses and builds (2, 2, 1),
    /// which becomes (2, 2).
    /// </summary>
    public static Vector2 Vect(float value)
    {
        return Vects.ContainsKey(value) ? Vects[value] : new Vector3(value, value, 1);
    }

    /// <summary>
    /// Only the exact float keys .1f and .2f hit the cache and return the shared instance. Any
    /// other value, including .3f despite WAIT_FOR_P3, allocates a new WaitForSeconds on every
    /// call.
    /// </summary>
    public static WaitForSeconds Wait(float value)
    {
        return Waits.ContainsKey(value) ? Waits[value] : new WaitForSeconds(value);
    }

    /// <summary>
    /// The VECTOR_ scale values keep z at 1 while setting x and y together, unlike most V_ values
    /// further down, which set all three axes.
    /// </summary>
    public static Vector3 VECTOR_P3 = new Vector3(.3f, .3f, 1);
    public static Vector3 VECTOR_1_P3 = new Vector3(1.3f, 1.3f, 1);
    public static Vector3 VECTOR_0 = new Vector3(0,0,1);
    public static Vector3 VECTOR_1 = new Vector3(1, 1, 1);
    public static Vector3 VECTOR_2 = new Vector3(2, 2, 1);
    public static Vector3 VECTOR_4 = new Vector3(4, 4, 1);
    public static Vector3 VECTOR_30 = new Vector3(30, 30, 1);
    public static Vector3 VECTOR_M1000 = new Vector3(0, -1000, 0);
    public static Vector3 VECTOR_LOGO_RIGHT = new Vector3(908, 98, 0);
    public static Vector3 VECTOR_LOGO_XRIGHT = new Vector3(-56, -6, 0);
    /// <summary>
    /// Shared WaitForSeconds objects can be yielded by many coroutines. WAIT_FOR_P2 and P2 are
    /// separate instances with the same .2 seconds.
    /// </summary>
    public static WaitForSeconds WAIT_FOR_1 = new WaitForSeconds(1);
    public static WaitForSeconds WAIT_FOR_P1 = new WaitForSeconds(.1f);
    public static WaitForSeconds WAIT_FOR_P2 = new WaitForSeconds(.2f);
    public static WaitForSeconds WAIT_FOR_P3 = new WaitForSeconds(.3f);
    
    /// <summary>
    /// Static initializers run in textual order, so these dictionaries must stay below VECTOR_1 and
    /// the WAIT_FOR_ fields. If moved above them, they would store a zero vector and null waits.
    /// </summary>
    static Dictionary<float, Vector3> Vects = new Dictionary<float, Vector3> {
        {1, VECTOR_1}
    };
    static Dictionary<float, WaitForSeconds> Waits = new Dictionary<float, WaitForSeconds> {
        {.1f, WAIT_FOR_P1},
        {.2f, WAIT_FOR_P2}
    };

    /// <summary>
    /// A second set of shared values. V_1_1_1 equals VECTOR_1 but is a separate field, and Vect
    /// never returns it.
    /// </summary>
    public static Vector3 V_0_1_1 = new Vector3(0, 1, 1);
    public static Vector3 V_1_1_1 = new Vector3(1, 1, 1);
    public static Vector3 V_2_2_2 = new Vector3(2, 2, 2);
    public static Vector3 V_3_3_3 = new Vector3(3, 3, 3);
    public static Vector3 V_1P3_1P3_1P3 = new Vector3(1.3f,1.3f,1.3f);
    public static WaitForSeconds P2 = new WaitForSeconds (.2f);
    public static WaitForSeconds P3 = new WaitForSeconds (.3f);
    public static WaitForSeconds P5 = new WaitForSeconds (.5f);
    public static WaitForSeconds S1 = new WaitForSeconds (1f);
}
