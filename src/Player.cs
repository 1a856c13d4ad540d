using System.Collections.Generic;

// Сторона в уровне: золото, здания и войска в пути
public class Player {

	public Owner Owner;

	public int Gold;

	public float goldTimer;

	public float GoldGenerationSpeed;

	public List<BuildingBase> Buildings;

	public List<Troops> Troops;

	// Множитель скорости войск от академии
	public float Tms_mod = 1;
}
