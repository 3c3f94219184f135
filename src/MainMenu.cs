/*
 * Runs the main menu scene: a start screen, a ranking screen and a shop, switched by moving one
 * camera target between fixed x positions, with an overlay sprite faded by dragging on the start
 * screen. Player progress lives in PlayerPrefs keys, which Awake and Start read and the purchase
 * methods write back, while coin and score totals sit in Mananger's static fields. In the shop,
 * five reusable houses show a wrapping ring of 53 items: three store packs at indices -3 to -1 and
 * characters 0 to 49. Update turns drags into offsets, and nextLoja moves a house from one end of
 * the row to the other. A row of rider slots is cloned from a template by createSlots, filled from
 * slotPlayerName keys through setSlot, and destroyed by destruirSlots before each rebuild.
 * Purchases open the message box, and comprar carries out the confirmed one according to
 * compraTipo.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Soomla.Store;
public class MainMenu : MonoBehaviour
{

    /// <summary>
    /// Set in Start before createSlots runs, because the setSlot calls made while building the
    /// slots go through it.
    /// </summary>
    public static MainMenu instance;
    //swipe

    Vector3 startMouse;
    /// <summary>
    /// Horizontal drag offset in world units: start point minus current pointer x, so dragging left
    /// makes it positive. nextLoja resets it to 0.
    /// </summary>
    float distance;

    Camera camera;
    GameObject CameraTarget;
    /// <summary>
    /// Sprite whose alpha setPreto sets.
    /// </summary>
    GameObject preto;
    /// <summary>
    /// Last overlay alpha worked out by the start-screen drag. fadeOut tweens from this value to 0.
    /// </summary>
    float fade;

    /// <summary>
    /// Which screen the camera is on. Update handles drags only on Inicio and Loja.
    /// </summary>
    enum Tela
    {
        Inicio,
        Ranking,
        Loja
    }
    Tela telaAtual;
    //loja

    #region

    bool moving;
    /// <summary>
    /// Shared message box. Start finds it while it is still active, because GameObject.Find skips
    /// inactive objects, and then hides it until a purchase or message opens it.
    /// </summary>
    public GameObject boxMENSAGEM;
    public GameObject newrecord;
    /// <summary>
    /// Shop houses in on-screen left-to-right order. nextLoja rotates this list so that index 0
    /// stays the leftmost house.
    /// </summary>
    public List<GameObject> lojaPersonagens = new List<GameObject>();
    /// <summary>
    /// Each house's x at the start of the current drag, or after the last recycle. The drag offset
    /// is applied to these values.
    /// </summary>
    public List<float> lojaPersonagensX = new List<float>();
    /// <summary>
    /// Resting x for each list position, fixed in Start. A house snaps to the value at its current
    /// index, not to the position it started at.
    /// </summary>
    public List<float> lojaPersonagensXPadrao = new List<float>();
    /// <summary>
    /// Ring index one past the item in the rightmost house, kept in -3..49. Start advances it five
    /// times, so from -3 it ends at 2 with the houses showing -3 to 1.
    /// </summary>
    int bonecoAtual = -3;
    /// <summary>
    /// Ring index of the item written into the house that nextLoja has just recycled.
    /// </summary>
    int bonecoAtual2 = -3;
    /// <summary>
    /// PlayerPrefs key of the character comprarBoneco buys. selectedStoreObj is the house that is
    /// told about the purchase.
    /// </summary>
    public string selectedStoreCharacter;
    public GameObject selectedStoreObj;
    public GameObject casinhas;
    public GameObject gadgets;
    /// <summary>
    /// Number of usable rider slots, loaded from slotsQuant in Awake. It also sets the next slot
    /// price, 1000 * (slots - 1).
    /// </summary>
    public int slots = 2;
    /// <summary>
    /// Coins comprarBoneco takes for any character.
    /// </summary>
    public int playerPrice = 5;
    /// <summary>
    /// buyTemp holds a rider key that is put into the first empty slot after comprarBoneco
    /// succeeds. When that happens, buyTempobj's parent is the house sent state 3.
    /// </summary>
    public GameObject buyTempobj;
    public string buyTemp = string.Empty;
    /// <summary>
    /// Empty for a character purchase, otherwise magnetic, dobro or slot. comprar reads it to
    /// choose which purchase to run.
    /// </summary>
    string compraTipo = string.Empty;
    /// <summary>
    /// False while the gadgets tab is showing, which stops shop swiping in Update.
    /// </summary>
    bool onRiders = true;
    private static Action<bool> de;
    /// <summary>
    /// Index 0 is the hidden template, 1..slots are the slots and slots + 1 is the BuySlot. Index i
    /// shows the rider saved under slotPlayerName + i.
    /// </summary>
    public List<GameObject> slotObjs = new List<GameObject>();
    /// <summary>
    /// Scratch list that setSlot uses to compact the saved slot names.
    /// </summary>
    public List<string> slotTemp = new List<string>();


    #endregion

    void Awake()
    {
        // A key that was never written reads as 0, so this branch runs once per install and turns
        // sound on by default.
        if (PlayerPrefs.GetInt("iniciouagora") == 0)
        {
            PlayerPrefs.SetInt("iniciouagora", 1);
            PlayerPrefs.SetInt("setsound", 1);
        }

        // Values other than 0 and 1 leave the volume and the button sprite as they are.
        if (PlayerPrefs.GetInt("setsound") == 0)
        {
            AudioListener.volume = 0;
            GameObject.Find("btn-som-on").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-som-off");
        }
        else if (PlayerPrefs.GetInt("setsound") == 1)
        {
            AudioListener.volume = 1;
            GameObject.Find("btn-som-on").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-som-on");
        }


        // Tutorial state 2 starts the shop ring at -1 instead of -3, so the houses open on items
        // -1 to 3 rather than -3 to 1.
        if (PlayerPrefs.GetInt("inTutorial") == 2)
        {
            bonecoAtual = -1;
            bonecoAtual2 = -1;
        }
        CameraTarget = GameObject.Find("CameraTarget");
        // 280 is the left limit of the start screen, the same value the drag clamp in Update uses.
        CameraTarget.transform.localPosition = new Vector3(280, 0, -10);
        telaAtual = Tela.Inicio;
        // goLoja is a one-shot request. It is cleared here, so only the next load opens on the
        // shop.
        if (PlayerPrefs.GetInt("goLoja") == 1)
        {
            telaAtual = Tela.Loja;
            PlayerPrefs.SetInt("goLoja", 0);
            CameraTarget.transform.localPosition = new Vector3(2000, 0, -10);
        }


        // A missing slotsQuant reads as 0, so the count defaults to two slots.
        if (PlayerPrefs.GetInt("slotsQuant") == 0)
        {
            PlayerPrefs.SetInt("slotsQuant", 2);
        }
        slots = PlayerPrefs.GetInt("slotsQuant");



        // Once these flags are set, their buttons are switched off on every load.
        if (PlayerPrefs.GetInt("convidouAmigos") == 1)
        {
            GameObject.Find("call-a-friend").SetActive(false);
        }
        if (PlayerPrefs.GetInt("rated") == 1)
        {
            GameObject.Find("rateus").SetActive(false);
        }
    }

    /// <summary>
    /// Toggles by the current volume rather than by the saved flag. Any volume other than 1 counts
    /// as off and is turned on.
    /// </summary>
    public void setSound()
    {
        if (AudioListener.volume == 1)
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("setsound", 0);
            GameObject.Find("btn-som-on").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-som-off");

        }
        else
        {

            AudioListener.volume = 1;
            PlayerPrefs.SetInt("setsound", 1);
            GameObject.Find("btn-som-on").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-som-on");

        }
    }

    void Start()
    {
        // Character 0 is marked owned on every start.
        PlayerPrefs.SetInt("bonecos_0", 1);
        Mananger.moedas = PlayerPrefs.GetInt("Moedas");
        Mananger.score = PlayerPrefs.GetInt("Score");
        setMoedas();
        // ratenn counts starts up to 3. The start that finds 3 shows the rate prompt and sets 100,
        // which neither branch matches again. Counting from 0, the fourth start shows the prompt.
        if (PlayerPrefs.GetInt("ratenn") < 3)
        {
            PlayerPrefs.SetInt("ratenn", (PlayerPrefs.GetInt("ratenn") + 1));
        }
        else if (PlayerPrefs.GetInt("ratenn") == 3)
        {
            PlayerPrefs.SetInt("ratenn", 100);
            DialogManager.Instance.ShowSelectDialog("Please, rate our game and earn coins!", delegate (bool result)
            {
                if (result)
                {
                    Anuncios.instance.rate();
                }
            });
        }


        boxMENSAGEM = GameObject.Find("boxMENSAGEM");
        newrecord = GameObject.Find("newrecord");
        // These objects are looked up while active and only then hidden, because GameObject.Find
        // does not return inactive objects.
        casinhas = GameObject.Find("casinhas");
        gadgets = GameObject.Find("gadgets");
        // updateGadgets runs after the lookup. It searches children through Transform, which also
        // finds children of an inactive object.
        gadgets.SetActive(false);
        boxMENSAGEM.SetActive(false);
        updateGadgets();


        // newrecord stays visible when the newRecord key is non-zero.
        if (PlayerPrefs.GetInt("newRecord") == 0)
        {
            newrecord.SetActive(false);

        }
        camera = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>().camera;
        preto = GameObject.Find("preto");
        // instance must be set before createSlots, which calls instance.setSlot for each saved
        // slot.
        instance = this;
        createSlots();


        // Fills the five houses with consecutive ring items starting at bonecoAtual and records
        // each house's resting x. With the default start they show -3, -2, -1, 0 and 1.
        for (int a = 0; a < 5; a++)
        {


            lojaPersonagens.Add(GameObject.Find("casinha-boneco" + a));
            lojaPersonagensX.Add(0);
            lojaPersonagensXPadrao.Add(lojaPersonagens[a].transform.localPosition.x);
            lojaPersonagens[a].transform.Find("BONECO").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("bonecos_" + bonecoAtual);
            string price = string.Empty;
            string q = string.Empty;
            // Characters get their name and coin price from Mananger's tables.
            if (bonecoAtual >= 0)
            {
                lojaPersonagens[a].transform.FindChild("nome").GetComponent<tk2dTextMesh>().text = Mananger.personagemNome[bonecoAtual];
                lojaPersonagens[a].transform.FindChild("BT1").FindChild("price").GetComponent<tk2dTextMesh>().text = string.Empty + Mananger.personagemPrice[bonecoAtual];
            }
            else if (bonecoAtual == -1)
            {
                PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("packcircus");
                PurchaseWithMarket pvg = (PurchaseWithMarket)pvi.PurchaseType;
                MarketItem a1 = pvg.MarketItem;

                price = a1.MarketPriceAndCurrency;
                q = "+5000";
            }
            else if (bonecoAtual == -2)
            {
                PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("packhero");
                PurchaseWithMarket pvg = (PurchaseWithMarket)pvi.PurchaseType;
                MarketItem a1 = pvg.MarketItem;
                price = a1.MarketPriceAndCurrency;
                q = "+10000";
            }
            else if (bonecoAtual == -3)
            {
                PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("packgalaxy");
                PurchaseWithMarket pvg = (PurchaseWithMarket)pvi.PurchaseType;
                MarketItem a1 = pvg.MarketItem;
                price = a1.MarketPriceAndCurrency;
                q = "+50000";
            }
            lojaPersonagens[a].transform.FindChild("BT2").FindChild("quant").GetComponent<tk2dTextMesh>().text = q;
            lojaPersonagens[a].transform.FindChild("BT2").FindChild("price").GetComponent<tk2dTextMesh>().text = price;
            // House state sent through trocar: 2 for a pack, 3 if the character is in a slot,
            // otherwise its stored bonecos_N value, which is 0 until bought and 1 after.
            if (bonecoAtual < 0)
            {
                lojaPersonagens[a].SendMessage("trocar", 2);
            }
            else
            {
                if (verificarSlot("bonecos_" + bonecoAtual))
                {
                    lojaPersonagens[a].SendMessage("trocar", 3);
                }
                else
                {
                    lojaPersonagens[a].SendMessage("trocar", PlayerPrefs.GetInt("bonecos_" + bonecoAtual));
                }
            }



            bonecoAtual++;

        }

        // In tutorial state 2 the tutorial moves on here, after the houses exist.
        if (PlayerPrefs.GetInt("inTutorial") == 2)
        {
            Tutorial.instance.step();
            Analytic.instance.googleAnalytics.LogScreen("Loja");

        }

        getPersonagens();



        //objetivos
        GameObject.Find("box-objetivo1").transform.FindChild("objetivo").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("objetivos_" + Objetivos.instance.objetivos[Objetivos.instance.ativos[0]].id);
        // The objective boxes take their sprites from the ids of the three active objectives,
        // starting with the first box set just above.
        GameObject.Find("box-objetivo2").transform.FindChild("objetivo").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("objetivos_" + Objetivos.instance.objetivos[Objetivos.instance.ativos[1]].id);
        GameObject.Find("box-objetivo3").transform.FindChild("objetivo").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("objetivos_" + Objetivos.instance.objetivos[Objetivos.instance.ativos[2]].id);



    }

    /// <summary>
    /// Copies Mananger's coin total to both coin labels and the score to its label. The purchase
    /// methods call it after changing coins.
    /// </summary>
    public void setMoedas()
    {
        GameObject.Find("scoreMoedas").GetComponent<tk2dTextMesh>().text = string.Empty + Mananger.moedas;
        GameObject.Find("lojaMoedas").GetComponent<tk2dTextMesh>().text = string.Empty + Mananger.moedas;

        GameObject.Find("scoreCannon").GetComponent<tk2dTextMesh>().text = string.Empty + Mananger.score;

    }

    void setDistance(float f)
    {
        distance = f;
    }

    // Update is called once per frame
    void Update()
    {

        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
        }






        // Start screen: the drag offset is added to the camera target on every frame the button is
        // held. Holding the pointer away from its start point therefore keeps scrolling at a rate
        // set by the offset, clamped to x 280..360.
        if (telaAtual == Tela.Inicio)
        {
            if (Input.GetMouseButtonDown(0))
            {
                startMouse = camera.ScreenToWorldPoint(Input.mousePosition);
            }
            if (Input.GetMouseButton(0))
            {
                distance = startMouse.x - camera.ScreenToWorldPoint(Input.mousePosition).x;
                Vector3 temp = CameraTarget.transform.localPosition;
                temp.x = temp.x + distance;
                // Fade comes from the position before this frame's move. x 280 gives a = 80 and
                // fade 0, x 320 gives 0.3, and x 360 gives 0.6. Past the limits it is pinned to 0
                // or 0.7.
                float a = 360 - CameraTarget.transform.localPosition.x;

                fade = 0.6f - a / 80 * 0.6f;
                if (temp.x < 280)
                {
                    fade = 0f;
                    temp.x = 280;
                }
                if (temp.x > 360)
                {
                    fade = 0.7f;
                    temp.x = 360;
                }
                setPreto(fade);
                CameraTarget.transform.localPosition = temp;
            }
        }
        //loja
        else if (telaAtual == Tela.Loja && onRiders)
        {
            // Shop swiping is off while a tutorial runs.
            if (Tutorial.instance.intutorial)
            {
                return;
            }
            // Each drag starts from the houses' current x, so the offset applies to where they are
            // now, not to their rest positions.
            if (Input.GetMouseButtonDown(0))
            {
                startMouse = camera.ScreenToWorldPoint(Input.mousePosition);
                for (int a = 0; a < 5; a++)
                {
                    lojaPersonagensX[a] = lojaPersonagens[a].transform.localPosition.x;
                }
            }
            if (Input.GetMouseButton(0))
            {
                moving = true;
                float tempDistance = startMouse.x - camera.ScreenToWorldPoint(Input.mousePosition).x;
                // Mathf.Lerp clamps t to 1, so below 100 frames per second this takes the raw
                // offset; at higher frame rates it is smoothed.
                distance = Mathf.Lerp(distance, tempDistance, 100f * Time.deltaTime);

            }
            // Release: a leftward drag past half a house width (150 units) advances one more item.
            // Then every house tweens back to the rest x of its list position over 0.1 s. Only the
            // leftward direction has this half-width step.
            if (Input.GetMouseButtonUp(0))
            {
                // moving is cleared before the block below, so the release frame applies no
                // offset.
                moving = false;
                float dis = distance / 300;
                if (dis > 0.5)
                {
                    nextLoja(0);
                }
                for (int a = 0; a < 5; a++)
                {
                    GameObject obj = lojaPersonagens[a];
                    iTween.MoveTo(obj, iTween.Hash("x", lojaPersonagensXPadrao[a], "time", 0.1, "easetype", iTween.EaseType.linear, "islocal", true));
                    lojaPersonagensX[a] = lojaPersonagensXPadrao[a];
                }
            }
            // Each full house width (300 units) of drag recycles one house: past +1 the leftmost
            // house goes to the right end, past -1 the rightmost goes to the left end. nextLoja
            // zeroes distance and rebases the drag.
            if (moving)
            {

                float dis = distance / 300;
                if (dis > 1)
                {
                    nextLoja(0);
                }
                if (dis < -1)
                {
                    nextLoja(1);
                }
                for (int a = 0; a < 5; a++)
                {
                    Vector3 temp = lojaPersonagens[a].transform.localPosition;
                    temp.x = lojaPersonagensX[a] - distance;
                    lojaPersonagens[a].transform.localPosition = temp;
                }
            }

        }


    }

    /// <summary>
    /// Recycles one house and relabels it. Direction 0 moves the leftmost house 300 units past the
    /// rightmost and gives it item bonecoAtual. Any other value moves the rightmost house 300 units
    /// before the leftmost.
    /// </summary>
    void nextLoja(int direction)
    {
        GameObject obj;
        Vector3 pos;
        if (direction == 0)
        {
            obj = lojaPersonagens[0];
            pos = lojaPersonagens[lojaPersonagens.Count - 1].transform.localPosition;
            pos.x = pos.x + 300;
            obj.transform.localPosition = pos;
            lojaPersonagens.RemoveAt(0);
            lojaPersonagens.Add(obj);
            bonecoAtual2 = bonecoAtual;

        }
        else
        {
            obj = lojaPersonagens[lojaPersonagens.Count - 1];
            pos = lojaPersonagens[0].transform.localPosition;
            pos.x = pos.x - 300;
            lojaPersonagens.RemoveAt(lojaPersonagens.Count - 1);
            lojaPersonagens.Insert(0, obj);
            obj.transform.localPosition = pos;
            // The leftmost house shows bonecoAtual - 5, so the new one shows bonecoAtual - 6.
            // Below -3 the index wraps by the ring size of 53, written as + 47 (-6 + 53). Example:
            // bonecoAtual 2 gives -4, which wraps to 49.
            bonecoAtual2 = bonecoAtual - 6;
            if (bonecoAtual2 < -3)
            {
                bonecoAtual2 = bonecoAtual + 47;
                Debug.Log(string.Empty + bonecoAtual2);
            }



        }
        // Rebases the drag at the current pointer and house positions, and distance is zeroed
        // below, so the continuing drag measures from the new layout.
        startMouse = camera.ScreenToWorldPoint(Input.mousePosition);
        for (int a = 0; a < 5; a++)
        {
            lojaPersonagensX[a] = lojaPersonagens[a].transform.localPosition.x;
        }

        Debug.Log("bonecos_" + bonecoAtual2);

        obj.transform.Find("BONECO").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("bonecos_" + bonecoAtual2);
        string price = string.Empty;
        string q = string.Empty;
        string name = string.Empty;
        // Same labelling as in Start, except that packs also get a name here.
        if (bonecoAtual2 >= 0)
        {
            name = Mananger.personagemNome[bonecoAtual2];
            price = string.Empty + Mananger.personagemPrice[bonecoAtual2];
            obj.transform.FindChild("BT1").FindChild("price").GetComponent<tk2dTextMesh>().text = price;
        }
        else if (bonecoAtual2 == -1)
        {
            q = "+5000";
            name = "Pack Circus";
            PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("packcircus");
            PurchaseWithMarket pvg = (PurchaseWithMarket)pvi.PurchaseType;
            MarketItem a = pvg.MarketItem;
            price = a.MarketPriceAndCurrency;
        }
        else if (bonecoAtual2 == -2)
        {
            q = "+10000";
            name = "Pack Hero";
            PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("packhero");
            PurchaseWithMarket pvg = (PurchaseWithMarket)pvi.PurchaseType;
            MarketItem a = pvg.MarketItem;
            price = a.MarketPriceAndCurrency;
        }
        else if (bonecoAtual2 == -3)
        {
            q = "+50000";
            name = "Pack Galaxy";
            PurchasableVirtualItem pvi = StoreInfo.GetPurchasableItemWithProductId("packgalaxy");
            PurchaseWithMarket pvg = (PurchaseWithMarket)pvi.PurchaseType;
            MarketItem a = pvg.MarketItem;
            price = a.MarketPriceAndCurrency;
        }

        obj.transform.FindChild("BT2").FindChild("price").GetComponent<tk2dTextMesh>().text = price;
        obj.transform.FindChild("nome").GetComponent<tk2dTextMesh>().text = name;
        obj.transform.FindChild("BT2").FindChild("quant").GetComponent<tk2dTextMesh>().text = q;

        if (bonecoAtual2 < 0)
        {
            obj.SendMessage("trocar", 2);
        }
        else
        {
            if (verificarSlot("bonecos_" + bonecoAtual2))
            {
                obj.SendMessage("trocar", 3);
            }
            else
            {
                obj.SendMessage("trocar", PlayerPrefs.GetInt("bonecos_" + bonecoAtual2));
            }

        }

        // bonecoAtual moves one step and wraps within -3..49, so it stays one past the rightmost
        // house.
        if (direction == 0)
        {
            bonecoAtual++;
        }
        else
        {
            bonecoAtual--;
        }
        if (bonecoAtual > 49)
        {
            bonecoAtual = -3;
        }
        if (bonecoAtual < -3)
        {
            bonecoAtual = 49;
        }
        distance = 0;




    }
    /// <summary>
    /// Sets only the alpha of the overlay sprite and keeps its colour.
    /// </summary>
    void setPreto(float f)
    {
        Color tempCor = preto.GetComponent<SpriteRenderer>().color;
        tempCor.a = f;
        preto.GetComponent<SpriteRenderer>().color = tempCor;
    }
    /// <summary>
    /// Tweens the overlay alpha from the last drag value to 0 over 0.5 s, calling setPreto on each
    /// update. The fade field itself is not changed.
    /// </summary>
    public void fadeOut()
    {
        iTween.ValueTo(this.gameObject, iTween.Hash("from", this.fade, "to", 0, "time", 0.5, "easetype", iTween.EaseType.easeOutQuad, "onupdate", "setPreto"));
    }

    void loadGame()
    {
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Each screen method sets telaAtual, clears the overlay and tweens the camera target over 1.5
    /// s to that screen's x: -1400 for the ranking, 2000 for the shop and 277 for the start screen.
    /// </summary>
    void Ranking()
    {
        Analytic.instance.googleAnalytics.LogScreen("Ranking");
        telaAtual = Tela.Ranking;
        fadeOut();

        iTween.MoveTo(CameraTarget, iTween.Hash("x", -1400, "time", 1.5, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "delay", 0));


    }

    void Loja()
    {
        Analytic.instance.googleAnalytics.LogScreen("Loja");
        telaAtual = Tela.Loja;
        fadeOut();

        iTween.MoveTo(CameraTarget, iTween.Hash("x", 2000, "time", 1.5, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "delay", 0));

    }

    void Principal()
    {
        // Going back to the start screen is blocked in tutorial state 2. If a tutorial is running,
        // it is advanced first.
        if (PlayerPrefs.GetInt("inTutorial") == 2)
        {
            return;
        }
        if (Tutorial.instance.intutorial)
        {
            Tutorial.instance.step4();
        }
        Analytic.instance.LogEvent("Principal", "ir");
        telaAtual = Tela.Inicio;
        fadeOut();

        iTween.MoveTo(CameraTarget, iTween.Hash("x", 277, "time", 1.5, "easetype", iTween.EaseType.easeOutExpo, "islocal", true, "delay", 0));

    }

    void cancelCompra()
    {
        // In tutorial state 2, closing the box also runs the tutorial's step1.
        if (PlayerPrefs.GetInt("inTutorial") == 2)
        {
            Tutorial.instance.step1();
        }
        Analytic.instance.LogEvent("Loja", "Cancelar Compra");
        boxMENSAGEM.SetActive(false);
    }
    /// <summary>
    /// Confirm button of the message box. Closes the box, then dispatches on compraTipo, whose
    /// purchase may open it again with a message.
    /// </summary>
    void comprar()
    {
        boxMENSAGEM.SetActive(false);
        if (compraTipo == string.Empty)
        {
            comprarBoneco();
        }
        else if (compraTipo == "magnetic" || compraTipo == "dobro")
        {
            comprarGadgets();
        }
        else if (compraTipo == "slot")
        {
            comprarSlots();
        }



    }
    void comprarSlots()
    {
        // The price grows with the count: 1000 at two slots, 2000 at three. With too few coins
        // nothing changes and no message is shown.
        if (Mananger.moedas >= 1000 * (slots - 1))
        {
            Mananger.moedas = Mananger.moedas - 1000 * (slots - 1);
            instance.AddSlots();
            Mananger.saveCoins();
            setMoedas();
        }
    }
    void comprarGadgets()
    {
        // Each upgrade costs 1000 coins and raises the stored level by one.
        // updateGadgets caps the UI at level 5.
        if (compraTipo == "magnetic")
        {
            if (Mananger.moedas >= 1000)
            {
                Mananger.moedas = Mananger.moedas - 1000;
                PlayerPrefs.SetInt("magnetic", PlayerPrefs.GetInt("magnetic") + 1);
            }
        }
        else if (compraTipo == "dobro")
        {
            if (Mananger.moedas >= 1000)
            {
                Mananger.moedas = Mananger.moedas - 1000;
                PlayerPrefs.SetInt("dobro", PlayerPrefs.GetInt("dobro") + 1);
            }
        }
        // Coins are saved and labels refreshed even when the coin check fails. compraTipo is reset
        // so that the next confirmation buys a character.
        Mananger.saveCoins();
        setMoedas();
        updateGadgets();
        compraTipo = string.Empty;
    }

    /// <summary>
    /// Shows both levels. At 5 or more the price is hidden, the tab's collider is turned off so it
    /// can't be tapped, and the label reads Max.
    /// </summary>
    void updateGadgets()
    {
        gadgets.transform.FindChild("aba1").FindChild("lvltxt").GetComponent<tk2dTextMesh>().text = string.Empty + PlayerPrefs.GetInt("magnetic");
        gadgets.transform.FindChild("aba2").FindChild("lvltxt").GetComponent<tk2dTextMesh>().text = string.Empty + PlayerPrefs.GetInt("dobro");
        if (PlayerPrefs.GetInt("magnetic") >= 5)
        {
            gadgets.transform.FindChild("aba1").FindChild("moedasspr").gameObject.SetActive(false);
            gadgets.transform.FindChild("aba1").FindChild("moedas").gameObject.SetActive(false);
            gadgets.transform.FindChild("aba1").GetComponent<BoxCollider>().enabled = false;

            gadgets.transform.FindChild("aba1").FindChild("lvltxt").GetComponent<tk2dTextMesh>().text = "Max";
        }
        if (PlayerPrefs.GetInt("dobro") >= 5)
        {

            gadgets.transform.FindChild("aba2").FindChild("moedasspr").gameObject.SetActive(false);
            gadgets.transform.FindChild("aba2").FindChild("moedas").gameObject.SetActive(false);
            gadgets.transform.FindChild("aba2").GetComponent<BoxCollider>().enabled = false;
            gadgets.transform.FindChild("aba2").FindChild("lvltxt").GetComponent<tk2dTextMesh>().text = "Max";
        }
    }
    /// <summary>
    /// Charges playerPrice, marks selectedStoreCharacter owned (1), sets its house to state 1,
    /// saves and refreshes the labels and the rider count.
    /// </summary>
    void comprarBoneco()
    {
        if (Mananger.moedas >= playerPrice)
        {
            Mananger.moedas = Mananger.moedas - playerPrice;
            Analytic.instance.LogEvent("Loja", "Comprou", string.Empty + selectedStoreCharacter, Mananger.moedas);
            PlayerPrefs.SetInt(selectedStoreCharacter, 1);
            Debug.Log("Comprou : " + selectedStoreCharacter);
            selectedStoreObj.SendMessage("trocar", 1);
            Mananger.Save();
            setMoedas();
            getPersonagens();

            // Buying in tutorial state 2 ends that state by moving it to 10, which no check in
            // this class matches.
            if (PlayerPrefs.GetInt("inTutorial") == 2)
            {
                Tutorial.instance.step3();
                PlayerPrefs.SetInt("inTutorial", 10);
                Debug.Log("saiu Totorial");
            }
            // After a purchase, buyTemp goes into the first slot whose sprite is select-rider,
            // unless it is already in a slot. The slot index i is also its slotPlayerName key.
            if (buyTemp != string.Empty)
            {
                if (instance.verificarSlot(buyTemp))
                {
                    return;
                }
                for (int i = 0; i < instance.slotObjs.Count; i++)
                {

                    // The no-slots message is shown on reaching the last entry, the BuySlot that
                    // createSlots builds.
                    if (i == instance.slotObjs.Count - 1)
                    {
                        instance.boxMessageCreate("You don´t have available slots.", 1);
                    }
                    if (instance.slotObjs[i].GetComponent<SpriteRenderer>().sprite.name == "select-rider")
                    {
                        buyTempobj.transform.parent.gameObject.SendMessage("trocar", 3);
                        PlayerPrefs.SetString("slotPlayerName" + i, buyTemp);
                        instance.setSlot(instance.slotObjs[i], buyTemp);
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Refreshes Mananger's owned list and shows its size out of the 50 characters 0..49.
    /// </summary>
    void getPersonagens()
    {
        Mananger.getPersonagens();
        GameObject.Find("numeroPersonagens").GetComponent<tk2dTextMesh>().text = string.Empty + Mananger.Personagens.Count + "/50";
    }

    #region "loja gadgets"

    /// <summary>
    /// Blocked while a tutorial runs. Setting onRiders to false stops shop swiping.
    /// </summary>
    void showGadgets()
    {
        if (Tutorial.instance.intutorial)
        {
            return;
        }
        onRiders = false;
        gadgets.SetActive(true);
        casinhas.SetActive(false);
        GameObject.Find("btn-gadgets1").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-gadgets2");
        GameObject.Find("btn-riders1").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-riders1");
    }

    void showRiders()
    {
        onRiders = true;
        gadgets.SetActive(false);
        casinhas.SetActive(true);
        GameObject.Find("btn-gadgets1").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-gadgets1");
        GameObject.Find("btn-riders1").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("btn-riders2");
    }

    #endregion "loja gadgets"


    /// <summary>
    /// Opens the box and stores item as compraTipo for comprar. The box layout is left as it was
    /// last set.
    /// </summary>
    public void payGadgets(string item)
    {
        boxMENSAGEM.SetActive(true);
        compraTipo = item;
    }

    /// <summary>
    /// tipo 1 is a notice: OK is hidden by zero scale, X is centred and only the text is shown.
    /// tipo 2 is the confirmation layout, with every part at full scale and X moved left beside OK.
    /// Any other value only opens the box.
    /// </summary>
    public void boxMessageCreate(string message, int tipo)
    {

        boxMENSAGEM.SetActive(true);
        if (tipo == 1)
        {
            boxMENSAGEM.transform.FindChild("BTN-OK").localScale = Vector3.zero;
            boxMENSAGEM.transform.FindChild("BTN-X").localPosition = new Vector3(0, -79f, 0);
            boxMENSAGEM.transform.FindChild("text").GetComponent<tk2dTextMesh>().text = message;
            boxMENSAGEM.transform.FindChild("text2").localScale = Vector3.zero;
            boxMENSAGEM.transform.FindChild("price").localScale = Vector3.zero;
            boxMENSAGEM.transform.FindChild("moedas").localScale = Vector3.zero;
        }
        else if (tipo == 2)
        {
            boxMENSAGEM.transform.FindChild("BTN-OK").localScale = Vector3.one;
            boxMENSAGEM.transform.FindChild("BTN-X").localPosition = new Vector3(-80f, -79f, 0);
            boxMENSAGEM.transform.FindChild("text").GetComponent<tk2dTextMesh>().text = "ARE YOU SURE?";
            boxMENSAGEM.transform.FindChild("text").localScale = Vector3.one;
            boxMENSAGEM.transform.FindChild("text2").localScale = Vector3.one;
            boxMENSAGEM.transform.FindChild("price").localScale = Vector3.one;
            boxMENSAGEM.transform.FindChild("moedas").localScale = Vector3.one;
        }

    }

    /// <summary>
    /// Builds slots + 1 clones under the template's parent, 110 units apart going down, and turns
    /// the last one into the BuySlot.
    /// </summary>
    public void createSlots()
    {
        GameObject.Find("ScrollableArea").GetComponent<tk2dUIScrollableArea>().ContentLength = 2.337286f;
        GameObject temp = GameObject.Find("selectPlayer");
        temp.transform.localScale = Vector3.zero;
        slotObjs.Add(temp);
        // Each build writes character 0 to key 1, so the first visible slot holds the default
        // rider.
        PlayerPrefs.SetString("slotPlayerName1", "bonecos_0");
        for (int a = 0; a < slots + 1; a++)
        {

            // Clone a lands at index a + 1. The setSlot below fills slotObjs[a], the clone made in
            // the previous pass (or the hidden template for a = 0). Key a therefore matches index
            // a, and this loop never fills the BuySlot.
            GameObject obj = Instantiate(temp, temp.transform.position, Quaternion.identity) as GameObject;
            obj.transform.position = obj.transform.position - new Vector3(0, 110 * a, 0);
            slotObjs.Add(obj);
            obj.GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("select-rider");
            obj.transform.FindChild("txt").GetComponent<tk2dTextMesh>().text = string.Empty;
            obj.transform.FindChild("imgUse").GetComponent<SpriteRenderer>().enabled = false;
            obj.transform.parent = temp.transform.parent;
            obj.transform.localScale = new Vector3(0.003333333f, 0.005f, 1);
            obj.name = "selectPlayer";
            obj.GetComponent<BoxCollider>().enabled = true;
            obj.GetComponent<tk2dUIItem>().enabled = true;



            if (PlayerPrefs.GetString("slotPlayerName" + a) != string.Empty)
            {
                instance.setSlot(instance.slotObjs[a], PlayerPrefs.GetString("slotPlayerName" + a));

            }
            // Past the third clone, each clone lengthens the scroll area by 0.55.
            if (a > 2)
            {
                GameObject.Find("ScrollableArea").GetComponent<tk2dUIScrollableArea>().ContentLength += 0.55f;
            }

        }

        slotObjs[slotObjs.Count - 1].GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("new-slot");
        // This price label uses the same formula as comprarSlots: 1000 * (slotsQuant - 1).
        slotObjs[slotObjs.Count - 1].transform.FindChild("price").GetComponent<tk2dTextMesh>().text = string.Empty + (1000 * (PlayerPrefs.GetInt("slotsQuant") - 1));
        slotObjs[slotObjs.Count - 1].name = "BuySlot";
        // At 10 slots the BuySlot is hidden, which caps the count. It stays in slotObjs, so
        // destruirSlots still destroys it.
        if (PlayerPrefs.GetInt("slotsQuant") >= 10)
        {
            slotObjs[slotObjs.Count - 1].SetActive(false);
        }

    }

    public void selectBoneco()
    {
    }

    /// <summary>
    /// A tipo of "boneco-em-uso" empties an occupied slot and compacts the saved list. A tipo of
    /// "select-rider" rebuilds. Any other tipo is a "bonecos_N" key shown in the slot, whose saved name
    /// the caller has set. The shop's rider count is refreshed then.
    /// </summary>
    public void setSlot(GameObject obj, string tipo)
    {
        string color = string.Empty;
        string nome = string.Empty;
        string preco = string.Empty;
        if (tipo == "boneco-em-uso")
        {
            // The slot holding character 0 cannot be emptied.
            if (obj.transform.FindChild("imgUse").GetComponent<SpriteRenderer>().sprite.name == "bonecos_0")
            {
                return;
            }
            obj.transform.FindChild("imgUse").GetComponent<SpriteRenderer>().enabled = false;
            preco = string.Empty;
            nome = string.Empty;
            color = "select-rider";

            // Houses whose Respawn-tagged child shows the removed rider are sent state 1 again:
            // owned but not in a slot.
            GameObject[] temp = GameObject.FindGameObjectsWithTag("Respawn");
            slotTemp = new List<string>();
            slotTemp.Add("bonecos_0");
            for (int a = 0; a < temp.Length; a++)
            {
                if (temp[a].GetComponent<SpriteRenderer>().sprite.name == obj.transform.FindChild("imgUse").GetComponent<SpriteRenderer>().sprite.name)
                {
                    temp[a].transform.parent.gameObject.SendMessage("trocar", 1);
                }
            }
            // Clears every key that names this rider. The next loops then pack the remaining names
            // to the front.
            for (int a = 0; a < slots + 1; a++)
            {
                if (PlayerPrefs.GetString("slotPlayerName" + a) == obj.transform.FindChild("imgUse").GetComponent<SpriteRenderer>().sprite.name)
                {
                    PlayerPrefs.SetString("slotPlayerName" + a, string.Empty);
                }
            }
            // slotTemp starts with a placeholder at index 0 that the write loop skips, so names
            // are written from key 1 on. Example: keys 1-3 holding bonecos_0, empty and bonecos_7
            // give slotTemp [bonecos_0, bonecos_0, bonecos_7], written back as key 1 bonecos_0,
            // key 2 bonecos_7 and key 3 empty.
            for (int a = 0; a < slots + 1; a++)
            {
                if (PlayerPrefs.GetString("slotPlayerName" + a) != string.Empty)
                {
                    slotTemp.Add(PlayerPrefs.GetString("slotPlayerName" + a));
                    Debug.Log("name : " + PlayerPrefs.GetString("slotPlayerName" + a));
                }
                PlayerPrefs.SetString("slotPlayerName" + a, string.Empty);
            }
            for (int a = 1; a < slotTemp.Count; a++)
            {
                PlayerPrefs.SetString("slotPlayerName" + a, slotTemp[a]);
                Debug.Log("name2 : " + a);
            }

            // Rebuilds from the compacted keys; createSlots calls setSlot again for each filled
            // key.
            destruirSlots();
            createSlots();

            return;
        }
        else if (tipo == "select-rider")
        {
            destruirSlots();
            createSlots();
            return;
        }
        obj.transform.FindChild("imgUse").GetComponent<SpriteRenderer>().enabled = true;
        obj.transform.FindChild("imgUse").GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite(tipo);
        color = "boneco-em-uso";
        // tipo must end in an underscore and a number, or the Split index or int.Parse throws.
        int i = int.Parse(tipo.Split('_')[1]);
        nome = Mananger.personagemNome[i];

        obj.GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite(color);
        obj.transform.FindChild("txt").GetComponent<tk2dTextMesh>().text = nome;
        obj.transform.FindChild("price").GetComponent<tk2dTextMesh>().text = preco;
        getPersonagens();
    }
    /// <summary>
    /// Checks keys 1..slots, the usable slots. Key 0 and the BuySlot's key are not checked.
    /// </summary>
    public bool verificarSlot(string name)
    {
        for (int a = 1; a < slots + 1; a++)
        {
            if (PlayerPrefs.GetString("slotPlayerName" + a) == name)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// destruirSlots must run before slots grows, because it walks indices up to the old slots + 1.
    /// Then the new count is saved and the row is rebuilt with one more slot and a new price.
    /// </summary>
    public void AddSlots()
    {
        destruirSlots();

        slots++;
        PlayerPrefs.SetInt("slotsQuant", slots);
        createSlots();
    }

    /// <summary>
    /// Destroys the clones and the BuySlot (indices 1..slots+1) and empties the list; the template at 0
    /// is kept and re-added by createSlots.
    /// </summary>
    void destruirSlots()
    {
        for (int a = 1; a < slots + 2; a++)
        {
            // Renamed so that createSlots finds the template, not a clone that is destroyed
            // at the end of the frame.
            slotObjs[a].name = string.Empty;
            Destroy(slotObjs[a]);
        }
        slotObjs = new List<GameObject>();
    }
}
