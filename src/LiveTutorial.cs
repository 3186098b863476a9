/// <summary>
/// Per-run state for one TutorialItem: active flag, repeats left, list index.
/// </summary>
public class LiveTutorial
{
    public TutorialItem m_item;
    public bool m_active;
    public int m_repeatCount;
    public int m_id;
}
