/*
 * Builds the board's visuals from the cell contents that getCell returns: a tile under each real
 * cell, border pieces on sides that face an empty cell, corner and connector pieces at shared cell
 * corners, half crosses along the outer edges, and an ornament near each board corner. A cell
 * counts as empty when getCell returns null or a gem of type T_HOLE. All the work happens in
 * createBoard, in fixed passes: tiles first, then cells with i and j both at least 1, then row 0
 * with the last row, then column 0 with the last column, then four ornament scans. Cell (i, j) is
 * centred at FIELD_ANCHOR + (i * WIDTH_CELL, -j * WIDTH_CELL), so j grows downward on screen and j
 * - 1 is the row above. Frame pieces are parented to BoardAnchor, tiles are left unparented, and
 * ornament copies go under their template's parent.
 */
using System;
using UnityEngine;


public partial class GameLogic : ASimpleSingleton<GameLogic>
{
    /// <summary>
    /// Only creates, moves and activates objects and removes nothing made before. It reads the grid
    /// through getCell, width and height, so these must hold the level's cells before it is called.
    /// </summary>
    void createBoard()
    {
        // Z angles for the single-edge piece RamkaSmall: 0 is used for a cell's top edge, 90 for
        // the left, -90 for the right and -180 for the bottom, each paired with a half-cell offset
        // toward that side.
        float r_90 = 90;
        float r_0 = 0;
        float r_m90 = -90;
        float r_m180 = -180;
        // w is the cell size used for half-cell offsets. For example, if WIDTH_CELL were 1, a
        // cell's side pieces would sit 0.5 from its centre.
        float w = WIDTH_CELL;

		// First pass: one BoardTile at the centre of each real cell. Null cells and T_HOLE cells
		// get none, and every later pass uses the same null-or-hole test to decide that a cell is
		// empty.
		for (int i = 0; i < width; i++)
		{
			// Rows go from height - 1 down to 0, so within each column the bottom row's tile is
			// created first.
			for (int j = height - 1; j >= 0; j--)
			{
                Gem gem = this.getCell(i, j);

                if (gem == null)
                    continue;

                if (gem.Type == Gem.TYPE.T_HOLE)
                    continue;

                // Tiles are not reparented to BoardAnchor, unlike the frame pieces created in the
                // later passes.
                GameObject go_tile = GameObject.Instantiate(
                    BoardTile, FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0), Quaternion.identity) as GameObject;
		    }
		}

        // Second pass over cells with i >= 1 and j >= 1, so every visited cell has a left and an
        // upper neighbour inside the grid. Row 0 and column 0 get their own loops further down.
        // For each cell it places borders, outer corners, and one piece at the shared corner of
        // the 2x2 block (i - 1, j - 1), (i, j - 1), (i - 1, j), (i, j).
        for (int i = 1; i < width; i++)
        {
            for (int j = 1; j < height; j++)
            {
                Gem gem = this.getCell(i, j);
                // Each flag means the cell itself is real and the neighbour on that side is null
                // or a hole, so that side needs a border. For an empty cell all four stay false
                // and it gets no border or outer corner here.
                bool need_l = false;
                bool need_t = false;
                bool need_r = false;
                bool need_b = false;

                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    gem = this.getCell(i - 1, j);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        need_l = true;
                    }

                    // For i = width - 1 this reads one column past the grid, and for j = height -
                    // 1 the read below reads one row past it, so getCell's answer for those
                    // coordinates decides whether the outer right and bottom borders appear.
                    gem = this.getCell(i + 1, j);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        need_r = true;
                    }

                    gem = this.getCell(i, j - 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        need_t = true;
                    }

