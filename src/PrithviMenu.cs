/// <summary>
/// Prithvi menu.
/// Defines where prithvi elements will appear in menus.
/// </summary>
public class PrithviMenu
{
	/// <summary>
	/// Menu paths end with a slash so item names can be added directly.
	/// </summary>
	public const string RootMenu 		= "Prithvi/";
	public const string NoiseModules 	= "Prithvi/Noise/";
}
