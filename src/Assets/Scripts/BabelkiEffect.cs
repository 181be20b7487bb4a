/*
 * Flies a tinted particle trail from a start point to a target using an NGUI position tween, then
 * hands itself back to the gems manager when it arrives. Init sets the colour, positions and tween
 * duration, stops the particles, and schedules StartMove. StartMove starts the particles and the
 * tween. OnArrivedFinish stops the particles, refreshes the score label if asked, and calls
 * CleanBabelki.
 */
using UnityEngine;

public class BabelkiEffect : MonoBehaviour {
    public Color colRed;
    public Color colGreen;
    public Color colYellow;
    public Color colWhite;
    public Color colBlue;

    public ParticleSystem ps;
    public ParticleSystem psTrail;
    public bool useOnlyPs;

    TweenPosition _tp;
    public TweenPosition tp
    {
        get
        {
            if(_tp == null)
                _tp = GetComponent<TweenPosition>();
            return _tp;
        }
    }

    public bool useColors = true;
    public Vector3 targetPos = new Vector3();
    public Vector3 startPos;
    bool updateScoreLabelOnFinish = true;

    GemsManager gmsManager;

    Renderer _rend;
    Renderer rend
    {
        get
        {
            if (_rend == null)
                _rend = psTrail.GetComponent<Renderer>();
            return _rend;
        }
    }

    public float speedFactor = 1;

    void Awake()
    {
        // Outside the Menu scene, the gems manager singleton is cached here for OnArrivedFinish.
        if (Application.loadedLevelName != "Menu")
        {
            gmsManager = MonoBehaviourSingleton<GemsManager>.Instance;
        }
    }

    void Start ()
    {
    }

    public void Clean()
    {
    }

    [ContextMenu("Init")]
    public void Init(Gem.TYPE type, Vector3 startPos = new Vector3(), Vector3 endPos = new Vector3(), bool updateScoreLabelOnFinish = true, System.Action onFinish = null, float delay = 0.1f)
    {
        this.updateScoreLabelOnFinish = updateScoreLabelOnFinish;

        // The tint goes on the trail renderer's material through _TintColor; any type not listed
        // falls back to white.
        if (useColors)
        {
            switch (type)
            {
                case Gem.TYPE.T_RED:
                    rend.material.SetColor("_TintColor", colRed);
                    break;
                case Gem.TYPE.T_GREEN:
                    rend.material.SetColor("_TintColor", colGreen);
                    break;
                case Gem.TYPE.T_YELLOW:
                    rend.material.SetColor("_TintColor", colYellow);
                    break;
                case Gem.TYPE.Y_WHITE:
                    rend.material.SetColor("_TintColor", colWhite);
                    break;
                case Gem.TYPE.T_BLUE:
                    rend.material.SetColor("_TintColor", colBlue);
                    break;
                default:
                    rend.material.SetColor("_TintColor", colWhite);
                    break;
            }
        }

        gameObject.SetActive(true);

        // A zero start means the flight begins wherever the effect already stands. A zero endPos
        // likewise keeps the previous targetPos.
        if (startPos == Vector3.zero) {
            startPos = transform.position;
        } else {
            this.startPos = startPos;
        }
        transform.position = startPos;

        if (endPos != Vector3.zero)
        {
            targetPos = endPos;
        }
        // Duration grows with distance up to 20 units and is scaled by speedFactor. With
        // speedFactor 1, a 10-unit flight gives t = 0.5 and a duration of 0.55 s. Anything 20
        // units or farther is capped at 1 s because Lerp clamps t.
        float dist = (targetPos - startPos).magnitude;
        tp.duration = Mathf.Lerp(0.1f * speedFactor, 1f * speedFactor, Mathf.Max(0f, dist / 20f));

        tp.from = startPos;
        tp.to = targetPos;

        // The particles are stopped here and restarted in StartMove, so the effect emits nothing
        // during the delay.
        if (!useOnlyPs)
        {
            psTrail.Stop(true);
        }
        else
        {
            if (ps) ps.Stop(true);
        }

        if (onFinish != null)
        {
            EventDelegate finished = new EventDelegate(() =>
            {
                onFinish();
            });
            // Marked one-shot so the callback runs once and does not fire again when a later Init
            // replays this tween.
            finished.oneShot = true;
            tp.AddOnFinished(finished);
        }

        if (delay > 0) {
            Invoke ("StartMove", delay);
        } else {
            StartMove ();
        }
    }

    void StartMove() {
        if (!useOnlyPs)
        {
            if (ps) ps.Stop();
            psTrail.Play();
        }
        else {
            if (ps) ps.Play();
        }

        tp.enabled = true;
        // Rewinding before PlayForward makes every flight start from tp.from.
        tp.ResetToBeginning();
        tp.PlayForward();
    }

    public void OnArrivedFinish()
    {
        if (updateScoreLabelOnFinish)
        {
            GameLogic.Instance.inGameUIScore.UpdateScoreLabel(true);
        }
        
        if (psTrail) psTrail.Stop();
        if (ps) ps.Stop();
        Invoke("Clean", 1f);
        gmsManager.CleanBabelki(this);
        
    }
}
