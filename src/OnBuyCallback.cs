/// <summary>
/// What BuyDialog runs when buy is pressed with enough descendants.
/// </summary>
public delegate void OnBuyCallback ();
