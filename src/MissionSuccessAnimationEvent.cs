using UnityEngine;

/// <summary>
/// Empty class that serves as an event type for a mission-success animation.
/// </summary>
public class MissionSuccessAnimationEvent
{
	
}
