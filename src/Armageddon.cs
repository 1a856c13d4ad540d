using System;
using UnityEngine;

// Эффект заклинания Армагеддон
public class Armageddon : MonoBehaviour {

	public void GoArmageddon(Action callBack) {
	}

	public void Pause(bool pause) {
	}
}
