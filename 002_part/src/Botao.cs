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
