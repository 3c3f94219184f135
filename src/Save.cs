using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

/// <summary>
/// Loads level JSONs in shuffled order, spawns their coins and cannons to the right of the existing
/// ones, and in the editor writes level files under Application.dataPath/fases.
/// </summary>
public class Save : MonoBehaviour {

    private int fasenum;
    private int faseMax;

 

    private string pathPadrao = string.Empty;

    public static Save instance = null;

    private int maxFases = 38;

    private string[] fases = new string[0];
    /// <summary>
    /// Index of the next entry of fases to load. It wraps to 0 after maxFases loads.
    /// </summary>
    private int randomFaseAtual; // controle da proxima fase
    /// <summary>
    /// Holds the file x of the last barrel from the most recent load, without the placement offset.
    /// </summary>
    private static float lastX;

    // Use this for initialization
    void Start()
    {
        instance = this;
        pathPadrao = Application.dataPath;

        //montamos um array com resource files para pegar depois sem repeticoes todas as fases entram e viram outras
        fases = new string[maxFases];
        // Entries are "0" to "37", giving resource names fases/fase0 to fases/fase37. maxFases
        // must match the number of bundled level files.
        for (int u = 0; u < maxFases; u++)
        {
            fases[u] = string.Empty + u;
        }
        //chamamos o embaralha(metodo que criamos mais abaixo)
        reshuffle(fases);
        // Load reads fases[randomFaseAtual], so it must run after the shuffle.
        Load();
    }
    // o metodo a cima chamado aqui embaralha cada index do texto depois aparee " carregaJSONs()"
    private void reshuffle(string[] texts)
    {
        // Random.Range(int, int) excludes its upper bound, so r lies in [t, Length - 1]. This
        // gives an unbiased shuffle, and r == t just leaves the entry in place.
        for (int t = 0; t < texts.Length; t++)
        {
            string tmp = texts[t];
            int r = UnityEngine.Random.Range(t, texts.Length);
            texts[t] = texts[r];
            texts[r] = tmp;
        }
    }

    //pega os json das fases
    public Dictionary<string, object> CarregaJSONs() // adiciona o "randomFaseAtual" e adiciona 1("randomFaseAtual++") e se essa variavel for igual o maximo de fase embaralha o array de novo depois coloca randomFaseAtual = 0; ou seja no inicio randomFaseAtual = 0 depois ele pega o index 0 e transforma o randomFaseAtual em 1 quando ele achar 38 que é o maximo das fases
    {
        Debug.Log("errooooooooooooo" + fases[randomFaseAtual]);
        TextAsset bindata = (TextAsset)Resources.Load("fases/fase" + fases[randomFaseAtual], typeof(TextAsset));
        // The index advances before the wrap check, so all 38 entries are used once per pass. The
        // same level can still come last in one pass and first in the next.
        randomFaseAtual++;
        if (randomFaseAtual == maxFases)
        {
            reshuffle(fases);
            randomFaseAtual = 0;
        }
        return Json.Deserialize(bindata.text) as Dictionary<string, object>;
    }
    // pega json  das fases para salvar
    public Dictionary<string, object> CarregaJSONs2()
    {
        // Both branches end with the file for fasenum holding the text of the "fases" resource, so
        // the returned dictionary always starts from that template.
        if (!File.Exists(pathPadrao + "/fases/fase" + fasenum + ".txt"))
        {
            TextAsset bindata = (TextAsset)Resources.Load("fases", typeof(TextAsset));

            // The directory is only needed in this branch, since in the other the file already
            // exists.
            if (!Directory.Exists(pathPadrao + "/fases"))
            {
                Directory.CreateDirectory(pathPadrao + "/fases");
            }
            File.WriteAllText(pathPadrao + "/fases/fase" + fasenum + ".txt", bindata.text);
              
        }
        else
        {

            File.Delete(pathPadrao + "/fases/fase" + fasenum + ".txt");
            TextAsset bindata = (TextAsset)Resources.Load("fases", typeof(TextAsset));

            File.WriteAllText(pathPadrao + "/fases/fase" + fasenum + ".txt", bindata.text);
        }




        return Json.Deserialize(File.ReadAllText(pathPadrao + "/fases/fase" + fasenum + ".txt")) as Dictionary<string, object>;
    }

