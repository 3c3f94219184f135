using UnityEngine;

/// <summary>
/// A shop card. "trocar" shows its state: 0 not bought (the buy button), 1 bought (the character can be
/// tapped into a rider slot), 2 a coin pack (the pack's button), 3 in a rider slot.
/// </summary>
public class casinha : MonoBehaviour
{
	void trocar(int estado)
	{
		transform.FindChild("BT1").gameObject.SetActive(estado == 0);
		transform.FindChild("BT2").gameObject.SetActive(estado == 2);
		transform.FindChild("BONECO").GetComponent<tk2dButton>().enabled = estado == 1;
	}
}
