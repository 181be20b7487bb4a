/*
 * Removes a gem from the board and plays out everything its removal triggers. destroyGem first
 * clears the gem's slot in the grid chosen by its TypeSolid: the dark layer, the ash layer or the
 * main BoardArr. Along the way it may recurse into the dark gem lying under the same cell. It then
 * fires the gem's power, running LightningDestroyLogic across its row and/or column or playing a
 * cross-blow effect. Next comes a type-specific destruction with pooled effects, the tracked lists
 * are updated and score is added. ShowLightningHorizontal and ShowLightningVertical size and
 * centre one lightning bolt over the non-hole span of a row or column.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public partial class GameLogic : ASimpleSingleton<GameLogic>
{
    /// <summary>
    /// Does nothing for a null gem. The gem's X, Y and transform are read throughout, so it must
    /// stay valid until CleanGem or RemoveDark runs near the end.
    /// </summary>
    private void destroyGem(Gem gemToDestroy)
    {
        // Set when any power counter is incremented, so that inGameRamka.UpdateSpecialFields runs
        // once at the very end rather than once per counter.
        bool updateSpecialFields = false;

        if (gemToDestroy != null)
        {
            if (gemToDestroy.Type == Gem.TYPE.T_LUPA)
            {
                MonoBehaviourSingleton<SndManager>.Instance.PlayMagnyfiersCollect();
            }

            // Runs for every gem, including darks and ashes, before any grid slot is cleared.
            inGameRamka.UpdateGemField(gemToDestroy.Type);

            // TypeSolid, not Type, picks the layer the gem sits in. Darks and ashes have their own
            // arrays, and every other gem lives in BoardArr.
            if (gemToDestroy.TypeSolid == Gem.TYPE.T_DARK)
            {
                BoardArrDarks[gemToDestroy.X, gemToDestroy.Y] = null;
            }
            else if (gemToDestroy.TypeSolid == Gem.TYPE.T_ASH)
            {
                BoardArrAshes[gemToDestroy.X, gemToDestroy.Y] = null;
            }
            else
            {
                // The dark under this cell is only destroyed with it for gems that are not lupa or
                // mud, that allow it through canDestroyDark, and only when hasMoreColorfuls is
                // false or the gem is itself colorful. The recursive call clears the dark from
                // BoardArrDarks before this gem's own BoardArr slot is cleared.
                if (gemToDestroy.Type != Gem.TYPE.T_LUPA && gemToDestroy.Type != Gem.TYPE.T_MUD)
                {
                    if (!hasMoreColorfuls || gemToDestroy.Type == Gem.TYPE.T_COLORFUL)
                    {
                        if (gemToDestroy.canDestroyDark)
                        {
                            Gem gemFromDarks = getCellFromDark(gemToDestroy.X, gemToDestroy.Y);

                            if (gemFromDarks != null)
                            {
                                destroyGem(gemFromDarks);
                            }
                        }
                    }
                }

                // Cleared before the power below runs, so LightningDestroyLogic finds this cell
                // already empty when the row or column passes over it.
                BoardArr[gemToDestroy.X, gemToDestroy.Y] = null;
            }

            //удаление ряда
            if (gemToDestroy.activePower != GemRenderer.POWER.NONE)
            {
                // The counters only grow while END_GAME is false, but the lightning and the line
                // destruction run in either case.
                if (gemToDestroy.activePower == GemRenderer.POWER.HORIZONTAL)
                {
                    if (!END_GAME)
                    {
                        Horizontal_DestroyedCount++;
                        updateSpecialFields = true;
                    }

                    //Show Lightning
                    ShowLightningHorizontal(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);

                    // Visits every column of the gem's row, including its own now-cleared cell.
                    // Each found gem is passed to LightningDestroyLogic together with the gem that
                    // caused the strike.
                    for (int i = 0; i < width; i++)
                        LightningDestroyLogic(getCell(i, gemToDestroy.Y), gemToDestroy);
                }
                else if (gemToDestroy.activePower == GemRenderer.POWER.VERTICAL)
                {
                    if (!END_GAME)
                    {
                        Vertical_DestroyedCount++;
                        updateSpecialFields = true;
                    }

                    //Show Lightning
                    ShowLightningVertical(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);

                    for (int i = 0; i < height; i++)
                        LightningDestroyLogic(getCell(gemToDestroy.X, i), gemToDestroy);
                }
                else if (gemToDestroy.activePower == GemRenderer.POWER.HOR_VER)
                {
                    if (!END_GAME)
                    {
                        Cross_DestroyedCount++;
                        updateSpecialFields = true;
                    }

                    //Show Lightning
                    ShowLightningHorizontal(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);
                    ShowLightningVertical(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);

                    for (int i = 0; i < width; i++)
                        LightningDestroyLogic(getCell(i, gemToDestroy.Y), gemToDestroy);
                    for (int i = 0; i < height; i++)
                        LightningDestroyLogic(getCell(gemToDestroy.X, i), gemToDestroy);
                }

                // This is a separate check, not part of the chain above, but activePower holds one
                // value, so at most one branch of either chain runs. Cross blows are skipped while
                // hasMoreColorfuls is true or when the gem's TypeSolid is colorful.
                if (!hasMoreColorfuls && gemToDestroy.TypeSolid != Gem.TYPE.T_COLORFUL)
                {
                    if (gemToDestroy.activePower == GemRenderer.POWER.CROSS_BLOW_1)
                    {
                        if (!END_GAME)
                        {
                            Cross_Blow_1_DestroyedCount++;
                            updateSpecialFields = true;
                        }

                        blowScreenEffect.PlayBlow(gemToDestroy.transform.position, 4f, 0.25f, 0.7f, 1f, 0.05f, 10f, false);
                        blowScreenColorChange.PlayBlow(gemToDestroy.transform.position, 0.5f, 0.5f, 0.2f, Color.white);

                        // Hides the shared power-gem blow effect as the cross blow starts.
                        powerGemBlowEffect.SetActive(false);

                        //Show Lightning
                        ShowLightningHorizontal(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);
                        ShowLightningVertical(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);

                        // The bolt length scales with boltSegments / 8. With 4 segments that is
                        // 0.5, giving a y scale of 1.45 * 0.5 = 0.725. The two bolts at +45 and
                        // -45 degrees form a diagonal X over the straight row and column
                        // lightning.
                        int boltSegments = 4;
                        var sizeModAddLightningPower = boltSegments / 8f;
                        var boltSize = new Vector3(1.4f, 1.45f * sizeModAddLightningPower, 1f);

                        Vector3 boltPos = gemToDestroy.transform.position;
                        Lightning.Instance.PlayLightning(boltPos, boltSize, 45f, 0.5f);
                        Lightning.Instance.PlayLightning(boltPos, boltSize, -45f, 0.5f);
                    }
                    else if (gemToDestroy.activePower == GemRenderer.POWER.CROSS_BLOW_2)
                    {
                        if (!END_GAME)
                        {
                            Cross_Blow_2_DestroyedCount++;
                            updateSpecialFields = true;
                        }

                        blowScreenEffect.PlayBlow(gemToDestroy.transform.position, 4f, 0.25f, 0.7f, 1f, 0.05f, 10f, false);
                        blowScreenColorChange.PlayBlow(gemToDestroy.transform.position, 0.5f, 0.5f, 0.2f, Color.white);

                        powerGemBlowEffect.SetActive(false);

                        //Show Lightning
                        ShowLightningHorizontal(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);
                        ShowLightningVertical(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);

                        // Same as the first cross blow but longer: 5 / 8 = 0.625, so the y scale
                        // is 0.90625.
                        int boltSegments = 5;
                        var sizeModAddLightningPower = boltSegments / 8f;
                        var boltSize = new Vector3(1.4f, 1.45f * sizeModAddLightningPower, 1f);

                        Vector3 boltPos = gemToDestroy.transform.position;
                        Lightning.Instance.PlayLightning(boltPos, boltSize, 45f, 0.5f);
                        Lightning.Instance.PlayLightning(boltPos, boltSize, -45f, 0.5f);
                    }
                    else if (gemToDestroy.activePower == GemRenderer.POWER.CROSS_BLOW_3)
                    {
                        if (!END_GAME)
                        {
                            Cross_Blow_3_DestroyedCount++;
                            updateSpecialFields = true;
                        }

                        blowScreenEffect.PlayBlow(gemToDestroy.transform.position, 4f, 0.25f, 0.7f, 1f, 0.05f, 10f, false);
                        blowScreenColorChange.PlayBlow(gemToDestroy.transform.position, 0.5f, 0.5f, 0.2f, Color.white);

                        powerGemBlowEffect.SetActive(false);

                        //Show Lightning
                        ShowLightningHorizontal(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);
                        ShowLightningVertical(gemToDestroy.X, gemToDestroy.Y, gemToDestroy.transform.position);

                        // Longest variant: 6 / 8 = 0.75, so the y scale is 1.0875.
                        int boltSegments = 6;
                        var sizeModAddLightningPower = boltSegments / 8f;
                        var boltSize = new Vector3(1.4f, 1.45f * sizeModAddLightningPower, 1f);

                        Vector3 boltPos = gemToDestroy.transform.position;
                        Lightning.Instance.PlayLightning(boltPos, boltSize, 45f, 0.5f);
                        Lightning.Instance.PlayLightning(boltPos, boltSize, -45f, 0.5f);
                    }
                }
            }





            //анимация by type
            int scoreValue = gemToDestroy.GetScoreValue();
            // scoreValue is read once, before any cleanup. It decides both whether a score effect
            // is spawned and what is added to the score at the end.
            if (gemToDestroy.Type == Gem.TYPE.T_MUD)
            {
                // A mud gem leaves behind whatever it was covering, which may be null. This
                // overwrites the null written into BoardArr above.
                BoardArr[gemToDestroy.X, gemToDestroy.Y] = gemToDestroy.mud.coveredByMud;

                gemToDestroy.RemoveMud();

                gemToDestroy.mud.mudBlow.Play();
                // Unparenting lets the particle effect keep its place and keep playing once the
                // gem is cleaned up, instead of following or being deactivated with the gem's
                // hierarchy.
                gemToDestroy.mud.mudBlow.transform.parent = null;

                if (scoreValue > 0)
                {
                    // Fetched from GemsManager and started at the gem, with the score UI's world
                    // position as its target. It is only spawned when the gem is worth points.
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(gemToDestroy.ColorfulType, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_STONE)
            {
                gemToDestroy.stone.stoneBlow.Play();
                gemToDestroy.stone.stoneBlow.transform.parent = null;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(gemToDestroy.ColorfulType, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_LIGHTBULB)
            {
                // Lightbulbs are taken off the pending list, and their cleanup is deferred to the
                // Do_CleanLightbulb coroutine rather than done through an immediate CleanGem.
                lightbulbsToDestroy.Remove(gemToDestroy);

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(gemToDestroy.ColorfulType, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                StartCoroutine(Do_CleanLightbulb(gemToDestroy));
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_ASH)
            {
                gemToDestroy.ash.blow.Play();
                gemToDestroy.ash.blow.transform.parent = null;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(gemToDestroy.ColorfulType, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_DARK)
            {
                // Dark gems feed the hidden images. The loop runs backwards over hiddedImages and
                // calls RemoveCover on each image not yet complete, showing a glow when a cover
                // came off.
                inGameRamka.UpdateDarkField();

                for (int i = (hiddedImages.Count - 1); i >= 0; i--)
                {
                    HiddenImage hiddenImage = hiddedImages[i];

                    if (!hiddenImage.IsComplete())
                    {
                        if (hiddenImage.RemoveCover(gemToDestroy))
                        {
                            hiddenImage.ShowGlow();
                        }

                        // The image that this removal completes switches the game to
                        // ST_UNCOVER_IMAGE and sets waitForImage. It is moved to the SL_Score
                        // sorting layer and plays its finish animation toward the board centre,
                        // and the frame's image field updates when that animation ends.
                        if (hiddenImage.IsComplete())
                        {
                            waitForImage = true;

                            // Midpoint of two opposite board corners. For example, corners at (0,
                            // 0) and (8, -8) give (4, -4).
                            Vector3 uncover_center = (boardCorners[0] + boardCorners[2]) * 0.5f;

                            State = STATE.ST_UNCOVER_IMAGE;

                            hiddenImage.image.sortingLayerName = "SL_Score";

                            if (hiddenImage.SP_Glow)
                                hiddenImage.SP_Glow.sortingLayerName = "SL_Score";

                            hiddenImage.PlayFinish(() =>
                            {
                                inGameRamka.ImageFiledPlayTweenScale();

                                inGameRamka.UpdateImageField();
                            }, uncover_center, 0.7f, 0.5f);
                        }
                    }
                }

                AddDestroyGemCount(gemToDestroy.Type);

                // Darks get no blow, no score effect and no CleanGem. The gem object is handled
                // through RemoveDark instead.
                gemToDestroy.RemoveDark();
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_COLORFUL)
            {
                // The blow is pooled by Type but tinted by ColorfulType.
                GemBlow gemBlow = MonoBehaviourSingleton<GemsManager>.Instance.GetGemBlow(gemToDestroy.Type);
                gemBlow.Init(gemToDestroy.ColorfulType);

                gemBlow.transform.position = gemToDestroy.transform.position;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(gemToDestroy.ColorfulType, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_CLOCK)
            {
                // Besides its blow, a clock adds clockAddTime seconds to the timer, but only while
                // the time field is active and the game has not ended. For example, 3 seconds left
                // with clockAddTime 5 becomes 8, and since the value is then above 5, the
                // move-time tweens are reset.
                clocksAdded.Remove(gemToDestroy);

                GemBlow gemBlow = MonoBehaviourSingleton<GemsManager>.Instance.GetGemBlow(gemToDestroy.Type);
                gemBlow.Init(gemToDestroy.Type);

                gemBlow.transform.position = gemToDestroy.transform.position;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(gemToDestroy.ColorfulType, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                if (inGameRamka.timeField.isActive && !END_GAME)
                {
                    inGameRamka.timeField.SetTime(inGameRamka.timeField.seconds + clockAddTime, true);

                    if (inGameRamka.timeField.value > 5f)
                    {
                        ResetTweensMoveTime();
                    }
                }

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);

                MonoBehaviourSingleton<SndManager>.Instance.PlayClockTick();
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_LUPA)
            {
                // The lupa runs its own area logic at the gem's coordinates before CleanGem, while
                // X and Y are still readable. Its blow and score effect are always white.
                lupyAdded.Remove(gemToDestroy);

                GemBlow gemBlow = MonoBehaviourSingleton<GemsManager>.Instance.GetGemBlow(gemToDestroy.Type);
                gemBlow.Init(Gem.TYPE.Y_WHITE);

                gemBlow.transform.position = gemToDestroy.transform.position;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(Gem.TYPE.Y_WHITE, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                LupaDestroyLogic(gemToDestroy.X, gemToDestroy.Y);

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_BOMB)
            {
                // The bomb is taken off bombsAdded and given a white blow. No area destruction is
                // started from here.
                bombsAdded.Remove(gemToDestroy);

                GemBlow gemBlow = MonoBehaviourSingleton<GemsManager>.Instance.GetGemBlow(gemToDestroy.Type);
                gemBlow.Init(Gem.TYPE.Y_WHITE);

                gemBlow.transform.position = gemToDestroy.transform.position;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(Gem.TYPE.Y_WHITE, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                Debug.Log("BOMB 1");

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }
            else if (gemToDestroy.Type == Gem.TYPE.T_UNICOLOR)
            {
                // The unicolor gem gets a white blow and score effect and no extra logic.
                GemBlow gemBlow = MonoBehaviourSingleton<GemsManager>.Instance.GetGemBlow(gemToDestroy.Type);
                gemBlow.Init(Gem.TYPE.Y_WHITE);

                gemBlow.transform.position = gemToDestroy.transform.position;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(Gem.TYPE.Y_WHITE, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }
            else
            {
                // Plain gems: both the blow and the score effect are coloured by the gem's own
                // Type.
                GemBlow gemBlow = MonoBehaviourSingleton<GemsManager>.Instance.GetGemBlow(gemToDestroy.Type);
                gemBlow.Init(gemToDestroy.Type);

                gemBlow.transform.position = gemToDestroy.transform.position;

                if (scoreValue > 0)
                {
                    BabelkiEffect babelkiEffect = MonoBehaviourSingleton<GemsManager>.Instance.GetBabelki();
                    babelkiEffect.Init(gemToDestroy.Type, gemToDestroy.transform.position, inGameUIScore.WorldPosition, true, null, 0.1f);
                }

                AddDestroyGemCount(gemToDestroy.Type);

                MonoBehaviourSingleton<GemsManager>.Instance.CleanGem(gemToDestroy);
            }

            //Score
            if (scoreValue > 0)
            {
                // The score is added once, after the type-specific handling, and only for positive
                // values.
                inGameUIScore.AddScore(scoreValue, true);
            }


            // Refreshes the special-gem counters shown in the frame, if any counter changed during
            // this call.
            if (updateSpecialFields)
                inGameRamka.UpdateSpecialFields();
        }
    }

    /// <summary>
    /// Scans the row from both ends at once. colStart is the first non-hole column from the left.
    /// colEnd is one past the last non-hole column from the right, so the span is colStart up to
    /// colEnd - 1. Empty cells (null) count as non-hole. For example, with width 8 and holes only
    /// at columns 0 and 7, colStart = 1 and colEnd = 7, so 6 cells are spanned, giving a scale of 6
    /// / 8 = 0.75. The centre lands at FIELD_ANCHOR.x + WIDTH_CELL * 3.5.
    /// </summary>
    private void ShowLightningHorizontal(int X, int Y, Vector3 position, float duration = 0.5f)
    {
        int colStart = -1, colEnd = -1;

        for (int j = 0; j < width; j++)
        {
            Gem gem = getCell(j, Y);

            if (gem == null || gem.Type != Gem.TYPE.T_HOLE)
            {
                if (colStart == -1)
                {
                    colStart = j;
                }
            }

            gem = getCell(width - 1 - j, Y);

            if (gem == null || gem.Type != Gem.TYPE.T_HOLE)
            {
                if (colEnd == -1)
                {
                    colEnd = width - j;
                }
            }

            // Stops as soon as both ends are found. A row made only of holes leaves both at -1,
            // which gives a count of 0 and a bolt of y scale 0.
            if (colStart != -1 && colEnd != -1)
            {
                break;
            }
        }

        int gemsCount = colEnd - colStart;
        float sizeModAddLightningPower = gemsCount / 8f;

        Vector3 pos = position;
        // Only x is recentred on the span, while y and z stay at the given position. The bolt is
        // rotated 90 degrees to lie along the row.
        pos.x = FIELD_ANCHOR.x + WIDTH_CELL * (((colEnd - 1 + colStart) / 2f));
        Lightning.Instance.PlayLightning(pos, new Vector3(1.4f, 1.45f * sizeModAddLightningPower, 1f), 90f, duration);
    }

    /// <summary>
    /// The column counterpart of ShowLightningHorizontal, with rowEnd one past the last non-hole
    /// row from the bottom. Rows grow downward, so the centre is FIELD_ANCHOR.y minus WIDTH_CELL
    /// times the middle row index. The same cell size is used for both axes, and the bolt is drawn
    /// with rotation 0.
    /// </summary>
    private void ShowLightningVertical(int X, int Y, Vector3 position, float duration = 0.5f)
    {
        int rowStart = -1, rowEnd = -1;

        for (int j = 0; j < height; j++)
        {
            Gem gem = getCell(X, j);

            if (gem == null || gem.Type != Gem.TYPE.T_HOLE)
            {
                if (rowStart == -1)
                {
                    rowStart = j;
                }
            }

            gem = getCell(X, height - 1 - j);

            if (gem == null || gem.Type != Gem.TYPE.T_HOLE)
            {
                if (rowEnd == -1)
                {
                    rowEnd = height - j;
                }
            }

            if (rowStart != -1 && rowEnd != -1)
            {
                break;
            }
        }

        int gemsCount = rowEnd - rowStart;
        float sizeModAddLightningPower = gemsCount / 8f;

        Vector3 pos = position;
        pos.y = FIELD_ANCHOR.y - WIDTH_CELL * ((rowEnd - 1 + rowStart) / 2f);
        Lightning.Instance.PlayLightning(pos, new Vector3(1.4f, 1.45f * sizeModAddLightningPower, 1f), 0, duration);
    }

    /// <summary>
    /// Clears the addClock flag and does nothing else.
    /// </summary>
    private void SetAddClockFalse()
    {
        addClock = false;
    }
}