    //metodo pra poder salvar o json , aqui no caso sobreescrevendo o que tem no arquivo
    public void SalvaJSON(string json)
    {
        // Write errors are only logged, and the caller gets no signal.
        try
        {
            File.WriteAllText(pathPadrao + "/fases/fase" + fasenum+ ".txt", json);
        }
        catch
        {
            Debug.Log("ao salvar deu merda");
        }
    }

    /// <summary>
    /// Order matters: old coins are trimmed, then old cannons, then the x offset is taken from what
    /// remains, then the new coins and barrels are spawned.
    /// </summary>
    public void Load()
    {


        Dictionary<string, object> fase = CarregaJSONs();
        List<object> lstBlocos = fase["moedas"] as List<object>;
        List<object> barril = fase["barril"] as List<object>;

        //limpando as moedas pegas
        if (Mananger.prevLoadMoedas > 0)
        {
            // prevLoadMoedas is the coin count taken before the previous batch was added, so this
            // removes only coins older than that batch. A coin that moeda already destroyed
            // compares equal to null in Unity, so only its list entry goes.
            for (int j = 0; j < Mananger.prevLoadMoedas; j++)
            {
                if (Mananger.moedasObj[0] != null)
                    Destroy(Mananger.moedasObj[0]);

                Mananger.moedasObj.RemoveAt(0);
            }
        }


        //limpando os barris ja passados 
        if (Mananger.prevLoad - 1 > 0) //remover o ultimo porque pode ser que o player tenha pego esse e ainda não tenha passado
        {
            // faseAdd counts every cannon removed so far, which keeps faseAdd + index a global
            // cannon number across loads. For example, prevLoad 5 removes 4 cannons and adds 4 to
            // faseAdd.
            Mananger.faseAdd += Mananger.prevLoad - 1;
            for (int j = 0; j < Mananger.prevLoad - 1; j++)
            {
                Destroy(Mananger.cannons[0]);
                Mananger.cannons.RemoveAt(0);
            }


            //compatibilizar posições dos canons

            for (int i = 0; i < Mananger.cannons.Count; i++)
            {

                // Each remaining Barrel receives the same count that their list positions just
                // shifted by.
                Mananger.cannons[i].GetComponentInChildren<Barrel>().menos((Mananger.prevLoad - 1));

            }

        }
        //carregar barris
        float lastPosition = 0;

        // With no cannons left, the offset stays 0 and the level keeps its file coordinates.
        if (Mananger.cannons.Count > 0)
        {
            float bigX = 0;

            for (int i = 0; i < Mananger.cannons.Count; i++)
            {
                float x = Mananger.cannons[i].transform.FindChild("suporte1").FindChild("canon0").GetComponent<Barrel>().lastPosition.x;
                if (x > bigX)
                    bigX = x;
            }

            // The new level starts 250 units past bigX. For example, bigX 1200 gives 1450, so a
            // coin at file x 30 lands at 1480.
            lastPosition = bigX + 250;

        }

        //carregar as moedas
        Mananger.prevLoadMoedas = Mananger.moedasObj.Count;
        for (int j = 0; j < lstBlocos.Count; j++)
        {
            Dictionary<string, object> tam = lstBlocos[j] as Dictionary<string, object>;
            Vector3 pos = new Vector3(float.Parse(tam["x"].ToString()) + lastPosition, float.Parse(tam["y"].ToString()), 0);
            // Coin types with no prefab are skipped and never enter moedasObj.
            if (Resources.Load("Prefabs/moeda" + tam["tipo"].ToString()) == null)
            {
                continue;
            }
            GameObject bg = Instantiate(Resources.Load("Prefabs/moeda" + tam["tipo"].ToString()), pos, Quaternion.identity) as GameObject;
            Mananger.moedasObj.Add(bg);

            // For type 7, the sprite comes from GalaxyL at the index equal to the current Galaxy
            // count.
            if (tam["tipo"].ToString() == "7")
            {
                bg.GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite(Mananger.instance.GalaxyL[Mananger.instance.Galaxy.Count]);
                bg.name = "letraNew";
                bg.tag = "letra";

            }
            if (tam["tipo"].ToString() == "5")
            {
                bg.transform.localEulerAngles = new Vector3(0, 0, 90);

            }
        }

        // This is the count before this batch, so the next Load removes all earlier cannons but
        // the last one.
        Mananger.prevLoad = Mananger.cannons.Count;
        Mananger.nextLoad = Mananger.cannons.Count;
        for (int j = 0; j < barril.Count; j++)
        {
            Dictionary<string, object> tam = barril[j] as Dictionary<string, object>;
            // Barrels sit 40 units below their file y.
            Vector3 pos = new Vector3(float.Parse(tam["x"].ToString()) + lastPosition, float.Parse(tam["y"].ToString()) - 40, 0);
            GameObject bg = Instantiate(Resources.Load("Prefabs/barrel" + tam["tipo"].ToString()), pos, Quaternion.identity) as GameObject;
            if (j == barril.Count - 1)
            {
                lastX = float.Parse(tam["x"].ToString());
                Debug.Log("lastX" + lastX);
            }

            // Every barrel entry needs "animation", "rot" and "direction". Indexing a missing key
            // throws KeyNotFoundException.
            if (tam["animation"].ToString() != string.Empty)
            {
                Debug.Log(tam["animation"].ToString());
                if (tam["animation"].ToString() == "Vertical")
                {
                    bg.AddComponent<Vertical>();
                }

                if (tam["animation"].ToString() == "Horizontal")
                {
                    bg.AddComponent<Horizontal>();
                    if (tam.ContainsKey("horizontalX"))
                    {

                        Debug.Log("Horizontal : " + tam["horizontalX"].ToString());
                        // horizontalX gets the same offset as the barrel. Without the key,
                        // Horizontal keeps its own x.
                        bg.GetComponent<Horizontal>().x = float.Parse(tam["horizontalX"].ToString()) + lastPosition;

                    }
                    bg.GetComponent<Horizontal>().play();
                }
            }

            Transform[] childrens = bg.GetComponentsInChildren<Transform>();
            for (int k = 0; k < childrens.Length; k++)
            {
                //pega o que mais interessa , aqui no caso canon
                if (childrens[k].name == "canon0")
                {
                    //muda as variaveis para escrever qual rotação quando instanciar ele
                    childrens[k].localEulerAngles = new Vector3(0, 0, float.Parse(tam["rot"].ToString()));
                    // This is set before the Add below, so it equals the index this barrel will
                    // take in cannons.
                    childrens[k].GetComponent<Barrel>().BarrelNum = Mananger.cannons.Count;
                    if (tam["animation"].ToString() != string.Empty)
                    {
                        childrens[k].GetComponent<Barrel>().canRotate = false;
                        childrens[k].GetComponent<Barrel>().ani = tam["animation"].ToString();
                        // targetrot is only set when "targrot" is present and not "0".
                        if (tam.ContainsKey("targrot") && tam["targrot"].ToString() != "0")
                        {
                            childrens[k].GetComponent<Barrel>().targetrot = float.Parse(tam["targrot"].ToString());

                        }

                    }
                    // Any other direction value leaves inverted at the prefab default.
                    if (tam["direction"].ToString() == "0")
                    {
                        Debug.Log("inverter");
                        childrens[k].GetComponent<Barrel>().inverted = false;
                    }
                    //carrega cada personagem em cima do canhão que era do player    
                    if (Ranking.instance.hightScorePosition.ContainsKey(Mananger.faseAdd + Mananger.cannons.Count))
                    {
                        GameObject jogador = Instantiate(Resources.Load("Prefabs/boxjogador"), childrens[k].position, Quaternion.identity) as GameObject;
                        // The box is shown as owned once the player's score exceeds this global
                        // cannon number.
                        if (Mananger.score > Mananger.faseAdd + Mananger.cannons.Count)
                        {
                            jogador.GetComponent<SpriteRenderer>().sprite = EstEditor.getSprite("box-owned");
                            jogador.transform.FindChild("owned").GetComponent<SpriteRenderer>().enabled = true;

                        }
                        // With no parent yet, this offset is in world units. Setting parent
                        // afterwards keeps that world position.
                        jogador.transform.localPosition = new Vector3(jogador.transform.localPosition.x + 2, jogador.transform.localPosition.y - 150, 0);
                        jogador.transform.parent = childrens[k].parent;
                        jogador.transform.Find("imageProfile").gameObject.GetComponent<SpriteRenderer>().sprite = Ranking.instance.hightScorePosition[Mananger.faseAdd + Mananger.cannons.Count].Image;
                    }

                }
            }

            Mananger.cannons.Add(bg);
            // The collider is 75 by 124, raised by 62 (half its height) so its bottom sits at the
            // pivot.
            bg.GetComponentInChildren<BoxCollider2D>().center = new Vector2(0, 62);
            bg.GetComponentInChildren<BoxCollider2D>().size = new Vector2(75, 124);

        }

    }


