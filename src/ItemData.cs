
/// <summary>
/// Enumerates jewel purchase kinds, payment currencies and battle item codes, all with explicit
/// numeric values.
/// </summary>
public enum BuyJewelType
{
    Normal = 0,        //通常購入
    DiamondShop = 1,    //ダイヤ交換所
    SpotDiamond = 2,    //ダイヤ交換所（限定）
    ItemPack = 3,       //アイテムパック
    LimitTimeItemPack = 4, //期間限定パック
    ItemBox = 5, //アイテムボックスの購入
}
/// <summary>
/// Starts at 1, so the default 0 matches no currency.
/// </summary>
public enum BuyMoneyType
{
	Diamond = 1, //設計書参照
	Cherry = 2,
    FriendPoint = 3,
    Clover = 4,
    Wing = 5,
}
/// <summary>
/// Codes are grouped by tens: 0 to 5, 10 to 15, 20 to 25.
/// </summary>
public enum EBattleItem
{
    eClover = 0,
    eCherry = 1,
    eDiamond = 2,
    eSummon1 = 3,
    eSummon2 = 4,
    eSummon3 = 5,
    eItemReady1 = 10,
    eItemReady2 = 11,
    eItemReady3 = 12,
    eItemReady4 = 13,
    eItemReady5 = 14,
    eItemReady6 = 15,
    eItemGame1 = 20,
    eItemGame2 = 21,
    eItemGame3 = 22,
    eItemGame4 = 23,
    eItemGame5 = 24,
    eItemGame6 = 25,
}
