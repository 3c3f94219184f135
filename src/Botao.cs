using UnityEngine;
using System.Collections;

public class Botao : MonoBehaviour {
	tk2dSprite bg;
	string spriteName;
    public bool up;
    bool overhere;

	// Use this for initialization

    void Start() { 
    }

	public void OnMouseDown() {
		if (audio) {
			audio.Play();
		}
        // The object's name picks the handler. "foo" calls private foo(), and "foo_3" calls
        // foo(3). The method must exist on the runtime type.
        if (this.name.Split('_').Length == 1)
        {
            System.Reflection.MethodInfo theMethod = GetType().GetMethod(name,
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance);

            theMethod.Invoke(this, null);
        }
        else
        {
            string func = this.name.Split('_')[0];
            // Only the first two parts are read. int.Parse throws if the second part is not an
            // integer.
            int level = int.Parse(this.name.Split('_')[1]);
            System.Reflection.MethodInfo theMethod = GetType().GetMethod(func,
                System.Reflection.BindingFlags.NonPublic |
                System.Reflection.BindingFlags.Instance);
            theMethod.Invoke(this, new object[] { level });
        }

	}

	public void OnMouseDownZ() {
	}

    void OnMouseEnter() {
        overhere = true;
        Mananger.mouseOver = true;
    }
    
    /// <summary>
    /// mouseOver is cleared only by a button that set it.
    /// </summary>
    void OnMouseExit() {
        if (overhere) {
            Mananger.mouseOver = false;
        }
    }

    void OnMouseUp()
    {
        // Release calls name + "_up", but only when up is set.
        if (up == false) return;

        System.Reflection.MethodInfo theMethod = GetType().GetMethod(name+"_up",
            System.Reflection.BindingFlags.NonPublic |
            System.Reflection.BindingFlags.Instance);

        theMethod.Invoke(this, null);

    }
	
    void pontosPosi()
    {
    }

    void pause()
    {
        if (Mananger.paused) Interface.instance.hidePause();
        else Interface.instance.showPause();
    }

    /// <summary>
    /// Pays the current continue price from the saved coins and plays on. The run's coins were banked
    /// at the game over, so they start again from 0; its tokens go back to the run, so check does not
    /// leave for the token scene.
    /// </summary>
    void BTNcontinue()
    {
        Interface i = Interface.instance;
        Mananger.moedas -= i.continueValues[i.continueatual];
        Mananger.saveCoins();
        Mananger.instance.addMoedas(-Mananger.Pontos);
        Mananger.tokens = PlayerPrefs.GetInt("token");
        PlayerPrefs.SetInt("token", 0);
        if (i.continueatual < i.continueValues.Length - 1) i.continueatual++;
        i.hidegameOver();
    }

    void replay()
    {
        Application.LoadLevel(1);
    }

    /// <summary>
    /// "goLoja" makes the menu open on the shop.
    /// </summary>
    void BTNLoja()
    {
        PlayerPrefs.SetInt("goLoja", 1);
        Mananger.instance.Menu();
    }

    void home()
    {
        Mananger.instance.Menu();
    }

    void aba1()
    {
        confirmar("magnetic", 1000);
    }

    void aba2()
    {
        confirmar("dobro", 1000);
    }

    void BuySlot()
    {
        confirmar("slot", 1000 * (MainMenu.instance.slots - 1));
    }

    /// <summary>
    /// A rider slot in use is freed; an empty one does nothing.
    /// </summary>
    void selectPlayer()
    {
        if (GetComponent<SpriteRenderer>().sprite.name == "boneco-em-uso")
            MainMenu.instance.setSlot(gameObject, "boneco-em-uso");
    }

    /// <summary>
    /// Opens the shop's confirmation box for item at preco, or the message when the coins fall short.
    /// </summary>
    void confirmar(string item, int preco)
    {
        if (preco > Mananger.moedas)
        {
            MainMenu.instance.boxMessageCreate("You don´t have enough coins.", 1);
            return;
        }
        MainMenu.instance.payGadgets(item);
        MainMenu.instance.boxMessageCreate("", 2);
        MainMenu.instance.boxMENSAGEM.transform.FindChild("price").GetComponent<tk2dTextMesh>().text = "" + preco;
    }

    /// <summary>
    /// Runs the action after tempo seconds. It is lost if this object is disabled or destroyed
    /// first.
    /// </summary>
    public void setTimeout(System.Action a, float tempo)
    {
        StartCoroutine(SETTIMEOUT(a,tempo));
    }

    public IEnumerator SETTIMEOUT(System.Action a, float tempo)
    {
        yield return new WaitForSeconds(tempo);
        a();
    }
}
