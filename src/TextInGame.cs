/// <summary>
/// The interface texts, in English. Names ending in _uc are upper case; _2line is split over two
/// lines.
/// </summary>
public class TextInGame
{
	/// <summary>
	/// Plain instance fields rather than constants, so each text can be replaced at run time; the
	/// initialisers are the English defaults.
	/// </summary>
	public string pause_uc = "PAUSE";
	public string quit_uc = "QUIT";
	public string continue_uc = "CONTINUE";

	public string quit_title_uc = "QUIT GAME";
	public string do_you_quit = "Do you want to quit the game?";
	public string cancel_uc = "CANCEL";
	public string ok = "OK";

	/// <summary>
	/// Same word twice: on one line here, broken over two in the next field.
	/// </summary>
	public string upgrade_uc_1line = "UPGRADE";
	/// <summary>
	/// The line break puts UP above GRADE.
	/// </summary>
	public string upgrade_uc_2line = "UP\nGRADE";
	public string purchase_uc = "PURCHASE";
	public string do_you_buy = "Do you want to buy this weapon?";
	public string back_uc = "BACK";
	public string accept_uc = "ACCEPT";
	public string not_enough_money = "Not enough money!";
	public string already_max_level = "This weapon is already at the highest level!";

	/// <summary>
	/// Display names of the weapons.
	/// </summary>
	public string pistol = "Pistol";
	public string machinegun = "Machine Gun";
	public string shotgun = "Shotgun";
	public string grenade = "Grenade";
	public string bow = "Bow";
	public string rocket = "Rocket";
	public string knife = "Knife";
	public string sniper = "Sniper";
	public string chainsaw = "Chainsaw";
	public string shuriken = "Shuriken";
	public string katana = "Katana";
	public string framethrower = "Flamethrower";
	public string supportbombing = "Support Bombing";
}
