/*
 * Plays the attached Animator's animName state on layer 0 from normalized time factor, on Start or
 * on each enable depending on the flags. Copies can then start one clip at different points.
 */
using UnityEngine;

public class AnimationDesync : MonoBehaviour 
{
    Animator anim;
    public bool setOnEnable;
    public float factor = 0.5f;
    public string animName = string.Empty;
    public bool setOnStart = true;

    void Start()
    {
        if (setOnStart)
        {
            anim = GetComponent<Animator>();

            if (anim)
            {
                anim.enabled = true;
                // factor is a normalized time, so 0.5 starts halfway through the clip.
                anim.Play(animName, 0, factor);
            }
        }
    }

    void OnEnable()
    {
        if (setOnEnable)
        {
            anim = GetComponent<Animator>();

            if (anim)
            {
                anim.enabled = true;
                anim.Play(animName, 0, factor);
            }
        }
    }
}
