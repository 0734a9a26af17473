/*
 * Carries no data; publishing it only signals that a skin was shared.
 */
using UnityEngine;

public class ShareSkinEvent
{
    public ShareSkinEvent()
    {
    }
}
