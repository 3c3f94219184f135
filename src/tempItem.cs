/*
 * Plain holder for a position, coin, token and letter counts, and a type.
 */
using UnityEngine;

class tempItem
{
	public Vector3 position;
	public int moedas;
	public int tokens;
	public int letras;
	public string tipo = "";
}
