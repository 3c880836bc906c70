/*
 * The start: the IncentiveWheel scene (the fortune wheel). The wheel is a world object turned by
 * its Rigidbody2D (no gravity, angular drag), with eight parts (IncentiveWheelPart: sprite, colour,
 * rubies) and eight pegs on layer 13 between them. IncentiveWheel sits on the pointer, whose
 * trigger collider meets the parts and pegs (the host says which with `touch Pointer PartN` /
 * `touch Pointer PegN`). The canvas holds the balance, the Spin panel, the insufficient-rubies
 * message, ViewAd, and the result (panel, value, Okay, RotateAgain, a celebration).
 */
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

public static class WheelScene
{
    public static readonly int[] Values = { 25, 50, 75, 100, 150, 200, 250, 500 };

    public static void Build()
    {
        GameObject canvas = MenuKit.Common(out Buttons buttons);

        // the wheel, in the world in front of the camera
        GameObject holder = Go("WheelHolder");
        GameObject wheel = Go("Wheel", holder);
        SceneKit.Sprite("WheelImage", wheel);
        Rigidbody2D rb = wheel.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0;
        rb.angularDrag = 1;
        rb.constraints = RigidbodyConstraints2D.FreezePosition;
        for (int i = 0; i < Values.Length; i++)
        {
            SpriteRenderer part = SceneKit.Sprite("Part" + i, wheel);
            part.transform.localRotation = Quaternion.Euler(0, 0, i * 45);
            part.color = i % 2 == 0 ? new Color(0.9f, 0.3f, 0.3f) : new Color(0.3f, 0.5f, 0.9f);
            part.gameObject.AddComponent<PolygonCollider2D>().isTrigger = true;
            IncentiveWheelPart p = part.gameObject.AddComponent<IncentiveWheelPart>();
            p.sprite = part;
            p.color = part.color;
            p.value = Values[i];
            Label("PartValue" + i, part.gameObject, Values[i].ToString());

            GameObject peg = Go("Peg" + i, wheel);
            peg.layer = 13;
            peg.transform.localRotation = Quaternion.Euler(0, 0, i * 45 + 22.5f);
            peg.AddComponent<CircleCollider2D>().isTrigger = true;
        }

        GameObject pointer = SceneKit.Sprite("Pointer", holder).gameObject;
        pointer.transform.localPosition = new Vector3(0, 2.5f, 0);
        pointer.AddComponent<BoxCollider2D>().isTrigger = true;
        IncentiveWheel w = pointer.AddComponent<IncentiveWheel>();
        w.rb = rb;
        w.selectedColor = Color.yellow;

        IncentiveWheelPage page = canvas.AddComponent<IncentiveWheelPage>();
        page.incentiveWheelTransform = holder.transform;
        page.canvas = canvas.GetComponent<Canvas>();

        // the balance
        GameObject ruby = Ui("Ruby", canvas);
        Img("RubyIcon", ruby);
        w.notEnoughCurrencyEffect = ruby.AddComponent<Animator>();
        w.UIBalance = Label("RubyBalance", ruby);
        w.UIBalanceShadow = Label("RubyBalanceShadow", ruby);
        w.UIBalanceShadow.gameObject.SetActive(false);

        GameObject spinPanel = Ui("SpinPanel", canvas);
        spinPanel.transform.localPosition = new Vector3(0, -500, 0);
        w.spinButton = MenuKit.Effects(Btn("Spin", spinPanel, w, "RotateWheel"), zoom: true).gameObject;
        Label("SpinPrice", spinPanel, "100");

        w.insufficientMessage = Label("InsufficientMessage", canvas, "Not enough rubies: a spin costs 100").gameObject;
        w.insufficientMessage.transform.localPosition = new Vector3(-800, -500, 0);

        w.watchAd1 = MenuKit.Effects(Btn("ViewAd", canvas, w, "ViewAd"), zoom: true).gameObject;
        w.watchAd1.transform.localPosition = new Vector3(0, -650, 0);

        w.ps = Go("ResultParticles", canvas).AddComponent<ParticleSystem>();
        w.successParticle = Go("SuccessParticles", canvas).AddComponent<ParticleSystem>();

        // the result: a panel over the screen, and the value with its buttons (zoomed in from 0)
        w.UIResultPanel = Img("ResultPanel", canvas);
        Img("ResultPanelBG", w.UIResultPanel.gameObject);
        w.UIResultPanel.gameObject.SetActive(false);

        GameObject result = Ui("Result", canvas);
        result.transform.localScale = Vector3.zero;
        w.UIResult = result;
        w.UIResultValue = Label("ResultValue", result);
        MenuKit.Effects(Btn("Okay", result, w, "Okay"));
        MenuKit.Effects(Btn("RotateAgain", result, w, "RotateAgain"));
        Celebration(result);
        result.SetActive(false);

        MenuKit.Back(canvas, buttons);
    }

    /// <summary>Bursts of particles at random spots while the result is shown; each burst switches itself off when done.</summary>
    static void Celebration(GameObject parent)
    {
        GameObject go = Go("Celebration", parent);
        CelebrationParticleSystem c = go.AddComponent<CelebrationParticleSystem>();
        c.maxWaitForNextParticle = 0.5f;
        c.particleSystems = new ParticleSystem[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject p = Go("Burst" + i, go);
            c.particleSystems[i] = p.AddComponent<ParticleSystem>();
            p.AddComponent<ParticleEffect>();
            p.SetActive(false);
        }
    }
}
