/// <summary>
/// Declares no fields or members, so its instances carry no data.
/// </summary>
public class ShopBookItem
{
}
