/*
 * Click handlers for store sprites, each driven by the sprite's name. They choose a character to
 * buy, start a pack purchase through the Soomla store, and place a character into the first empty
 * slot.
 */
using UnityEngine;

public class select : MonoBehaviour
{
	void selecionar()
	{
		string sp = gameObject.GetComponent<SpriteRenderer>().sprite.name;	

		MainMenu.instance.selectedStoreCharacter = sp;

		// The part after the first underscore is the price index; for example, "bonecos_3" reads
		// personagemPrice[3].
		string[] spArray = sp.Split('_');

		if (Mananger.personagemPrice[int.Parse(spArray[1])] > Mananger.moedas)
		{
			// During the tutorial this returns before the price, the selected object and the
			// tutorial step are updated.
			if (Tutorial.instance.intutorial) return;
			Debug.Log("passouaqui");
			MainMenu.instance.boxMessageCreate("You don´t have enough coins.", 1);
		}
		else
		{
			MainMenu.instance.payGadgets(""); 
			MainMenu.instance.boxMessageCreate("", 2);	
			MainMenu.instance.buyTemp = sp;
			MainMenu.instance.buyTempobj = gameObject;
		}
		
		MainMenu.instance.playerPrice = Mananger.personagemPrice[int.Parse(spArray[1])];
		
		MainMenu.instance.selectedStoreObj = transform.parent.gameObject;
		MainMenu.instance.boxMENSAGEM.transform.FindChild("price").GetComponent<tk2dTextMesh>().text = "" + MainMenu.instance.playerPrice;
		
		if (PlayerPrefs.GetInt ("inTutorial") == 2)
		{
			Tutorial.instance.step2();
		}
	}
	
	void comprar ()
	{
		string sp = gameObject.GetComponent<SpriteRenderer>().sprite.name;	
		
		if (sp == "bonecos_-3")
		{
			Soomla.Store.StoreInventory.BuyItem("packgalaxy");
			Analytic.instance.LogEvent("ClickPack", "packgalaxy");
		}
		else if (sp == "bonecos_-2")
		{
			Soomla.Store.StoreInventory.BuyItem("packhero");			
			Analytic.instance.LogEvent("ClickPack", "packhero");
		}
		else if (sp == "bonecos_-1")
		{
			Soomla.Store.StoreInventory.BuyItem("packcircus");
			Analytic.instance.LogEvent("ClickPack", "packcircus");
		}
	}
	
	public void selectSlot()
	{
		string sp = gameObject.GetComponent<SpriteRenderer>().sprite.name;

			if (MainMenu.instance.verificarSlot(sp)) return;

			for(int k = 0; k < MainMenu.instance.slotObjs.Count; k ++)
			{
				// A slot showing the select-rider sprite is empty; the first one found takes the
				// character, and its name is saved under slotPlayerName plus the slot index.
				if (MainMenu.instance.slotObjs[k].GetComponent<SpriteRenderer>().sprite.name == "select-rider")
				{
					gameObject.transform.parent.gameObject.SendMessage("trocar", 3);
					PlayerPrefs.SetString("slotPlayerName" +k, sp);
				
					MainMenu.instance.setSlot(MainMenu.instance.slotObjs[k], sp);
					
					Debug.Log ("selectSlot2");
					break;
				}

				// The message appears only after the last slot has been checked without a match;
				// with no slots at all, nothing is shown.
				if (k == MainMenu.instance.slotObjs.Count - 1)
				{
						MainMenu.instance.boxMessageCreate("Slots Insuficiently", 1);
				}
			}
	}
}
