using UnityEngine;

// Уровень: места зданий и их владельцы; первая кнопка уровня (земля) снимает выделение
public class Level : MonoBehaviour {

	public int N;

	public LevelHelp help;

	public GameObject PlayerCastle;
	public GameObject EnemyCastle;
	public GameObject[] Villages;
	public GameObject Fort;
	public GameObject GoldMine;
	public GameObject Academy;
	public GameObject PlayerFortSource;
	public GameObject EnemyFortSource;
}
