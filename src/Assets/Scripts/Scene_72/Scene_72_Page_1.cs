/*
 * Fades the T_STORY_CHILLOUT and T_STORY_POCIAG themes up when the page opens and out after
 * closeDuration when it closes. It also scrolls a background material's texture sideways each
 * frame.
 */
using UnityEngine;


public class Scene_72_Page_1 : BasePage {

    protected override void Awake() {
        base.Awake();
    }

    protected override void Start() {
        base.Start();
    }

    protected override void PreparePage() {
        base.PreparePage();
    }

    protected override void State_Load_Enter() {
        base.State_Load_Enter();
    }

    protected override void State_Open_Enter() {
        base.State_Open_Enter();

        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_CHILLOUT, 2.0f);
        SndManager.Instance.ThemeTurnUp(SndManager.THEME_TYPE.T_STORY_POCIAG, 2.0f);
    }

    protected override void State_Closing_Enter() {
        base.State_Closing_Enter();

        InvokeAfterTime(closeDuration,
                () => {
                    SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_CHILLOUT, 2.0f);
                    SndManager.Instance.ThemeSilence(SndManager.THEME_TYPE.T_STORY_POCIAG, 2.0f);
                });
    }
    public Vector2 moveSpeed = Vector2.right;
    public Material bgMat;

    /// <summary>
    /// The offset advances by moveSpeed times frame time, one unit per second on x by default, and
    /// x wraps with Mathf.Repeat. At 60 fps an x of 0.99 becomes about 0.007. bgMat must be
    /// assigned or this line throws every frame.
    /// </summary>
    protected override void Update() {
        base.Update();

        Vector2 offset = bgMat.mainTextureOffset;
        offset += moveSpeed * Time.deltaTime;
        offset.x = Mathf.Repeat(offset.x, 1.0f);
        bgMat.mainTextureOffset = offset;
    }
}