    /*atualiza os dados do mapa */
    public void AddFase()
    {
        // Destroy is deferred to the end of the frame.
        GameObject[] coins = GameObject.FindGameObjectsWithTag("coin");
        GameObject[] Bs = GameObject.FindGameObjectsWithTag("barrel");

        for (int i = 0; i < coins.Length; i++)
        {
            Destroy(coins[i]);

        }

        for (int i = 0; i < Bs.Length; i++)
        {
            Destroy(Bs[i]);
        }



        // faseMax is both the number of levels and the newest index. The label shows "N de N".
        faseMax++;
        fasenum = faseMax;
        //muda o nome do UI da fase
        GameObject.Find("fases_text").GetComponent<UnityEngine.UI.Text>().text = fasenum + " de " + faseMax;
    }

    /// <summary>
    /// a == 1 moves forward and a == 0 moves back, clamped to [0, faseMax]. Other values only clear
    /// and reload.
    /// </summary>
    public void nextFase(int a)
    {
        GameObject[] coins = GameObject.FindGameObjectsWithTag("coin");
        GameObject[] Bs = GameObject.FindGameObjectsWithTag("barrel");

        for (int i = 0; i < coins.Length; i++)
        {
            Destroy(coins[i]);

        }

        for (int i = 0; i < Bs.Length; i++)
        {
            Destroy(Bs[i]);

        }
        //caso o que passar seja 1 , ele irá adicionar o fase num , como no passo a cima
        if (a == 1 && fasenum < faseMax)
        {
            fasenum++;

        }
        //caso o que passar seja 0 , ele irá diminuir o fase num , 
        if (a == 0 && fasenum > 0)
        {
            fasenum--;
        }
        // atualiza o text da fase 
        GameObject.Find("fases_text").GetComponent<UnityEngine.UI.Text>().text = fasenum + " de " + faseMax;


        // The destroyed coins and barrels leave the lists, so Load places the level afresh.
        Mananger.moedasObj.Clear();
        Mananger.cannons.Clear();
        Mananger.prevLoad = Mananger.prevLoadMoedas = 0;
        // Load runs 0.1 s later, after the Destroy calls above have taken effect.
        setTimeout(delegate ()
        {
            Load();
        }, .1f);
    }
    /// <summary>
    /// Coin entries get only x and y, and barrel entries get x, y and rot. Every tagged object in
    /// the scene is written.
    /// </summary>
    public void Salvar()
    {
        GameObject[] coins = GameObject.FindGameObjectsWithTag("coin");
        GameObject[] Bs = GameObject.FindGameObjectsWithTag("barrel");

        Debug.Log(coins.Length);
        Dictionary<string, object> fase = CarregaJSONs2();
        if (fase == null)
            return;
        List<object> lstBlocos = fase["moedas"] as List<object>;
        List<object> barril = fase["barril"] as List<object>;

        for (int i = 0; i < coins.Length; i++)
        {
            Dictionary<string, object> fase2 = new Dictionary<string, object>();
            fase2["x"] = coins[i].transform.position.x;
            fase2["y"] = coins[i].transform.position.y;

            lstBlocos.Add(fase2);
        }
        for (int i = 0; i < Bs.Length; i++)
        {
            Dictionary<string, object> fase2 = new Dictionary<string, object>();
            fase2["x"] = Bs[i].transform.position.x;
            fase2["y"] = Bs[i].transform.position.y;
            fase2["rot"] = Bs[i].transform.eulerAngles.z;

            barril.Add(fase2);
        }
        //remove as posições iniciais no array (pq ele vem vazio)
        lstBlocos.RemoveAt(0);
        // Both lists need at least one entry, because RemoveAt(0) on an empty list throws
        // ArgumentOutOfRangeException.
        barril.RemoveAt(0);

        //manipula os json
        fase["moedas"] = lstBlocos;
        fase["barril"] = barril;

        //salva os json no arquivo
        SalvaJSON(Json.Serialize(fase));

    }

    /*-------------------------------------------------------------------------------------------*/
    public void setTimeout(System.Action a, float tempo)
    {
        StartCoroutine(SETTIMEOUT(a, tempo));
    }

    /// <summary>
    /// WaitForSeconds uses scaled time, so a time scale of 0 stalls it. If this component is
    /// disabled or destroyed first, the action never runs.
    /// </summary>
    public IEnumerator SETTIMEOUT(System.Action a, float tempo)
    {
        yield return new WaitForSeconds(tempo);
        a();
    }
 
}
