/*
 * Removes this object from the scene unless the user owns skin 33, so its display only exists for
 * owners of that skin.
 */
using UnityEngine;

public class DoubleCurrencyDisplay : MonoBehaviour
{

	void Awake()
	{
		if (!Obdevel.Game.User.m_skins.Contains(33))
		{
			Destroy(gameObject);
		}
	}
}
