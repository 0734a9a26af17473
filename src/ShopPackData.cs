/*
 * Serializable shop pack entry with an id and an amount, listed in GameData's pack list.
 */
using System;
using UnityEngine;

[Serializable]
public class ShopPackData
{
	public string m_id;
	public int m_amount;
}
