/// <summary>
/// The power-up a rider has on: none, double coins or the magnet that pulls coins in.
/// </summary>
public enum PowerUp {
	Nenhum,
	Dobro,
	Magneto
}
