/*
 * Event object that carries a text label for the source of a product purchase.
 */
using UnityEngine;

public class BuyProductEvent
{
	public string m_source;

	/// <summary>
	/// Stores the given source string unchanged.
	/// </summary>
	public BuyProductEvent(string p_source)
	{
		m_source = p_source;
	}
}
