/*
 * Plain story page. It fades T_STORY_GROZA up on open but does not silence it on close, so the
 * theme carries over into the following page.
 */
using UnityEngine;

public class Scene_12_Page_1 : BasePage
{
    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void PreparePage()
    {
        base.PreparePage();
    }

    protected override void State_Open_Enter()
    {
        base.State_Open_Enter();
        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_GROZA, 2f);
    }

    protected override void State_Closing_Enter()
    {
        base.State_Closing_Enter();
    }
}
