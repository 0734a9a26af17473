// Stand-in for the device's ad network: always ready, plays no video (a shown ad finishes at once).
using System;
using UnityEngine;

namespace Ads
{
    public static class AdNetwork
    {
        public static bool IsReady(string p_placement)
        {
            return true;
        }

        public static void Show(string p_placement, Action<bool> p_onFinish)
        {
            Debug.Log("[ad] " + p_placement);
            p_onFinish(true);
        }
    }
}
