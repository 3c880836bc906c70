/*
 * The start: the Purchase scene (the shop). PurchasePage with the ruby balance (ShakeAnim shakes it
 * when rubies are short), the three tab bars, the scroll whose content (RectSnap) holds the items
 * char0..char14 (PlayerInfo: background, picture, price, lock, the watch-an-ad unlock button), the
 * arrow marking the current item, Play (PurchasePage.StartPlay), RemoveAds, BuyStars and Back.
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class PurchaseScene
{
    public const int Items = 15;
    const float Spacing = 300;

    public static void Build()
    {
        GameObject canvas = MenuKit.Common(out Buttons buttons);

        GameObject pageGo = Ui("PurchasePage", canvas);
        PurchasePage page = pageGo.AddComponent<PurchasePage>();
        Image backdrop = Img("Backdrop", pageGo);
        page.ground = Img("Ground", pageGo);
        page.bgColor = new[] { new Color(0.2f, 0.6f, 0.9f), new Color(0.9f, 0.4f, 0.3f) };
        page.selectBarColor = Color.white;
        page.deselectBarColor = Color.gray;

        GameObject ruby = Ui("Ruby", pageGo);
        ruby.AddComponent<Animation>().clip = new AnimationClip { name = "shake", length = 0.5f };
        ruby.AddComponent<ShakeAnim>().isScale = true;
        Img("RubyIcon", ruby);
        page.ruby = ruby;
        page.UIStarBalance = Label("RubyBalance", ruby);
        page.UIStarShadow = Label("RubyBalanceShadow", ruby);
        page.UIStarShadow.gameObject.SetActive(false);

        page.jerseyBar = Bar("JerseyBar", pageGo, page, 385);
        page.faceBar = Bar("FaceBar", pageGo, page, 420);
        page.ballBar = Bar("BallBar", pageGo, page, 420);

        GameObject scrollGo = Ui("Scroll", pageGo);
        ScrollRect scroll = scrollGo.AddComponent<ScrollRect>();
        scroll.vertical = false;
        scrollGo.AddComponent<Mask>();
        page.scroll = scroll;

        GameObject holder = Ui("CharHolder", scrollGo);
        scroll.content = (RectTransform)holder.transform;
        holder.AddComponent<RectSnap>();
        page.purchaseCharHolder = holder;

        for (int i = 0; i < Items; i++) Item(i, holder, backdrop);
        page.arrow = Ui("Arrow", pageGo);
        Img("ArrowImage", page.arrow);

        page.removeADButton = MenuKit.Effects(Btn("RemoveAds", pageGo, buttons, "RemoveAD")).gameObject;
        MenuKit.Effects(Btn("BuyStars", pageGo, buttons, "BuyStar"));
        MenuKit.Effects(Btn("Play", pageGo, page, "StartPlay"), zoom: true);
        MenuKit.Back(canvas, buttons);
    }

    static GameObject Bar(string name, GameObject parent, PurchasePage page, float y)
    {
        Button b = Btn(name, parent, null, null);
        b.onClick.AddPersistentListener(page, "SelectBar", b.gameObject);
        b.transform.localPosition = new Vector3(0, y, 0);
        return b.gameObject;
    }

    /// <summary>One shop item: the button named after its store id (charN) calls PlayerInfo.Select.</summary>
    static void Item(int i, GameObject holder, Image backdrop)
    {
        Button b = Btn("char" + i, holder, null, null);
        GameObject go = b.gameObject;
        ((RectTransform)go.transform).anchoredPosition = new Vector2(i * Spacing, 0);
        PlayerInfo p = go.AddComponent<PlayerInfo>();
        b.onClick.AddPersistentListener(p, "Select");

        p.index = i;
        p.myType = PlayerInfo.PType.HAMMER;
        p.selectedSprite = Blank("itemSelected");
        p.deslectedSprite = Blank("itemDeselected");
        p.bgColor = new Color(0.3f + 0.04f * i, 0.5f, 0.9f - 0.04f * i);
        p.backdrop = backdrop;

        p.bg = Img("Bg", go);
        p.itemImage = Img("Item", go).gameObject;
        p.price = Label("char" + i + "Price", go).gameObject;
        p.lockedItemImage = Img("char" + i + "Lock", go).gameObject;

        Button ad = MenuKit.Effects(Btn("UnlockForAds" + i, go, p, "UnlockForAds"));
        ad.transform.localPosition = new Vector3(0, -120, 0);
        ad.gameObject.SetActive(false);
        p.adUnlock = ad.gameObject;

        if (i == 0)
        {
            // the first character is owned from the start (PlayerPurchaseManager gives it)
            p.price.SetActive(false);
            p.lockedItemImage.SetActive(false);
        }
    }
}
