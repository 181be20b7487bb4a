using UnityEngine;


[System.Serializable]
public class BoardDrawerSO : ScriptableObject
{
    [System.Serializable]
    public class Cell
    {
        public Gem.TYPE type = Gem.TYPE.T_INVALID;          // T_INVALID: nothing drawn, a spawned gem
        public Gem.TYPE forceGem = Gem.TYPE.T_INVALID;      // the gem under mud or ash; T_INVALID: a spawned one
        public GemRenderer.POWER power = GemRenderer.POWER.NONE;
        public int param = -1;                              // mud/stone/ash/bulb/bomb level, hole: 0 teleport, 1 spawner; -1: none
    }

    public int width = 8;
    public int height = 8;

    // the board row by row from the top (y = 0), width cells a row; a cell left out is an empty one
    public Cell[] cells = new Cell[0];

    /// <summary>
    /// Returned for every cell that is missing or null, so Get only ever reads it.
    /// </summary>
    static readonly Cell emptyCell = new Cell();

    Cell Get(int x, int y)
    {
        // On an 8-wide board, (3, 2) is index 19. An index past the array, or a null entry, reads
        // as an empty cell, which is a spawned gem.
        int i = y * width + x;
        return i < cells.Length && cells[i] != null ? cells[i] : emptyCell;
    }

    public Gem.TYPE GetCell(int x, int y)
    {
        return Get(x, y).type;
    }

    public int GetForceGem(int x, int y)
    {
        return (int)Get(x, y).forceGem;
    }

    public int GetGemPower(int x, int y)
    {
        return (int)Get(x, y).power;
    }

    public int GetCellParam(int x, int y)
    {
        return Get(x, y).param;
    }
}
