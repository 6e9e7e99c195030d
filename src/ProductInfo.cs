/*
 * Serializable store records, each list response carrying ret. Product info has a numeric price
 * and a display price string. Gem shop entries keep paid and free gem counts in separate fields.
 * The id records pair a productId with a display price. The order result carries an orderId string
 * with pjewel and frjewel values.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 商品情報データ
/// </summary>
[Serializable]
public class ProtocolProductInfo
{
	public int price;
	public string displayPrice;
	public string productId;
}

/// <summary>
/// 商品情報結果プロトコル
/// </summary>
[Serializable]
public class ProtocolProductsInfo
{
	public int ret;
	public List<ProtocolProductInfo> data;
}

/// <summary>
/// ジェムショップ商品情報データ
/// </summary>
[Serializable]
public class ProtocolGemShopProductInfo
{
	public string productId;
	public int gemCount;
	public int freeGemCount;
	public string displayPrice;
}

/// <summary>
/// ジェムショップ商品情報結果プロトコル
/// </summary>
[Serializable]
public class ProtocolGemShopProductsInfo
{
	public int ret;
	public List<ProtocolGemShopProductInfo> data;
}

/// <summary>
/// 商品ID情報データ
/// </summary>
[Serializable]
public class ProtocolProductId
{
	public string productId;
	public string displayPrice;
}

/// <summary>
/// 商品ID情報結果プロトコル
/// </summary>
[Serializable]
public class ProtocolProductIds
{
	public int ret;
	public List<ProtocolProductId> data;
}

/// <summary>
/// 購入ID情報結果プロトコル
/// </summary>
[Serializable]
public class ProtocolOrderId
{
	public int ret;
	public string orderId;
	public int pjewel;
	public int frjewel;
}
