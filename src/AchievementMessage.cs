using UnityEngine;

// Сообщение о полученном достижении
public class AchievementMessage : GameComponentBase {
}
