/*
 * Loads every sprite from the listed Resources atlases into a static name-keyed dictionary. The
 * first instance does this in Awake and survives scene loads. Any later instance destroys itself,
 * so the load runs once. getSprite then serves sprites by name and returns null after logging when
 * the name is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EstEditor : MonoBehaviour {



	
    private string[] imagesForLoad = 
    {
        "Atlas/bonecos",
        "Atlas/bonecos2",
        "Atlas/canhao1",
        "Atlas/canhao2",
        "Atlas/moedas",
        "Atlas/ima",
        "Atlas/saco",
        "Atlas/slow",

        "Atlas/packMoedas",
        "Atlas/packMoedas2",
        "Atlas/packMoedas3",

        "Atlas/btn-gadgets1",
        "Atlas/btn-gadgets2",
        "Atlas/btn-riders1",
        "Atlas/btn-riders2",

        "Atlas/G",
        "Atlas/A",
        "Atlas/L",
        "Atlas/X",
        "Atlas/Y",
        "Atlas/new-slot",
        "Atlas/select-rider",
        "Atlas/boneco-em-uso",
        "Atlas/atlasobjetivos",
        "Atlas/feedback",
        "Atlas/box-owned",
        "Atlas/chack",


        "Atlas/btn-som-on",
        "Atlas/btn-som-off",

    };


    static List<Sprite> sprites = new List<Sprite>();
    static List<string> spritesName = new List<string>();

    static Dictionary<string, Sprite> spritesDict = new Dictionary<string, Sprite>();

    private static EstEditor instance;

    void Awake()
    {
        // An existing instance means the sprites are already loaded, so this copy removes itself.
        if (EstEditor.instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
            // Only the dictionary is rebuilt here. The sprites and spritesName lists keep growing
            // with each load.
            spritesDict = new Dictionary<string, Sprite>();
            for (int i = 0; i < imagesForLoad.Length; i++)
            {
                AddToSprites(i);
            }


        }
    }

    void Start()
    {

  
        
    }
    void AddToSprites(int indice)
    {
      
            Sprite[] a = Resources.LoadAll<Sprite>(imagesForLoad[indice]);

            for (int i = 0; i < a.Length; i++)
            {
                sprites.Add(a[i]);
                spritesName.Add(a[i].name);
                // Add throws on a duplicate name, which ends the load partway. Each sprite name
                // must be unique across all atlases.
                spritesDict.Add(a[i].name, a[i]);
            }
      
    }

    public static Sprite getSprite(string nome)
    {
        Sprite r;


        try
        {
            // A missing key throws and is caught below, so callers get null instead.
            r = spritesDict[nome];
        }
        catch (Exception e)
        {
            Debug.Log("Sprite Error : " + e);
            r = null;
        }
        return r;

    }





    // Update is called once per frame
    void Update()
    {
    }
}
