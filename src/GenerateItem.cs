/*
 * Spawns m_number copies of a UI prefab at random points within m_radius of an anchor. A coroutine
 * spreads the spawning over time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GenerateItem : MonoBehaviour
{

	public GameObject m_item;
	public Transform m_parent;
	public RectTransform m_transform;
	public float m_radius;
	public int m_number;

	public void Generate()
	{
		StartCoroutine(CoroutineGeneration());
	}

	public IEnumerator CoroutineGeneration()
	{
		for (int i = 0; i < m_number; i++)
		{
			// A 0.1 s pause comes before each batch of 10, including the first. For example, 25
			// items wait three times: before items 0, 10 and 20.
			if ((i % 10) == 0)
			{
				yield return new WaitForSeconds(0.1f);
			}

			GameObject item = Instantiate(m_item, m_parent);
			// insideUnitCircle scaled by m_radius keeps each item within that distance of the
			// anchor position.
			item.GetComponent<RectTransform>().anchoredPosition = m_transform.anchoredPosition + UnityEngine.Random.insideUnitCircle * m_radius;
		}
	}
}
