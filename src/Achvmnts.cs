/*
 * Holds each achievement as a static name-and-description pair whose Earned flag is read and set
 * by other classes. All lists them in display order.
 */
using ru.evrevex.resources;

// Достижения игры
public static class Achvmnts {

	/// <summary>
	/// AchievementMessage looks an achievement up by its Name, so the names must stay unique.
	/// </summary>
	public static readonly Achiev Hrglss = new Achiev("Hourglass", "Win level 12 within three minutes");
	public static readonly Achiev LnlyStar = new Achiev("Lonely Star", "Earn 12 stars on a page of levels");
	public static readonly Achiev SweetCpl = new Achiev("Sweet Couple", "Earn 24 stars on a page of levels");
	public static readonly Achiev TeamAllStrs = new Achiev("Team of All Stars", "Earn 36 stars on a page of levels");
	public static readonly Achiev NbdsPrpty = new Achiev("Nobody's Property", "Win while a building is still neutral");
	public static readonly Achiev Cptrd = new Achiev("Captured", "Capture the enemy castle");
	public static readonly Achiev DiligSchol = new Achiev("Diligent Scholar", "Upgrade an academy");
	public static readonly Achiev Firmwimg = new Achiev("Firm Wing", "See your academy turn neutral three times");
	public static readonly Achiev UnapFort = new Achiev("Unapproachable Fort", "Get three reinforcements from a fort");
	public static readonly Achiev CityMngr = new Achiev("City Manager", "Raise both levels of your castle to 6");
	public static readonly Achiev AncntKnow = new Achiev("Ancient Knowledge", "Raise an academy to level 6");
	/// <summary>
	/// AchievementsScreen pairs its i-th text with the i-th entry of All, and Layout builds one
	/// text per entry, so the order of All is the order shown.
	/// </summary>
	public static readonly Achiev Fight = new Achiev("Fight", "Win a fight on the road");

	// Все достижения по порядку
	public static readonly Achiev[] All = { Hrglss, LnlyStar, SweetCpl, TeamAllStrs, NbdsPrpty, Cptrd, DiligSchol, Firmwimg, UnapFort, CityMngr, AncntKnow, Fight };
}
