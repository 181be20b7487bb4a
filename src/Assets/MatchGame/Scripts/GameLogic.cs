/*
 * Partial GameLogic singleton code that works out which gems a move destroys and finds chains to
 * show as hints. AddGemsToDestroy is the core step. It marks a gem in toDestroyCells, then calls
 * itself for every gem its power reaches: the row, the column, both, a cross plus a diagonal
 * square, or every gem of one colour for colourful gems. isMarkedToDestroy acts as the visited
 * flag that ends this recursion. GetHint collects the selectable, destroyable gems, clears their
 * Check flags and runs findChain from random starting gems until one yields three or more.
 * findChain is a breadth-first flood over getNeighbors, and all the neighbour helpers read the
 * board through getCell, getCellFromDark and BoardArr.
 */
using System.Collections.Generic;
using System;
using UnityEngine.SocialPlatforms;
using UnityEngine;

public partial class GameLogic : ASimpleSingleton<GameLogic>
{

    /// <summary>
    /// Holds a gem's type, board position and power as plain values, apart from the Gem object
    /// itself.
    /// </summary>
    public struct GemInfo
    {
        public Gem.TYPE type;
        public Vector2 pos;
        public GemRenderer.POWER powerType;

        public GemInfo(Gem.TYPE type, Vector2 pos, GemRenderer.POWER powerType)
        {
            this.type = type;
            this.pos = pos;
            this.powerType = powerType;
        }

        /// <summary>
        /// pos takes the gem's board coordinates X and Y, not its world transform position.
        /// </summary>
        public GemInfo(Gem gem)
        {
            this.type = gem.Type;
            this.pos = new Vector2(gem.X, gem.Y);
            this.powerType = gem.PowerType;
        }

        /// <summary>
        /// Returns pos with each negative component turned positive, e.g. (-2, 3) becomes (2, 3);
        /// it reads no board data.
        /// </summary>
        public static Vector2 GetAbsPos(Vector2 pos)
        {
            Vector2 absPos = pos;
            if (absPos.x < 0)
            {
                absPos.x *= -1;
            }
            if (absPos.y < 0)
            {
                absPos.y *= -1;
            }
            return absPos;
        }

        /// <summary>
        /// Empty state: invalid type, position (-1, -1), which lies off the board, and no power.
        /// </summary>
        public void Reset()
        {
            this.type = Gem.TYPE.T_INVALID;
            this.pos = new Vector2(-1, -1);
            this.powerType = GemRenderer.POWER.NONE;
        }

        public override string ToString()
        {
            return type.ToString() + " | X:" + pos.x + " Y:" + pos.y + " | power:" + powerType.ToString();
        }
    }

    /// <summary>
    /// Phases of the game flow, from idle and selecting through the blowing and falling steps to
    /// end-of-game scoring and shuffling.
    /// </summary>
    public enum STATE
    {
        ST_INVALID,
        ST_DONOTHING,
        ST_SELECTING,
        ST_BLOWING,
        ST_BLOWING_COLORFUL,
        ST_BLOWING_LIGHTBULB,
        ST_BLOWING_POWER_GEM,
        ST_BLOWING_BOMB,
        ST_FALLING,
        ST_WAIT_BEFORE_FALLING,
        ST_POWER_WORKING,
        ST_CHECK_GAME,
        ST_END_GAME_MOVES_LEFT,
        ST_END_GAME_TIME_LEFT,
        ST_WAIT_BEFORE_END_GAME,
        ST_ADD_POWERS_SCORE,
        ST_END_GAME,
        ST_SHUFFLING,

        //story
        ST_UNCOVER_IMAGE,
        ST_ADD_LUPA,
        ST_SOWA_ADDS_POWERS,
    }

