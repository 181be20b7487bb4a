/*
 * Three-star progress display driven by a score. The stars are numbered in reverse: sliderStar_3
 * fills from 0 to starsScore.star_1, sliderStar_2 from star_1 to star_2, and sliderStar_1 from
 * star_2 to star_3. Each starFilled flag latches once its slider reaches 1. Initialize must run
 * first. UpdateStars then sets newScore and restarts the Do_PlayFill coroutine, which moves
 * oldScore toward it frame by frame, fills the sliders in order and fires tweens, particles and
 * sounds as each star completes. SpeedUpShow and FillAsProgressInstant jump straight to the final
 * slider values, and IsWorking reports whether an animated fill is running.
 */
using UnityEngine;
using System.Collections;

public class UIStars : MonoBehaviour
{
    public UISlider sliderStar_1;
    public UISlider sliderStar_2;
    public UISlider sliderStar_3;

    public TweenScale ts_1;
    public TweenScale ts_2;
    public TweenScale ts_3;

    bool starFilled_1 = false;
    bool starFilled_2 = false;
    bool starFilled_3 = false;

    public ParticleSystem ps1;
    public ParticleSystem ps2;
    public ParticleSystem ps3;

    float delay = 0;

    /// <summary>
    /// Default thresholds, lowest first; Initialize replaces them when it is given a non-null
    /// StarsScores.
    /// </summary>
    public StarsScores starsScore = new StarsScores(1000, 5000, 10000);

    public float fillSpeed = 1.0f;

    /// <summary>
    /// oldScore is the score the sliders currently show and newScore is the target; Do_PlayFill
    /// moves the first toward the second.
    /// </summary>
    public float oldScore = -1.0f;

    public bool InSummary = false;

    public bool showEffects = true;

    public float newScore = 0;

    bool wasInit = false;

    void Start()
    {
    }

