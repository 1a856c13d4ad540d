using UnityEngine;

namespace ru.evrevex.resources {

	// Достижение: название, описание и отметка о получении, хранимая в PlayerPrefs
	public class Achiev {

		public Achiev(string name, string description) {
			Name = name;
			Description = description;
		}

		public string Name { get; private set; }

		public string Description { get; private set; }

		public bool Earned {
			get { return PlayerPrefs.GetInt("achie_" + Name, 0) == 1; }
			set {
				PlayerPrefs.SetInt("achie_" + Name, value ? 1 : 0);
				PlayerPrefs.Save();
			}
		}
	}
}
