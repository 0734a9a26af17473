/*
 * Two empty marker classes that serve as event types: publishing either one signals a gift claim
 * or a gift reminder.
 */
using UnityEngine;

public class ClaimGiftEvent
{
	
}

public class ReminderGiftEvent
{
	
}
