/*
 * Holds two SkinSetting references as inspector data; it has no behaviour.
 */
using UnityEngine;
using static Obdevel.Game;

public class FishAnimation : MonoBehaviour
{
    public SkinSetting m_base;
    public SkinSetting m_data;
}
