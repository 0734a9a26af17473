/// <summary>
/// Event payloads for NotificationSystem, which picks the handler by the event's exact type, so the
/// empty classes carry meaning by their type alone.
/// </summary>
public class NewSkinEvent
{
    public SkinUnlockType m_type;
    /// <summary>
    /// A skin id, matched against SkinSetting.m_id.
    /// </summary>
    public int m_skin;

    public NewSkinEvent(SkinUnlockType p_type, int p_skin)
    {
        m_type = p_type;
        m_skin = p_skin;
    }
}

public class SkinSelectionEvent
{
    public SkinSetting m_setting;
    public bool m_loadScene;

    public SkinSelectionEvent(SkinSetting p_setting, bool p_loadScene)
    {
        m_setting = p_setting;
        m_loadScene = p_loadScene;
    }
}

public class DisplayCollectionEvent
{
}

public class CurrencyUpdateEvent
{
}

public class CaptureEvent
{
    public BoidFlocking m_boid;

    public CaptureEvent(BoidFlocking p_boid)
    {
        m_boid = p_boid;
    }
}