    /// <summary>
    /// Checks starFilled_1 first because it marks the top threshold, star_3. Example: flags 3 and 2
    /// set but not 1 give 2.
    /// </summary>
    public int GetFilledCount()
    {
        if (starFilled_1)
        {
            return 3;
        }
        if (starFilled_2)
        {
            return 2;
        }
        if (starFilled_3)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Counts straight from a score against the thresholds and ignores the flags; with the
    /// defaults, 5200 gives 2.
    /// </summary>
    public int GetFilledCountInGameplay(int score)
    {
        if (score >= starsScore.star_3)
        {
            return 3;
        }
        if (score >= starsScore.star_2)
        {
            return 2;
        }
        if (score >= starsScore.star_1)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Runs once per component, and later calls are ignored, so the thresholds cannot be changed
    /// through it again. It resets both scores, all sliders and all flags to empty.
    /// </summary>
    public void Initialize(StarsScores starsScore)
    {
        if (!wasInit)
        {
            wasInit = true;
            {
                newScore = oldScore = 0;
                sliderStar_1.value = sliderStar_2.value = sliderStar_3.value = 0f;
                starFilled_1 = starFilled_2 = starFilled_3 = false;
                if (starsScore != null)
                {
                    this.starsScore.star_1 = starsScore.star_1;
                    this.starsScore.star_2 = starsScore.star_2;
                    this.starsScore.star_3 = starsScore.star_3;
                }
            }
        }
    }
    /// <summary>
    /// True only once the highest star, starFilled_1, has latched.
    /// </summary>
    public bool AreAllStarsCompleted()
    {
        return starFilled_1;
    }
    bool isWorking = false;
    public bool IsWorking()
    {
        return isWorking;
    }

    /// <summary>
    /// Calling this before Initialize only logs an error and carries on with whatever thresholds
    /// are set. Once all stars are full, the call just stores newScore and returns.
    /// </summary>
    public void UpdateStars(float newScore, float delay = 0)
    {
        if (!wasInit)
        {
            Debug.LogError(" Initialize 1st");
        }

        this.newScore = newScore;
        this.delay = delay;

        if (AreAllStarsCompleted())
        {
            isWorking = false;
            return;
        }

        // Stopping by name first keeps a single fill running. The new fill resumes from the
        // current oldScore, so raising newScore mid-fill just extends it.
        StopCoroutine("Do_PlayFill");
        StartCoroutine("Do_PlayFill");
    }

    /// <summary>
    /// Sets the sliders at once from the given thresholds rather than starsScore, with no effects;
    /// checkIfFilled leaves stars that are already full untouched. Example with 1000/5000/10000 and
    /// a score of 3000: sliderStar_3 is 1, sliderStar_2 is (3000-1000)/4000 = 0.5, and sliderStar_1
    /// is clamped to 0.
    /// </summary>
    public void FillAsProgressInstant(float newScore, float threshold_1, float threshold_2, float threshold_3, bool checkIfFilled = false)
    {
        this.newScore = newScore;
        oldScore = newScore;

        if (!checkIfFilled || !starFilled_3)
        {
            float starValue_3 = oldScore / threshold_1;
            starValue_3 = Mathf.Clamp01(starValue_3);
            sliderStar_3.value = starValue_3;

            if (starValue_3 >= 1.0f)
            {
                starFilled_3 = true;
            }
        }

        if (!checkIfFilled || !starFilled_2)
        {
            float diff2 = threshold_2 - threshold_1;
            float starValue_2 = (oldScore - threshold_1) / diff2;
            starValue_2 = Mathf.Clamp01(starValue_2);
            sliderStar_2.value = starValue_2;

            if (starValue_2 >= 1.0f)
            {
                starFilled_2 = true;
            }
        }

        if (!checkIfFilled || !starFilled_1)
        {
            float diff1 = threshold_3 - threshold_2;
            float starValue_1 = (oldScore - threshold_2) / diff1;
            starValue_1 = Mathf.Clamp01(starValue_1);
            sliderStar_1.value = starValue_1;

            if (starValue_1 >= 1.0f)
            {
                starFilled_1 = true;
            }
        }
    }

    /// <summary>
    /// Waits out delay, then advances oldScore each frame. It stops when oldScore reaches newScore
    /// or all stars are full, then halts the star update sound and clears isWorking.
    /// </summary>
    IEnumerator Do_PlayFill()
    {
        float speed = fillSpeed;

        isWorking = true;
        while (delay > 0)
        {
            delay -= Time.deltaTime;
            yield return null;
        }
        while (!starFilled_1)
        {
            if (InSummary)
            {
                SndManager.Instance.PlayStarUpdate();
            }

            oldScore += speed * Time.deltaTime;
            oldScore = Mathf.Min(oldScore, newScore);

            if (!starFilled_3)
            {
                // speed equals plain fillSpeed only on the first frame. Each segment then resets
                // it to fillSpeed times a quarter of that segment's width, so any star takes about
                // four seconds at fillSpeed 1 whatever its point span. Example: star_1 = 1000
                // gives 250 points per second.
                speed = fillSpeed * (starsScore.star_1/4f);
                float starValue_3 = oldScore / starsScore.star_1;
                starValue_3 = Mathf.Clamp01(starValue_3);
                sliderStar_3.value = starValue_3;

                if (starValue_3 >= 1.0f)
                {
                    starFilled_3 = true;
                    if (showEffects)
                    {
                        if (InSummary)
                        {
                            SndManager.Instance.PlayStarBlow();
                        }
                        ts_3.enabled = true;
                        ts_3.PlayForward();

                        if (ps3)
                        {
                            ps3.Play();
                        }
                    }
                }
                else if (newScore < starsScore.star_1 && sliderStar_3.value > 0.8f) // small effect before star is fileld to indicate where from we are
                {
                    // Example: with star_1 = 1000 and newScore = 950, the slider would reach 0.95
                    // but is held at 0.8.
                    sliderStar_3.value = 0.8f;
                }
            }

            // Not an else, so a star that completes this frame lets the next one start filling in
            // the same frame.
            if (starFilled_3 && !starFilled_2)
            {
                float diff = starsScore.star_2 - starsScore.star_1;
                speed = fillSpeed * (diff/4);
                // Example with the defaults and oldScore = 3000: (3000-1000)/4000 = 0.5.
                float starValue_2 = (oldScore - starsScore.star_1) / diff;
                starValue_2 = Mathf.Clamp01(starValue_2);
                sliderStar_2.value = starValue_2;
                
                if (starValue_2 >= 1.0f)
                {
                    starFilled_2 = true;
                    if (showEffects)
                    {
                        if (InSummary)
                        {
                            SndManager.Instance.PlayStarBlow();
                        }
                        ts_2.enabled = true;
                        ts_2.PlayForward();

                        if (ps2)
                        {
                            ps2.Play();
                        }
                    }
                }
                else if (newScore < starsScore.star_2 && sliderStar_2.value > 0.8f) // small effect before star is fileld to indicate where from we are
                {
                    sliderStar_2.value = 0.8f;
                }
            }

            if (starFilled_2 && !starFilled_1)
            {
                float diff = starsScore.star_3 - starsScore.star_2;
                speed = fillSpeed * (diff/4);
                float starValue_1 = (oldScore - starsScore.star_2) / diff;
                starValue_1 = Mathf.Clamp01(starValue_1);
                sliderStar_1.value = starValue_1;

                if (starValue_1 >= 1.0f)
                {
                    starFilled_1 = true;
                    if (showEffects)
                    {
                        if (InSummary)
                        {
                            SndManager.Instance.PlayStarBlow();
                        }
                        ts_1.enabled = true;
                        ts_1.PlayForward();

                        // fill in shooting effect, because last fill happened so quickly, that some effect could not play
                        ts_2.ResetToBeginning();
                        ts_2.enabled = true;
                        ts_2.PlayForward();
                        ts_3.ResetToBeginning();
                        ts_3.enabled = true;
                        ts_3.PlayForward();

                        if (ps1)
                        {
                            ps1.Play();
                        }
                        if (ps2)
                        {
                            ps2.Play();
                        }
                        if (ps3)
                        {
                            ps3.Play();
                        }
                    }
                
                }
                else if (newScore < starsScore.star_3 && sliderStar_1.value > 0.8f) // small effect before star is fileld to indicate where from we are
                {
                    sliderStar_1.value = 0.8f;
                }
            }

            // Reaching newScore ends the fill even with stars still unfilled; a later UpdateStars
            // carries on from here.
            if (oldScore >= newScore || starFilled_1)
            {
                break;
            }
            yield return null;
        }

        SndManager.Instance.StopStarUpdate();

        isWorking = false;

        yield break;
    }

    /// <summary>
    /// Finishes any fill instantly by stopping the coroutine and jumping oldScore to newScore. With
    /// showEffects false it clears running particles and resets tweens. With showEffects true it
    /// plays the blow sound, tween and particles for each star that completes here, whether or not
    /// InSummary is set.
    /// </summary>
    public void SpeedUpShow(bool showEffects = false)
    {
        StopCoroutine("Do_PlayFill");
        isWorking = false;

        if (!showEffects)
        {
            if (ps3 && ps3.isPlaying)
            {
                ps3.Clear(true);
                ps3.Stop(true);
            }
            if (ts_3.isActiveAndEnabled)
            {
                ts_3.ResetToBeginning();
                ts_3.enabled = false;
            }

            if (ps2 && ps2.isPlaying)
            {
                ps2.Clear(true);
                ps2.Stop(true);
            }
            if (ts_2.isActiveAndEnabled)
            {
                ts_2.ResetToBeginning();
                ts_2.enabled = false;
            }

            if (ps1 && ps1.isPlaying)
            {
                ps1.Clear(true);
                ps1.Stop(true);
            }
            if (ts_1.isActiveAndEnabled)
            {
                ts_1.ResetToBeginning();
                ts_1.enabled = false;
            }
        }

        oldScore = newScore;

        // sliderStar_3 is always recomputed, while the higher two are only touched while their own
        // star is unfilled and the previous star is full.
        float starValue_3 = oldScore / starsScore.star_1;
        starValue_3 = Mathf.Clamp01(starValue_3);
        sliderStar_3.value = starValue_3;

        if (starValue_3 >= 1.0f)
        {
            starFilled_3 = true;
            if (showEffects)
            {
                SndManager.Instance.PlayStarBlow();
                ts_3.enabled = true;
                ts_3.PlayForward();

                if (ps3)
                {
                    ps3.Play();
                }
            }
        }

        if (starFilled_3 && !starFilled_2)
        {
            float diff = starsScore.star_2 - starsScore.star_1;
            float starValue_2 = (oldScore - starsScore.star_1) / diff;
            starValue_2 = Mathf.Clamp01(starValue_2);
            sliderStar_2.value = starValue_2;

            if (starValue_2 >= 1.0f)
            {
                starFilled_2 = true;
                if (showEffects)
                {
                    SndManager.Instance.PlayStarBlow();
                    ts_2.enabled = true;
                    ts_2.PlayForward();

                    if (ps2)
                    {
                        ps2.Play();
                    }
                }
            }
        }

        if (starFilled_2 && !starFilled_1)
        {
            float diff = starsScore.star_3 - starsScore.star_2;
            float starValue_1 = (oldScore - starsScore.star_2) / diff;
            starValue_1 = Mathf.Clamp01(starValue_1);
            sliderStar_1.value = starValue_1;

            if (starValue_1 >= 1.0f)
            {
                starFilled_1 = true;
                if (showEffects)
                {
                    SndManager.Instance.PlayStarBlow();
                    // Unlike the other stars here, ts_1 is reset before playing, so its tween
                    // starts from the beginning.
                    ts_1.ResetToBeginning();
                    ts_1.enabled = true;
                    ts_1.PlayForward();

                    if (ps1)
                    {
                        ps1.Play();
                    }

                }

            }
        }
    }
}