    /// <summary>
    /// Sorts listToSort in place, nearest first, by the squared world distance from startGem's
    /// transform position. Squared lengths keep the same order as real distances without a square
    /// root; gems at distance 1 and 2 compare as 1 and 4.
    /// </summary>
    public void SortListByDistance(Gem startGem, List<Gem> listToSort)
    {
        listToSort.Sort(delegate(Gem lhs, Gem rhs)
        {
            Vector3 diff = lhs.transform.position - startGem.transform.position;
            return diff.sqrMagnitude.CompareTo(((rhs.transform.position - startGem.transform.position)).sqrMagnitude);
        });
    }

    /// <summary>
    /// Undoes one AddGemsToDestroy mark by dropping the gem from toDestroyCells and clearing
    /// isMarkedToDestroy, so a later AddGemsToDestroy call can add it again. A null argument still
    /// reaches List.Remove, which then removes a null entry only if the list holds one.
    /// </summary>
    public void RemoveFromToDestroyCells(Gem toRemove)
    {
        toDestroyCells.Remove(toRemove);
        if (toRemove != null)
        {
            toRemove.isMarkedToDestroy = false;
        }
    }


    /// <summary>
    /// Marks startGem for destruction and spreads through its power, calling itself for each gem
    /// reached with startGem as addedBy. addedBy is the gem whose blast reached startGem, and null
    /// means a direct call. applyEffect only controls the highlight background. The overlay step
    /// below runs before the already-marked check, so a gem can gain an overlay power even when it
    /// is already in toDestroyCells.
    /// </summary>
    public void AddGemsToDestroy(Gem startGem, Gem addedBy = null, bool applyEffect = true)
    {
        Gem g = null;
        //special masging here for diffrent power types
        if (addedBy != null && !(selectedCells.Count > 0 && selectedCells[(selectionCount - 1)] == startGem))
        {

            if (addedBy.activePower == GemRenderer.POWER.HORIZONTAL)
            {
                if (startGem.activePower == GemRenderer.POWER.HORIZONTAL)
                {
                    startGem.EnableOverlayPower(GemRenderer.POWER.VERTICAL);
                }
            }
            else if (addedBy.activePower == GemRenderer.POWER.VERTICAL)
            {
                if (startGem.activePower == GemRenderer.POWER.VERTICAL)
                {
                    startGem.EnableOverlayPower(GemRenderer.POWER.HORIZONTAL);
                }
            }
            else if (addedBy.activePower == GemRenderer.POWER.HOR_VER)
            {
                if (startGem.activePower == GemRenderer.POWER.VERTICAL && startGem.X == addedBy.X)
                {
                    startGem.EnableOverlayPower(GemRenderer.POWER.HORIZONTAL);
                }
                else if (startGem.activePower == GemRenderer.POWER.HORIZONTAL && startGem.Y == addedBy.Y)
                {
                    startGem.EnableOverlayPower(GemRenderer.POWER.VERTICAL);
                }
            }
            else if ((addedBy.activePower == GemRenderer.POWER.CROSS_BLOW_1 ||
                      addedBy.activePower == GemRenderer.POWER.CROSS_BLOW_2 ||
                      addedBy.activePower == GemRenderer.POWER.CROSS_BLOW_3))
            {
                if (startGem.activePower == GemRenderer.POWER.VERTICAL && startGem.X == addedBy.X)
                {
                    startGem.EnableOverlayPower(GemRenderer.POWER.HORIZONTAL);
                }
                else if (startGem.activePower == GemRenderer.POWER.HORIZONTAL && startGem.Y == addedBy.Y)
                {
                    startGem.EnableOverlayPower(GemRenderer.POWER.VERTICAL);
                }
            }
        }
        //end masging
        if (startGem.isMarkedToDestroy)
        {
            // Already-marked gems stop here. Without this check, two line gems in the same row
            // would keep adding each other and the recursion would not end.
            return;
        }

        //mark this cell to destroy
        startGem.isMarkedToDestroy = true;
        // toDestroyCells and isMarkedToDestroy change together; RemoveFromToDestroyCells undoes
        // both.
        toDestroyCells.Add(startGem);

        // Selected gems and end-of-game blasts get no highlight background here.
        if (!startGem.isSelected && applyEffect && !END_GAME)
        {
            startGem.SetBackground(true, false);
        }
        //start spreding this breaker
        if (startGem.activePower == GemRenderer.POWER.HORIZONTAL)
        {
            // The row walk goes outward from the gem: step i checks X+1+i and X-1-i and skips
            // indexes off the board. With X=3 on a board 8 wide it checks 4 and 2, then 5 and 1,
            // and so on up to 7 and -1, where -1 is skipped. Each destroyable gem found gets this
            // gem's blowBreak count and is added recursively.
            startGem.customBlowCnt = blowBreak;
            bool addNextLeft = true;
            bool addNextRight = true;
            for (int i = 0; i < BOARD_WIDTH; i++)
            {
                int itemIDLeft = startGem.X + 1 + i;
                int itemIDRight = startGem.X - 1 - i;

                if (addNextLeft && itemIDLeft < BOARD_WIDTH)
                {
                    g = BoardArr[itemIDLeft, startGem.Y];
                    if (g != null && g.IsDestroyable())
                    {
                        // The blow count is set before the recursive call, so the reached gem
                        // carries it even if the call returns early because the gem is already
                        // marked.
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (addNextRight && itemIDRight >= 0)
                {
                    g = BoardArr[itemIDRight, startGem.Y];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (!addNextLeft && !addNextRight)
                {
                    break;
                }
            }

        }
        else if (startGem.activePower == GemRenderer.POWER.VERTICAL)
        {
            // Same outward walk as the row case, along column X: each step checks Y+1+i and Y-1-i,
            // bounded by BOARD_HEIGHT.
            startGem.customBlowCnt = blowBreak;
            bool addNextUp = true;
            bool addNextDown = true;
            for (int i = 0; i < BOARD_HEIGHT; i++)
            {
                int itemIDUp = startGem.Y + 1 + i;
                int itemIDDown = startGem.Y - 1 - i;

                if (addNextUp && itemIDUp < BOARD_HEIGHT)
                {
                    g = BoardArr[startGem.X, itemIDUp];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (addNextDown && itemIDDown >= 0)
                {
                    g = BoardArr[startGem.X, itemIDDown];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (!addNextUp && !addNextDown)
                {
                    break;
                }
            }
        }
        else if (startGem.activePower == GemRenderer.POWER.HOR_VER)
        {
            // HOR_VER clears both the column and the row through the gem, walking the column first
            // and then the row.
            startGem.customBlowCnt = blowBreak;
            bool addNextUp = true;
            bool addNextDown = true;

            for (int i = 0; i < BOARD_HEIGHT; i++)
            {
                int itemIDUp = startGem.Y + 1 + i;
                int itemIDDown = startGem.Y - 1 - i;

                if (addNextUp && itemIDUp < BOARD_HEIGHT)
                {
                    g = BoardArr[startGem.X, itemIDUp];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }
                if (addNextDown && itemIDDown >= 0)
                {
                    g = BoardArr[startGem.X, itemIDDown];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }
                if (!addNextUp && !addNextDown)
                {
                    break;
                }
            }

            bool addNextLeft = true;
            bool addNextRight = true;
            for (int i = 0; i < BOARD_WIDTH; i++)
            {
                int itemIDLeft = startGem.X + 1 + i;
                int itemIDRight = startGem.X - 1 - i;

                if (addNextLeft && itemIDLeft < BOARD_WIDTH)
                {
                    g = BoardArr[itemIDLeft, startGem.Y];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (addNextRight && itemIDRight >= 0)
                {
                    g = BoardArr[itemIDRight, startGem.Y];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (!addNextLeft && !addNextRight)
                {
                    break;
                }
            }
        }
        else if (startGem.activePower == GemRenderer.POWER.CROSS_BLOW_1 ||
                 startGem.activePower == GemRenderer.POWER.CROSS_BLOW_2 ||
                 startGem.activePower == GemRenderer.POWER.CROSS_BLOW_3)
        {
            // Cross blows clear the full column and row exactly like HOR_VER, then fill the
            // diagonal corners below.
            startGem.customBlowCnt = blowBreak;
            bool addNextUp = true;
            bool addNextDown = true;

            for (int i = 0; i < BOARD_HEIGHT; i++)
            {
                int itemIDUp = startGem.Y + 1 + i;
                int itemIDDown = startGem.Y - 1 - i;

                if (addNextUp && itemIDUp < BOARD_HEIGHT)
                {
                    g = BoardArr[startGem.X, itemIDUp];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (addNextDown && itemIDDown >= 0)
                {
                    g = BoardArr[startGem.X, itemIDDown];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (!addNextUp && !addNextDown)
                {
                    break;
                }
            }
            bool addNextLeft = true;
            bool addNextRight = true;

            for (int i = 0; i < BOARD_WIDTH; i++)
            {
                int itemIDLeft = startGem.X + 1 + i;
                int itemIDRight = startGem.X - 1 - i;

                if (addNextLeft && itemIDLeft < BOARD_WIDTH)
                {
                    g = BoardArr[itemIDLeft, startGem.Y];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (addNextRight && itemIDRight >= 0)
                {
                    g = BoardArr[itemIDRight, startGem.Y];
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }

                if (!addNextLeft && !addNextRight)
                {
                    break;
                }
            }

           
            // crossSize is how far the corner fill reaches from the gem; only the three cross
            // powers reach this branch.
            int crossSize = 1;
            switch (startGem.activePower)
            {
                case GemRenderer.POWER.CROSS_BLOW_3:
                    crossSize = 3;
                    break;
                case GemRenderer.POWER.CROSS_BLOW_2:
                    crossSize = 2;
                    break;
                case GemRenderer.POWER.CROSS_BLOW_1:
                    crossSize = 1;
                    break;
            }
            
            // With offsets i+1 and j+1 running from 1 to crossSize, the four calls fill the four
            // corner quadrants. Together with the row and column, the blast covers the square of
            // side 2*crossSize+1 around the gem. CROSS_BLOW_2 adds 4 cells per quadrant, 16 in
            // all, completing a 5x5 square. These coordinates are not bounds-checked here; getCell
            // receives them as computed.
            for (int i = 0; i < crossSize; i++)
            {
                for (int j = 0; j < crossSize; j++)
                {
                    //right up
                    g = getCell(startGem.X + 1 * (i + 1), startGem.Y + 1 * (j + 1));
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                    //right down
                    g = getCell(startGem.X + 1 * (i + 1), startGem.Y - 1 * (j + 1));
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                    //left up
                    g = getCell(startGem.X - 1 * (i + 1), startGem.Y + 1 * (j + 1));
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                    //left down
                    g = getCell(startGem.X - 1 * (i + 1), startGem.Y - 1 * (j + 1));
                    if (g != null && g.IsDestroyable())
                    {
                        g.customBlowCnt = blowBreak;
                        AddGemsToDestroy(g, startGem);
                    }
                }
            }
            
        }

        //colorful also makes chain reaction on painted cell 
        if (startGem.TypeSolid == Gem.TYPE.T_COLORFUL)
        {
            // A colourful gem whose colour differs from selectedType takes the type of the gem
            // whose blast reached it. If there is no such gem, or it is colourful, a clock or a
            // lupa, the colourful gem takes selectedType instead.
            if (startGem.ColorfulType != selectedType)
            {
                if (addedBy != null && addedBy.Type != Gem.TYPE.T_COLORFUL && addedBy.Type != Gem.TYPE.T_CLOCK && addedBy.Type != Gem.TYPE.T_LUPA)
                {
                    startGem.SetColorfulType(addedBy.Type);
                }
                else
                {
                    startGem.SetColorfulType(selectedType);
                }
            }

            // Once a real colour is set, every destroyable gem of that type on the board, except
            // unicolor gems, is added recursively, so their own powers fire too. This runs after
            // any line or cross spread above, whatever power the colourful gem has.
            if (startGem.ColorfulType != Gem.TYPE.T_COLORFUL && startGem.ColorfulType != Gem.TYPE.T_INVALID)
            {
                for (int i = 0; i < BOARD_WIDTH; i++)
                {
                    for (int j = 0; j < BOARD_HEIGHT; j++)
                    {
                        g = BoardArr[i, j];
                        if (g == null) continue;
                        if (g.IsDestroyable() && g.Type == startGem.ColorfulType && g.Type != Gem.TYPE.T_UNICOLOR)
                        {
                            g.customBlowCnt = blowBreak;
                            AddGemsToDestroy(g, startGem);
                        }
                    }
                }
            }
        }

    }


    /// <summary>
    /// Returns the neighbours of (startX, startY) whose type matches exactly. The four orthogonal
    /// cells come first in the order y-1, x-1, x+1, y+1, and the four diagonals follow only when
    /// includeDiagonal is set. Dark gems are looked up through getCellFromDark instead of getCell.
    /// Empty cells are skipped, so the list holds 0 to 8 gems.
    /// </summary>
    private List<Gem> GetNeighboursByType(int startX, int startY, Gem.TYPE type, bool includeDiagonal = false)
    {
        List<Gem> ls = new List<Gem>();
        bool darkGems = (type == Gem.TYPE.T_DARK);

        Gem gem = null;


        //look in 4 dirs for neightbours of given type
        if (darkGems)
        {
            gem = getCellFromDark(startX, startY - 1);
        }
        else
        {
            gem = getCell(startX, startY - 1);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }

        if (darkGems)
        {
            gem = getCellFromDark(startX - 1, startY);
        }
        else
        {
            gem = getCell(startX - 1, startY);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }

        if (darkGems)
        {
            gem = getCellFromDark(startX + 1, startY);
        }
        else
        {
            gem = getCell(startX + 1, startY);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }

        if (darkGems)
        {
            gem = getCellFromDark(startX, startY + 1);
        }
        else
        {
            gem = getCell(startX, startY + 1);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }

        if (!includeDiagonal)
        {
            return ls;
        }

        if (darkGems)
        {
            gem = getCellFromDark(startX - 1, startY - 1);
        }
        else
        {
            gem = getCell(startX - 1, startY - 1);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }


        if (darkGems)
        {
            gem = getCellFromDark(startX + 1, startY - 1);
        }
        else
        {
            gem = getCell(startX + 1, startY - 1);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }


        if (darkGems)
        {
            gem = getCellFromDark(startX - 1, startY + 1);
        }
        else
        {
            gem = getCell(startX - 1, startY + 1);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }


        if (darkGems)
        {
            gem = getCellFromDark(startX + 1, startY + 1);
        }
        else
        {
            gem = getCell(startX + 1, startY + 1);
        }
        if (gem != null && gem.Type == type)
        {
            ls.Add(gem);
        }

        return ls;
    }

    /// <summary>
    /// Uses the same neighbour order as GetNeighboursByType, but condition decides which cells
    /// join. The condition receives the raw getCell result before any null check, so it must accept
    /// null and reject empty cells to keep nulls out of the list.
    /// </summary>
    private List<Gem> GetNeighboursByCondition(int startX, int startY, bool includeDiagonal,
        Func<Gem, bool> condition)
    {
        List<Gem> ls = new List<Gem>();

        Gem gem = null;


        //look in 4 dirs for neightbours matching the condition


        gem = getCell(startX, startY - 1);
        if (condition(gem))
        {
            ls.Add(gem);
        }


        gem = getCell(startX - 1, startY);
        if (condition(gem))
        {
            ls.Add(gem);
        }


        gem = getCell(startX + 1, startY);
        if (condition(gem))
        {
            ls.Add(gem);
        }


        gem = getCell(startX, startY + 1);
        if (condition(gem))
        {
            ls.Add(gem);
        }


        if (!includeDiagonal)
        {
            return ls;
        }


        gem = getCell(startX - 1, startY - 1);
        if (condition(gem))
        {
            ls.Add(gem);
        }


        gem = getCell(startX + 1, startY - 1);
        if (condition(gem))
        {
            ls.Add(gem);
        }


        gem = getCell(startX - 1, startY + 1);
        if (condition(gem))
        {
            ls.Add(gem);
        }

        gem = getCell(startX + 1, startY + 1);
        if (condition(gem))
        {
            ls.Add(gem);
        }

        return ls;
    }

    /// <summary>
    /// Picks a random chain of three or more connected gems to show as a hint, or returns null if
    /// no starting gem yields one.
    /// </summary>
    private List<Gem> GetHint()
    {
        List<Gem> allgems = new List<Gem>();


        // Only non-null gems that are both destroyable and selectable can start a chain. Their
        // Check flags are cleared here because findChain and getNeighbors use Check to mark
        // visited gems.
        for (int i = 0; i < width; i++)
        {
            for (int j = (height - 1); j >= 0; j--)
            {
                Gem c = getCell(i, j);

                if (c == null)
                {
                    continue;
                }

                if (!c.IsDestroyable() || !c.IsSelectable())
                {
                    continue;
                }

                c.Check = false;
                allgems.Add(c);
            }
        }

        // count is fixed before the loop and each failed start is removed, so there are at most
        // that many attempts, each from a different gem. Random.Range with int arguments excludes
        // its upper bound, so the index stays valid as the list shrinks; with 3 gems left it gives
        // 0, 1 or 2.
        int count = allgems.Count;

        for (int i = 0; i < count; i++)
        {
            Gem center = allgems[UnityEngine.Random.Range(0, allgems.Count)];
            List<Gem> chain = findChain(center);

            // The chain always contains the starting gem, so Count > 2 means at least two
            // connected gems besides it.
            if (chain.Count > 2)
            {
                return chain;
            }

            allgems.Remove(center);
        }

        return null;
    }

    /// <summary>
    /// Breadth-first flood from center. q is the frontier, taken from its front, and result keeps
    /// every gem ever queued, starting with center. A neighbour joins when Gem.IsConnection accepts
    /// it for center's type and the current gem. Processed gems are marked Check, which
    /// getNeighbors skips, and q.Contains stops a gem from being queued twice, so no gem enters
    /// result twice.
    /// </summary>
    private List<Gem> findChain(Gem center)
    {
        List<Gem> result = new List<Gem>();
        List<Gem> q = new List<Gem>();

        result.Add(center);
        q.Add(center);

        // n caps the work at 1000 expanded gems; anything still queued after that stays in result
        // without its own neighbours being searched.
        for (int n = 1000; n > 0 && q.Count > 0; n--)
        {
            Gem current = q[0];
            current.Check = true;

            List<Gem> ns = this.getNeighbors(current);

            for (int i = 0; i < ns.Count; i++)
            {
                if (ns[i] != null && Gem.IsConnection(center.Type, ns[i], current) && !q.Contains(ns[i]))
                {
                    q.Add(ns[i]);
                    result.Add(ns[i]);
                }
            }

            q.RemoveAt(0);
        }

        return result;
    }

    /// <summary>
    /// Lists the up to eight surrounding cells that hold a destroyable gem not yet marked Check,
    /// orthogonal neighbours first and then diagonals.
    /// </summary>
    private List<Gem> getNeighbors(Gem center)
    {
        List<Gem> ns = new List<Gem>();
        int x = center.X;
        int y = center.Y;

        Gem n = getCell(x - 1, y);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }

        n = getCell(x + 1, y);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }

        n = getCell(x, y + 1);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }

        n = getCell(x, y - 1);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }


        n = getCell(x + 1, y - 1);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }

        n = getCell(x + 1, y + 1);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }

        n = getCell(x - 1, y - 1);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }

        n = getCell(x - 1, y + 1);
        if (n != null && !n.Check && n.IsDestroyable())
        {
            ns.Add(n);
        }

        return ns;
    }

    /// <summary>
    /// Plays the selection sound, passing the current number of selected cells.
    /// </summary>
    private void selectGemSnd()
    {

        SndManager.Instance.PlayGemsSelect(this.selectedCells.Count);
    }

}