                    gem = this.getCell(i, j + 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        need_b = true;
                    }
                }

                // Each border starts at the cell centre and moves half a cell toward the open
                // side. Example with w = 1 and cell (2, 3): the centre is (2, -3) from
                // FIELD_ANCHOR, so the left border lands at (1.5, -3), rotated 90.
                if (need_l)
                {
                    var ll = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                    // Names join i and j with no separator, so they only label objects; cells (1,
                    // 12) and (11, 2) both give Border_L_112.
                    ll.name = "Border_L_" + i + j;
                    ll.transform.parent = BoardAnchor;
                    ll.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, 0,0); 
                    ll.transform.eulerAngles = new Vector3(0,0, r_90);
                }
                if (need_t)
                {
                    var ll = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                    ll.name = "Border_T_" + i + j;
                    ll.transform.parent = BoardAnchor;
                    // Subtracting (0, -w/2) raises the top border half a cell, because a lower row
                    // index means a higher y.
                    ll.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f * -1, 0);
                    ll.transform.eulerAngles = new Vector3(0, 0, r_0);
                }
                if(need_r)
                {
                    var ll = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                    ll.name = "Border_R_" + i + j;
                    ll.transform.parent = BoardAnchor;
                    ll.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w*0.5f * -1, 0, 0);
                    ll.transform.eulerAngles = new Vector3(0, 0, r_m90);
                }
                if (need_b)
                {
                    var ll = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                    ll.name = "Border_B_" + i + j;
                    ll.transform.parent = BoardAnchor;
                    ll.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f, 0);
                    ll.transform.eulerAngles = new Vector3(0, 0, r_m180);
                }


                // Outer corners: when two adjacent sides both need borders, a RamkaCorner_2 goes
                // at their shared cell corner, but only if the diagonal cell beyond that corner is
                // null or a hole too. Rotations are -90 bottom-right, 0 top-right, -180
                // bottom-left and 90 top-left.
                if (need_b && need_r)//выступы
                {
                    gem = this.getCell(i + 1, j + 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        var ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                        ll2.name = "RamkaCorner_2" + i + j;
                        ll2.transform.parent = BoardAnchor;
                        // Subtracting (-w/2, w/2) moves the piece to x + w/2, y - w/2, the cell's
                        // bottom-right corner.
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(-w* 0.5f, w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, -90);   
                    }
                }
                if (need_t && need_r)//выступы
                {
                    gem = this.getCell(i + 1, j - 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        var ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                        ll2.name = "RamkaCorner_2" + i + j;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(-w * 0.5f, -w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, 0);
                    }
                }

                // need_b and need_l are only set when (i, j) is real, so g_local is a real gem
                // here and the diagonal (i - 1, j + 1) decides the piece. An empty diagonal gives
                // an outer corner at -180. A real gem there gives a LacznikCross rotated 90 at the
                // same point.
                if (need_b && need_l)//выступы
                {
                    gem = this.getCell(i - 1, j + 1);
                    Gem g_local = this.getCell(i, j);
                    if (g_local.Type != Gem.TYPE.T_HOLE && (gem == null || gem.Type == Gem.TYPE.T_HOLE))
                    {
                        var ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                        ll2.name = "RamkaCorner_2" + i + j;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, -180);
                    }
                    else if (g_local.Type == Gem.TYPE.T_HOLE && gem != null && gem.Type != Gem.TYPE.T_HOLE)
                    {
                        var ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                        ll2.name = "RamkaCorner_2" + i + j;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, -180);
                    }
                    else
                    {
                        var ll2 = UnityEngine.Object.Instantiate<GameObject>(LacznikCross);
                        ll2.name = "LacznikCross" + i + j;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, 90);
                    }
                }

                if (need_t && need_l)//выступы
                {
                    gem = this.getCell(i - 1, j - 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        var ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                        ll2.name = "RamkaCorner_2" + i + j;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, 90);
                    }
                }

                // Shared-corner piece at the top-left corner of (i, j). need_HalfRamka1 is set
                // when either diagonal pair of the 2x2 block holds two real cells: (i - 1, j - 1)
                // with (i, j), or (i - 1, j) with (i, j - 1).
                bool need_HalfRamka1 = false;
                gem = this.getCell(i - 1, j - 1);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    gem = this.getCell(i, j);
                    if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                    {
                        need_HalfRamka1 = true;
                    }
                }
                gem = this.getCell(i - 1, j);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    gem = this.getCell(i, j - 1);
                    if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                    {
                        need_HalfRamka1 = true;
                    }
                }
               
                if (need_HalfRamka1)
                {
                    // In this case a GemCross is always placed at the shared corner. The branches
                    // below may add a RamkaCorner_1 at the same point, rotated according to which
                    // cells of the block are holes.
                    var half_ramka = GameObject.Instantiate<GameObject>(GemCross);
                    half_ramka.name = "Cross_" + i + j;
                    half_ramka.transform.parent = BoardAnchor;
                    half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w*0.5f, 0);
                    gem = this.getCell(i, j);
                    // In these block tests a cell counts as a hole only when it is a non-null
                    // T_HOLE gem. A null cell passes neither the hole test nor the gem test,
                    // unlike the border flags above, where null counts as empty.
                    if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                    {
                        gem = this.getCell(i - 1, j - 1);
                        // (i, j) is real and the opposite cell (i - 1, j - 1) is a hole:
                        // RamkaCorner_1 at 90, whatever the other two cells hold.
                        if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                        {
                            half_ramka = GameObject.Instantiate<GameObject>(RamkaCorner_1);
                            half_ramka.name = "RamkaCorner_1" + i + j;
                            half_ramka.transform.parent = BoardAnchor;
                            half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                            half_ramka.transform.eulerAngles = new Vector3(0, 0, 90);
                        }
                        else
                        {
                            // The upper neighbour (i, j - 1) is a hole. If the left neighbour is a
                            // hole too, the trigger must have been the (i - 1, j - 1) and (i, j)
                            // pair, so the block is two gems on one diagonal and two holes on the
                            // other, and it gets a LacznikCross at 0. Otherwise it gets a
                            // RamkaCorner_1 at 0.
                            gem = this.getCell(i, j - 1);
                            if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                            {
                                gem = this.getCell(i - 1, j);
                                if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                {
                                    half_ramka = GameObject.Instantiate<GameObject>(LacznikCross);
                                    half_ramka.name = "LacznikCross" + i + j;
                                    half_ramka.transform.parent = BoardAnchor;
                                    half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                                    half_ramka.transform.eulerAngles = new Vector3(0, 0, 0);
                                }
                                else
                                {
                                    half_ramka = GameObject.Instantiate<GameObject>(RamkaCorner_1);
                                    half_ramka.name = "RamkaCorner_1" + i + j;
                                    half_ramka.transform.parent = BoardAnchor;
                                    half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                                    half_ramka.transform.eulerAngles = new Vector3(0, 0, 0);
                                }
                            }
                            else
                            {
                                // The upper neighbour is not a hole but the left one is:
                                // RamkaCorner_1 at 180. If neither is a hole, only the GemCross
                                // stays.
                                gem = this.getCell(i - 1, j);
                                if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                {
                                    half_ramka = GameObject.Instantiate<GameObject>(RamkaCorner_1);
                                    half_ramka.name = "RamkaCorner_1" + i + j;
                                    half_ramka.transform.parent = BoardAnchor;
                                    half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                                    half_ramka.transform.eulerAngles = new Vector3(0, 0, 180);
                                }
                            }
                        }
                    }
                    else
                    {
                        // (i, j) is empty here, so the (i - 1, j) and (i, j - 1) pair triggered
                        // the cross. A RamkaCorner_1 at -90 is added only when (i - 1, j - 1) is
                        // real as well, leaving (i, j) as the block's single empty cell.
                        gem = this.getCell(i - 1, j - 1);
                        if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                        {
                            half_ramka = GameObject.Instantiate<GameObject>(RamkaCorner_1);
                            half_ramka.name = "RamkaCorner_1" + i + j;
                            half_ramka.transform.parent = BoardAnchor;
                            half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                            half_ramka.transform.eulerAngles = new Vector3(0, 0, -90);
                        }
                    }
                }
                else//нет креста рядом
                {
                    // No diagonal pair is real. The next four checks look for a straight split of
                    // the block into two holes and two gems. Each match becomes a GemCrossHalf at
                    // the shared corner, nudged 0.125 toward the gem side: gems below (-90), gems
                    // above (90), gems on the left (-180), gems on the right (no rotation).
                    bool need_HalfRamka1_1 = false;
                    gem = this.getCell(i - 1, j - 1);
                    if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                    {
                        gem = this.getCell(i, j - 1);
                        if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                        {
                            gem = this.getCell(i, j);
                            if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                            {
                                gem = this.getCell(i - 1, j);
                                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                {
                                    need_HalfRamka1_1 = true;
                                }
                            }
                        }
                    }

                    if (need_HalfRamka1_1)
                    {
                        var half_ramka = GameObject.Instantiate<GameObject>(GemCrossHalf);
                        half_ramka.name = "CrossHalf_" + i + j;
                        half_ramka.transform.parent = BoardAnchor;
                        // Example with w = 1 and cell (3, 2): the shared corner is (2.5, -1.5)
                        // from FIELD_ANCHOR, and the extra -0.125 in y puts the half cross at
                        // (2.5, -1.625), toward the real bottom row.
                        half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL - 0.125f, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                        half_ramka.transform.eulerAngles = new Vector3(0, 0, -90);
                    }
                    else
                    {
                        bool need_HalfRamka1_2 = false;
                        gem = this.getCell(i - 1, j);
                        if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                        {
                            gem = this.getCell(i, j);
                            if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                            {
                                gem = this.getCell(i - 1, j - 1);
                                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                {
                                    gem = this.getCell(i, j - 1);
                                    if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                    {
                                        need_HalfRamka1_2 = true;
                                    }
                                }
                            }
                        }
                        if (need_HalfRamka1_2)
                        {
                            var half_ramka = GameObject.Instantiate<GameObject>(GemCrossHalf);
                            half_ramka.name = "CrossHalf_" + i + j;
                            half_ramka.transform.parent = BoardAnchor;
                            // Top row real and bottom row holes: the same corner point, 0.125
                            // higher, rotated 90.
                            half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL + 0.125f, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                            half_ramka.transform.eulerAngles = new Vector3(0, 0, 90);
                        }
                        else
                        {
                            bool need_HalfRamka1_3 = false;
                            gem = this.getCell(i, j);
                            if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                            {
                                gem = this.getCell(i, j - 1);
                                if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                {
                                    gem = this.getCell(i - 1, j);
                                    if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                    {
                                        gem = this.getCell(i - 1, j - 1);
                                        if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                        {
                                            need_HalfRamka1_3 = true;
                                        }
                                    }
                                }
                            }
                            if (need_HalfRamka1_3)
                            {
                                var half_ramka = GameObject.Instantiate<GameObject>(GemCrossHalf);
                                half_ramka.name = "CrossHalf_" + i + j;
                                half_ramka.transform.parent = BoardAnchor;
                                // Left column real and right column holes: 0.125 left of the
                                // corner point, rotated -180.
                                half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL - 0.125f, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                                half_ramka.transform.eulerAngles = new Vector3(0, 0, -180);
                            }
                            else
                            {
                                bool need_HalfRamka1_4 = false;
                                gem = this.getCell(i - 1, j);
                                if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                {
                                    gem = this.getCell(i - 1, j - 1);
                                    if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                    {
                                        gem = this.getCell(i, j);
                                        if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                        {
                                            gem = this.getCell(i, j - 1);
                                            if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                            {
                                                need_HalfRamka1_4 = true;
                                            }
                                        }
                                    }
                                }
                                if (need_HalfRamka1_4)
                                {
                                    var half_ramka = GameObject.Instantiate<GameObject>(GemCrossHalf);
                                    half_ramka.name = "CrossHalf_" + i + j;
                                    half_ramka.transform.parent = BoardAnchor;
                                    // Right column real and left column holes: 0.125 right of the
                                    // corner point, keeping the prefab's own rotation.
                                    half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL + 0.125f, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                                }
                                else
                                {
                                    // The remaining patterns have three holes and one gem. A lone
                                    // gem at (i - 1, j - 1), or a lone gem at (i, j - 1), ends
                                    // this cell's work with nothing drawn at the shared corner.
                                    bool need_HalfRamka1_locked4 = false;
                                    gem = this.getCell(i, j);
                                    if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                    {
                                        gem = this.getCell(i - 1, j);
                                        if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                        {
                                            gem = this.getCell(i, j - 1);
                                            if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                            {
                                                gem = this.getCell(i - 1, j - 1);
                                                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                                {
                                                    need_HalfRamka1_locked4 = true;
                                                }
                                            }
                                        }
                                    }
                                    if (need_HalfRamka1_locked4)
                                    {
                                        // continue moves straight on to the next j. The two
                                        // lone-gem checks below cannot match once this one has.
                                        continue ;
                                    }

                                    bool need_HalfRamka1_locked5 = false;
                                    gem = this.getCell(i, j);
                                    if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                    {
                                        gem = this.getCell(i - 1, j);
                                        if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                        {
                                            gem = this.getCell(i - 1, j - 1);
                                            if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                            {
                                                gem = this.getCell(i, j - 1);
                                                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                                {
                                                    need_HalfRamka1_locked5 = true;
                                                }
                                            }
                                        }
                                    }
                                    if (need_HalfRamka1_locked5)
                                    {
                                        continue;
                                    }

                                    bool need_HalfRamka1_locked6 = false;
                                    gem = this.getCell(i, j);
                                    if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                    {
                                        gem = this.getCell(i, j - 1);
                                        if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                        {
                                            gem = this.getCell(i - 1, j - 1);
                                            if (gem != null && gem.Type == Gem.TYPE.T_HOLE)
                                            {
                                                gem = this.getCell(i - 1, j);
                                                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                                                {
                                                    need_HalfRamka1_locked6 = true;
                                                }
                                            }
                                        }
                                    }
                                    // Lone gem at (i - 1, j). Only in column 1, where that gem
                                    // sits in column 0, a RamkaCorner_2 at 0 is placed here, which
                                    // is the top-right corner of (0, j). The column-0 loop below
                                    // draws top-left, bottom-left and bottom-right corners but not
                                    // top-right. In other columns that corner comes from the
                                    // need_t && need_r check of cell (i - 1, j).
                                    if (need_HalfRamka1_locked6)
                                    {
                                        if (i == 1)
                                        {
                                            var half_ramka1 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                                            half_ramka1.name = "RamkaCorner_2" + i + j;
                                            half_ramka1.transform.parent = BoardAnchor;
                                            half_ramka1.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                                            half_ramka1.transform.eulerAngles = new Vector3(0, 0, 0);
                                        }
                                        continue;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        // Third pass: row 0 for columns 1 and up, which the second pass skipped. It repeats the
        // border and outer-corner logic for (i, 0), draws part of cell (0, 0) when i is 1, and
        // adds half crosses on the top edge of row 0 and the bottom edge of the last row.
        for (int i = 1; i < width; i++)
        {
            int j = 0;
            GameObject ll2;
            bool need_l = false;
            bool need_t = false;
            bool need_r = false;
            bool need_b = false;

            Gem gem = this.getCell(i, j);
            if (gem != null && gem.Type != Gem.TYPE.T_HOLE )
            {
                gem = this.getCell(i - 1, j);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_l = true;
                }

                gem = this.getCell(i + 1, j);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_r = true;
                }

                // In row 0 the upper neighbour is (i, -1), outside the grid, so need_t depends on
                // what getCell returns for a negative row.
                gem = this.getCell(i, j - 1);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_t = true;
                }

                gem = this.getCell(i, j + 1);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_b = true;
                }
            }
            // Cell (0, 0) is outside both this loop and the column loop. Here, when i is 1, its
            // left and top borders are drawn, along with every outer corner whose two side flags
            // are set. Its right and bottom borders are drawn by the column loop when j is 1.
            // need_r_locked and need_b_locked only feed the corner checks.
            if (i == 1)
            {

                bool need_t_locked = false;
                bool need_b_locked = false;
                bool need_r_locked = false;
                bool need_l_locked = false;

                int j_0 = 0;
                int i_0 = 0;
                gem = this.getCell(i_0, j_0);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    gem = this.getCell(i_0 - 1, j_0);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                        ll2.name = "Border_L_" + i_0 + j_0;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(w * 0.5f, 0, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, r_90);
                        need_l_locked = true;
                    }
                    gem = this.getCell(i_0 + 1, j_0);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        need_r_locked = true;
                    }
                    gem = this.getCell(i_0, j_0 - 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                        ll2.name = "Border_T_" + i_0 + i_0;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f * -1, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, r_0);
                        need_t_locked = true;
                    }
                    gem = this.getCell(i_0, j_0 + 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        need_b_locked = true;

                    }
                }

                //выступы
                if (need_t_locked && need_l_locked)
                {
                    // Unlike the second pass, these corners of (0, 0) are placed without checking
                    // the diagonal cell.
                    ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                    ll2.name = "RamkaCorner_2" + i_0 + j_0;
                    ll2.transform.parent = BoardAnchor;
                    ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                    ll2.transform.eulerAngles = new Vector3(0, 0, 90);   
                }
                if (need_t_locked && need_r_locked)
                {
                    ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                    ll2.name = "RamkaCorner_2" + i_0 + j_0;
                    ll2.transform.parent = BoardAnchor;
                    ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(-w * 0.5f, -w * 0.5f, 0);
                    ll2.transform.eulerAngles = new Vector3(0, 0, 0);
                }
                if (need_b_locked && need_r_locked)
                {
                    ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                    ll2.name = "RamkaCorner_2" + i_0 + j_0;
                    ll2.transform.parent = BoardAnchor;
                    ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(-w * 0.5f, w * 0.5f, 0);
                    ll2.transform.eulerAngles = new Vector3(0, 0, -90);
                }
                if (need_b_locked && need_l_locked)
                {
                    ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                    ll2.name = "RamkaCorner_2" + i_0 + j_0;
                    ll2.transform.parent = BoardAnchor;
                    ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                    ll2.transform.eulerAngles = new Vector3(0, 0, -180); 
                }

            }

            // Outer corners for (i, 0). The top corners and the bottom-right corner are placed
            // without a diagonal check. The bottom-left corner looks at (i - 1, 1): a real gem
            // there gives a LacznikCross at 90, and an empty one gives a RamkaCorner_2 at 180.
            if (need_l && need_t)//выступы
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                ll2.name = "RamkaCorner_2" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, 90);
            }
            if (need_r && need_t)//выступы
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                ll2.name = "RamkaCorner_2" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(-w * 0.5f, -w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            if (need_l && need_b)//выступы
            {
                gem = this.getCell(i - 1, j + 1);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)  //если тут не дырка
                {
                    ll2 = UnityEngine.Object.Instantiate<GameObject>(LacznikCross);
                    ll2.name = "LacznikCross" + i + j;
                    ll2.transform.parent = BoardAnchor;
                    ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                    ll2.transform.eulerAngles = new Vector3(0, 0, 90);
                }
                else
                {
                    ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                    ll2.name = "RamkaCorner_2" + i + j;
                    ll2.transform.parent = BoardAnchor;
                    ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                    ll2.transform.eulerAngles = new Vector3(0, 0, 180);
                }
            }
            if (need_r && need_b)//выступы
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                ll2.name = "RamkaCorner_2" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, j * WIDTH_CELL, 0) - new Vector3(-w * 0.5f, w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, -90);
            }


            // Borders for (i, 0), with the same offsets and rotations as the second pass.
            if (need_l)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_L_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, 0, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_90);
             }
			if (need_t)
			{
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_T_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f * -1, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_0);
            }
			if (need_r)
			{
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_R_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f * -1, 0, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_m90);
 			}
			if (need_b)
			{
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_B_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_m180);
			}

            // Top-edge half cross: where (i - 1, 0) and (i, 0) are both real, a GemCrossHalf at
            // -90 goes at their shared top corner, 0.1 lower. With w = 1 and i = 4, that is (3.5,
            // 0.4) from FIELD_ANCHOR.
            bool need_HalfRamka1_locked5 = false;
            gem = this.getCell(i, j);
            if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
            {
                gem = this.getCell(i - 1, j);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    need_HalfRamka1_locked5 = true;
                }
            }
            if (need_HalfRamka1_locked5)
            {
                var half_ramka = GameObject.Instantiate<GameObject>(GemCrossHalf);
                half_ramka.name = "CrossHalf_" + i + j;
                half_ramka.transform.parent = BoardAnchor;
                half_ramka.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL - 0.1f, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                half_ramka.transform.eulerAngles = new Vector3(0, 0, -90);

            }

            // j is reused for the last row. The same test on (i - 1, height - 1) and (i, height -
            // 1) puts a GemCrossHalf at 90 on the bottom edge, 0.1 above the lower shared corner.
            // With w = 1, height 8 and i = 3, that is (2.5, -7.4).
            j = height - 1;
            bool need_HalfRamka_bottom = false;
            gem = this.getCell(i, j);
            if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
            {
                gem = this.getCell(i - 1, j);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    need_HalfRamka_bottom = true;
                }
            }
            if (need_HalfRamka_bottom)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(GemCrossHalf);
                ll2.name = "CrossHalf_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL + 0.1f, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, 90);
            }
        }

        // Fourth pass: column 0 for rows 1 and up, mirroring the row pass. It draws borders and
        // outer corners of (0, j), the right and bottom borders of (0, 0) when j is 1, and half
        // crosses on the left edge of column 0 and the right edge of the last column.
        for (int j = 1; j < height; j++)
        {
            int i = 0;
            GameObject ll2;
            bool need_l = false;
            bool need_t = false;
            bool need_r = false;
            bool need_b = false;

            Gem gem = this.getCell(i, j);
            if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
            {
                gem = this.getCell(i - 1, j);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_l = true;
                }

                // For column 0 the left neighbour read is (-1, j), outside the grid, so need_l
                // depends on getCell's answer there.
                gem = this.getCell(i + 1, j);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_r = true;
                }

                gem = this.getCell(i, j - 1);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_t = true;
                }
                gem = this.getCell(i, j + 1);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    need_b = true;
                }
            }

            // Completes cell (0, 0) with the right and bottom borders the row pass left out. Its
            // corners were already placed there.
            if (j == 1)
            {
                int j_0 = 0;
                int i_0 = 0;
                gem = this.getCell(i_0, j_0);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    gem = this.getCell(i_0 + 1, j_0);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                        ll2.name = "Border_R_" + i_0 + j_0;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(w * 0.5f * -1, 0, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, r_m90);
                    }
                
                    gem = this.getCell(i_0, j_0 + 1);
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                        ll2.name = "Border_B_" + i_0 + j_0;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i_0 * WIDTH_CELL, -j_0 * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, r_m180);
                    }
                }

            }

            // Outer corners of (0, j). Top-left is placed without a diagonal check. Bottom-left
            // depends on the read of (0, j + 1).
            if (need_l && need_t)//выступы
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                ll2.name = "RamkaCorner_2" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, -w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, 90);
            }
            if (need_l && need_b)//выступы
            {
                gem = this.getCell(i, j + 1);
                if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                {
                    ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                    ll2.name = "RamkaCorner_2" + i + j;
                    ll2.transform.parent = BoardAnchor;
                    ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, w * 0.5f, 0);
                    ll2.transform.eulerAngles = new Vector3(0, 0, 180);
                }
            }
            // Bottom-right corner of (0, j) only when the diagonal (1, j + 1) is also empty. The
            // Debug.Log writes each (i, j) that reaches this check to the console.
            if (need_r && need_b)//выступы
            {
                Debug.Log("aaaaaaaaaaaa " + i + " | " + j + " !!!!!!!!!!!!!!");
                Gem g_local = this.getCell(i, j);
                gem = this.getCell(i + 1, j + 1);
                if (g_local != null && g_local.Type != Gem.TYPE.T_HOLE)
                {
                    if (gem == null || gem.Type == Gem.TYPE.T_HOLE)
                    {
                        ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaCorner_2);
                        ll2.name = "RamkaCorner_2" + i + j;
                        ll2.transform.parent = BoardAnchor;
                        ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(-w * 0.5f, w * 0.5f, 0);
                        ll2.transform.eulerAngles = new Vector3(0, 0, -90);
                    }
                }
            }

            // Borders for (0, j), with the same offsets and rotations as the other passes.
            if (need_l)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_L_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f, 0, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_90);
            }
            if (need_t)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_T_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f * -1, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_0);
            }
            if (need_r)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_R_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f * -1, 0, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_m90);
            }
            if (need_b)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(RamkaSmall);
                ll2.name = "Border_B_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(0, w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, r_m180);
            }

            // Left-edge half cross between (0, j - 1) and (0, j) when both are real. Subtracting
            // (w/2 - 0.1, -w/2) puts it at their shared left corner, moved 0.1 inward, with the
            // prefab's own rotation.
            bool need_HalfRamka_left = false;
            gem = this.getCell(i, j);
            if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
            {
                gem = this.getCell(i, j - 1);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    need_HalfRamka_left = true;
                }
            }
            if (need_HalfRamka_left)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(GemCrossHalf);
                ll2.name = "CrossHalf_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f - 0.1f, -w * 0.5f, 0);
            }

            // i is reassigned to the last column for the matching right-edge test between (width -
            // 1, j - 1) and (width - 1, j). Example with w = 1 and width 7: x = 7 - 0.5 - 0.1 =
            // 6.4, which is 0.1 inside the right edge of column 6, rotated 180.
            i = width - 1;
            bool need_HalfRamka_right = false;
            gem = this.getCell(i, j);
            if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
            {
                gem = this.getCell(i, j - 1);
                if (gem != null && gem.Type != Gem.TYPE.T_HOLE)
                {
                    need_HalfRamka_right = true;
                }
            }
            if (need_HalfRamka_right)
            {
                ll2 = UnityEngine.Object.Instantiate<GameObject>(GemCrossHalf);
                ll2.name = "CrossHalf_" + i + j;
                ll2.transform.parent = BoardAnchor;
                ll2.transform.position = FIELD_ANCHOR + new Vector3((i + 1) * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f + 0.1f, -w * 0.5f, 0);
                ll2.transform.eulerAngles = new Vector3(0, 0, 180);
            }
        }

        // Ornament passes: each board corner gets an OrnamentBoard object whose smallH or bigH and
        // smallV or bigV children are switched on according to the cells around the chosen cell.
        // n_Offset_H limits how many rows each scan tries from its edge: for height 9 it is min(4,
        // 4) = 4, and for height 5 it is min(2, 4) = 2.
        Gem startGem = getCell(0, 0);

        int n_Offset_H = Mathf.Min(height/2, 4);
        bool need_locked = false;        
        bool need_1 = false;
        // Top-left scan: columns 0 to width / 2 - 1, each searched from row 0 downward for its
        // first real cell. need_1 is never set in this loop, so every column in that range is
        // visited. With width 7 that is columns 0 to 2.
        for (int i = 0; i < width / 2; i++)
        {
            if (need_1) break;
            for (int j = 0; j < n_Offset_H; j++)
            {
                startGem = getCell(i, j);
                Gem g1 = getCell(i + 1, j);
                Gem g2 = getCell(i - 1, j);
                Gem g3 = getCell(i, j+1);
                Gem g4 = getCell(i, j-1);
                Gem g5 = getCell(i - 1, j + 1);
                Gem g6 = getCell(i + 1, j + 1);
                Gem g7 = getCell(i + 1, j - 1);
                bool need_H = false;
                bool need_V = false;
                // A real cell above or to the left stops this column's search, so a candidate must
                // have only empty cells, or reads outside the grid, on its top and left sides.
                if (g4 != null && g4.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                if (g2 != null && g2.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                // An empty candidate just moves the search one row down, up to n_Offset_H rows.
                if (startGem == null || startGem.Type == Gem.TYPE.T_HOLE)
                {
                    continue;
                }
                // need_H picks the small horizontal arm when the cell to the right is empty or the
                // up-right diagonal (i + 1, j - 1) is real, and the big one otherwise. need_V does
                // the same with the cell below and the down-left diagonal (i - 1, j + 1).
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g7 != null && g7.Type != Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g3 == null || g3.Type == Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }
                if (g5 != null && g5.Type != Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }


                // When the right, lower and lower-right cells are all empty, the cell stands out
                // alone in this direction. A fresh copy of Ornament_TL is placed for it, all four
                // arms are switched off, the chosen two are switched on, and the column search
                // ends.
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    if (g3 == null || g3.Type == Gem.TYPE.T_HOLE)
                    {
                        if (g6 == null || g6.Type == Gem.TYPE.T_HOLE)
                        {
                            var l_ornam = GameObject.Instantiate<GameObject>(Ornament_TL);
                            // The copy is put under the template's parent and then given the
                            // template's localScale, because assigning a Unity parent keeps the
                            // world scale and so changes the local one.
                            l_ornam.transform.parent = Ornament_TL.transform.parent;
                            l_ornam.SetActive(true);
                            // The ornament goes to the cell's top-left corner and 0.07 further out
                            // on both axes. With w = 1 and cell (0, 0), that is (-0.57, 0.57) from
                            // FIELD_ANCHOR.
                            l_ornam.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f+0.07f, -w * 0.5f - 0.07f, 0);
                            l_ornam.transform.localScale = Ornament_TL.transform.localScale;

                            OrnamentBoard o = l_ornam.GetComponent<OrnamentBoard>();

                            o.smallH.SetActive(false);
                            o.bigH.SetActive(false);
                            o.smallV.SetActive(false);
                            o.bigV.SetActive(false);
                            if (need_H)
                            {
                                o.smallH.SetActive(true);
                            }
                            else
                            {
                                o.bigH.SetActive(true);
                            }
                            if (need_V)
                            {
                                o.smallV.SetActive(true);
                            }
                            else
                            {
                                o.bigV.SetActive(true);
                            }
                            break;
                        }
                    }
                }

                // Otherwise the scene object Ornament_TL itself is moved and activated, but only
                // for the first such cell: need_locked stops later columns from moving it again.
                // Its arms are switched on by the flags without switching any off first.
                if (!need_locked)
                {
                    need_locked = true;
                    Ornament_TL.SetActive(true);
                    Ornament_TL.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(w * 0.5f+ 0.07f, -w * 0.5f - 0.07f, 0);
                    OrnamentBoard o = Ornament_TL.GetComponent<OrnamentBoard>();
                    if (need_H)
                    {
                        o.smallH.SetActive(true);
                    }
                    else
                    {
                        o.bigH.SetActive(true);
                    }
                    if (need_V)
                    {
                        o.smallV.SetActive(true);
                    }
                    else
                    {
                        o.bigV.SetActive(true);
                    }
                }
                // Any real candidate ends this column's search, whether or not an ornament was
                // placed or moved.
                break;
            }
        }
        
        // Flags are reset for the top-right scan, which mirrors the top-left one: columns from
        // width - 1 down to width / 2, with left and right swapped in every neighbour test. With
        // width 7 that is columns 6 down to 3.
        need_locked = false;
        need_1 = false;

        for (int i = width-1; i >= width / 2; i--)
        {
            if (need_1) break;
            for (int j = 0; j < n_Offset_H; j++)
            {
                startGem = getCell(i, j);
                Gem g1 = getCell(i - 1, j);
                Gem g2 = getCell(i + 1, j);
                Gem g3 = getCell(i, j+1);
                Gem g6 = getCell(i + 1, j + 1);
                Gem g4 = getCell(i - 1, j + 1);
                Gem g5 = getCell(i, j - 1);
                Gem g7 = getCell(i - 1, j - 1);
                bool need_H = false;
                bool need_V = false;
                
                // A real cell above or to the right stops this column's search.
                if (g5 != null && g5.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                if (g2 != null && g2.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                if (startGem == null || startGem.Type == Gem.TYPE.T_HOLE)
                {
                    continue;
                }
                // Mirrored flags: need_H uses the left cell and the up-left diagonal (i - 1, j -
                // 1), and need_V uses the cell below and the down-right diagonal (i + 1, j + 1).
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g7 != null && g7.Type != Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g3 == null || g3.Type == Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }
                if (g6 != null && g6.Type != Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }
               
                // Left, lower and lower-left cells all empty: a copy of Ornament_TR is placed,
                // reset and set like the top-left copy, and the column search ends.
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    if (g3 == null || g3.Type == Gem.TYPE.T_HOLE)
                    {
                        if (g4 == null || g4.Type == Gem.TYPE.T_HOLE)
                        {
                            var l_ornam = GameObject.Instantiate<GameObject>(Ornament_TR);
                            l_ornam.transform.parent = Ornament_TR.transform.parent;
                            l_ornam.SetActive(true);
                            // Mirrored offset: half a cell right minus 0.07 in x, and half a cell
                            // up plus 0.07 in y. With w = 1 and cell (6, 0), that is (6.43, 0.57).
                            l_ornam.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(-w * 0.5f+0.07f, -w * 0.5f - 0.07f, 0);
                            l_ornam.transform.localScale = Ornament_TR.transform.localScale;

                            OrnamentBoard o = l_ornam.GetComponent<OrnamentBoard>();
                            o.smallH.SetActive(false);
                            o.bigH.SetActive(false);
                            o.smallV.SetActive(false);
                            o.bigV.SetActive(false);
                            if (need_H) { o.smallH.SetActive(true); }
                            else{o.bigH.SetActive(true);}
                            if (need_V) { o.smallV.SetActive(true); }
                            else{o.bigV.SetActive(true);}
                            break;
                        }
                    }
                }
                // The template Ornament_TR is moved and activated only for the first qualifying
                // cell, guarded by need_locked as in the top-left scan.
                if (!need_locked)
                {
                    need_locked = true;
                    Ornament_TR.SetActive(true);
                    Ornament_TR.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -j * WIDTH_CELL, 0) - new Vector3(-w * 0.5f+0.07f, -w * 0.5f - 0.07f, 0);
                    OrnamentBoard o = Ornament_TR.GetComponent<OrnamentBoard>();
                    if (need_H) { o.smallH.SetActive(true); }
                    else { o.bigH.SetActive(true); }
                    if (need_V) { o.smallV.SetActive(true); }
                    else { o.bigV.SetActive(true); }
                }
                break;
            }
        }

        // Bottom-left scan: columns from 0, each searched upward from the last row to row
        // n_Offset_H. A real cell below or to the left stops a column. need_1 is set only when the
        // template is placed, so the outer loop stops at the next column. A copy placement lets
        // the scan go on.
        need_1 = false;

        for (int i = 0; i < width / 2; i++)
        {
            if (need_1) break;
            for (int j = height - 1; j >= n_Offset_H; j--)
            {
                startGem = getCell(i, j);
                Gem g1 = getCell(i + 1, j);
                Gem g2 = getCell(i - 1, j);
                Gem g3 = getCell(i, j + 1);
                Gem g4 = getCell(i, j - 1);
                Gem g5 = getCell(i + 1, j - 1);
                Gem g6 = getCell(i - 1, j + 1);
                Gem g7 = getCell(i + 1, j + 1);
                bool need_H = false;
                bool need_V = false;

                if (g3 != null && g3.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                if (g2 != null && g2.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                if (startGem == null || startGem.Type == Gem.TYPE.T_HOLE)
                {
                    continue;
                }
                // need_H uses the right cell and the down-right diagonal (i + 1, j + 1), and
                // need_V uses the cell above and the down-left diagonal (i - 1, j + 1).
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g7 != null && g7.Type != Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g4 == null || g4.Type == Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }
                if (g6 != null && g6.Type != Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }

                // Right, upper and upper-right cells all empty: a copy of Ornament_BL is placed,
                // its chosen arms are switched on, and the scan moves to the next column.
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    if (g4 == null || g4.Type == Gem.TYPE.T_HOLE)
                    {
                        if (g5 == null || g5.Type == Gem.TYPE.T_HOLE)
                        {
                            var l_ornam = GameObject.Instantiate<GameObject>(Ornament_BL);
                            l_ornam.transform.parent = Ornament_BL.transform.parent;
                            l_ornam.SetActive(true);
                            // The position starts from the row below, -(j + 1) * WIDTH_CELL, then
                            // moves half a cell up and 0.1 down. With w = 1 and cell (0, 8), that
                            // gives (-0.6, -8.6) from FIELD_ANCHOR, just outside the cell's
                            // lower-left corner.
                            l_ornam.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -(j + 1) * WIDTH_CELL, 0) - new Vector3(w * 0.5f + 0.1f, -w * 0.5f +0.1f, 0);
                            l_ornam.transform.localScale = Ornament_BL.transform.localScale;

                            OrnamentBoard o = l_ornam.GetComponent<OrnamentBoard>();
                            if (need_H) { o.smallH.SetActive(true); }
                            else { o.bigH.SetActive(true); }
                            if (need_V) { o.smallV.SetActive(true); }
                            else { o.bigV.SetActive(true); }
                            break;
                        }
                    }
                }
                // Otherwise the template Ornament_BL is moved and activated with no need_locked
                // guard, and need_1 ends the whole scan after this column.
                Ornament_BL.SetActive(true);
                Ornament_BL.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -(j + 1) * WIDTH_CELL, 0) - new Vector3(w * 0.5f + 0.1f, -w * 0.5f + 0.1f, 0);
                need_1 = true;
                OrnamentBoard o1 = Ornament_BL.GetComponent<OrnamentBoard>();
                if (need_H) { o1.smallH.SetActive(true); }
                else { o1.bigH.SetActive(true); }
                if (need_V) { o1.smallV.SetActive(true); }
                else { o1.bigV.SetActive(true); }
                break;
            }
        }

        // The bottom-right scan mirrors bottom-left: columns from width - 1 down to width / 2,
        // rows from the bottom up to n_Offset_H, stopping a column at a real cell below or to the
        // right.
        need_1 = false;

        for (int i = width-1; i >= width / 2; i--)
        {
            if (need_1) break;
            for (int j = height - 1; j >= n_Offset_H; j--)
            {
                startGem = getCell(i, j);
                Gem g1 = getCell(i - 1, j);
                Gem g2 = getCell(i + 1, j);
                Gem g3 = getCell(i, j + 1);
                Gem g4 = getCell(i, j - 1);
                Gem g5 = getCell(i - 1, j - 1);
                Gem g6 = getCell(i - 1, j + 1);
                Gem g7 = getCell(i + 1, j - 1);
                bool need_H = false;
                bool need_V = false;

                if (g3 != null && g3.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                if (g2 != null && g2.Type != Gem.TYPE.T_HOLE)
                {
                    break;
                }
                if (startGem == null || startGem.Type == Gem.TYPE.T_HOLE)
                {
                    continue;
                }
                // need_H uses the left cell and the down-left diagonal (i - 1, j + 1), and need_V
                // uses the cell above and the up-right diagonal (i + 1, j - 1).
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g6 != null && g6.Type != Gem.TYPE.T_HOLE)
                {
                    need_H = true;
                }
                if (g4 == null || g4.Type == Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }
                if (g7 != null && g7.Type != Gem.TYPE.T_HOLE)
                {
                    need_V = true;
                }

                // Left, upper and upper-left cells all empty: a copy of Ornament_BR is placed with
                // its chosen arms switched on, and the scan moves to the next column.
                if (g1 == null || g1.Type == Gem.TYPE.T_HOLE)
                {
                    if (g4 == null || g4.Type == Gem.TYPE.T_HOLE)
                    {
                        if (g5 == null || g5.Type == Gem.TYPE.T_HOLE)
                        {
                            var l_ornam = GameObject.Instantiate<GameObject>(Ornament_BR);
                            l_ornam.transform.parent = Ornament_BR.transform.parent;
                            l_ornam.SetActive(true);
                            // Mirrored offset in x. With w = 1 and cell (6, 8), x = 6 + 0.5 + 0.1
                            // = 6.6 and y = -9 + 0.5 - 0.1 = -8.6.
                            l_ornam.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -(j + 1) * WIDTH_CELL, 0) - new Vector3(-w * 0.5f - 0.1f, -w * 0.5f+0.1f, 0);
                            l_ornam.transform.localScale = Ornament_BR.transform.localScale;

                            OrnamentBoard o = l_ornam.GetComponent<OrnamentBoard>();
                            if (need_H) { o.smallH.SetActive(true); }
                            else { o.bigH.SetActive(true); }
                            if (need_V) { o.smallV.SetActive(true); }
                            else { o.bigV.SetActive(true); }
                            
                            break;
                        }
                    }
                }
                // Otherwise the template Ornament_BR is moved here, and need_1 stops the scan
                // after this column, as in the bottom-left scan.
                Ornament_BR.SetActive(true);
                Ornament_BR.transform.position = FIELD_ANCHOR + new Vector3(i * WIDTH_CELL, -(j + 1) * WIDTH_CELL, 0) - new Vector3(-w * 0.5f - 0.1f, -w * 0.5f + 0.1f, 0);
                need_1 = true;
                OrnamentBoard o1 = Ornament_BR.GetComponent<OrnamentBoard>();
                if (need_H) { o1.smallH.SetActive(true); }
                else { o1.bigH.SetActive(true); }
                if (need_V) { o1.smallV.SetActive(true); }
                else { o1.bigV.SetActive(true); }
                break;
            }
        }
    }
	
}
