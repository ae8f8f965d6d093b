/// <summary>
/// The shop's lists, in the order of ClickOnMe's Tab, ShopTabButtons, LoadedCart and
/// IsConsumableItem.
/// </summary>
public enum ShopItem
{
	Weapons,
	Guns,
	Accessory,
	PowerUps,
	Bank
}
