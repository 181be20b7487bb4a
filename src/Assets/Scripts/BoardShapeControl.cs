/*
 * Frames the board with four stretched border sprites and four corner ornaments. The corners are
 * given in the order left-bottom, left-top, right-top, right-bottom.
 */
using UnityEngine;

public class BoardShapeControl : MonoBehaviour {

    public SpriteRenderer ramka_L;
    public SpriteRenderer ramka_R;
    public SpriteRenderer ramka_T;
    public SpriteRenderer ramka_B;

    public Transform ornament_LB;
    public Transform ornament_LT;
    public Transform ornament_RT;
    public Transform ornament_RB;

    void Start () {
    }

    /// <summary>
    /// Scale is reset to 1 first, so the bounds give the sprite's unscaled length. Local Y is then
    /// stretched by edge length divided by that length, and the sprite is pushed outward by half
    /// its thickness. side -1 moves it left or down; side 1 moves it right or up. Example: a
    /// vertical edge 5 units long with a 2.5-unit sprite gets a Y scale of 2.
    /// </summary>
    void SetRamka(SpriteRenderer ramka, Vector3 p1, Vector3 p2 ,bool isHorizontal ,int side, Vector3 extraOffset = default(Vector3)) {
        ramka.transform.localScale = new Vector3(1, 1, 1);
        Bounds b = ramka.bounds;
        
        Vector3 offsetV = Vector3.right;
        float len = b.size.y;
        if (isHorizontal) {
            len = b.size.x;
            offsetV = Vector3.up;
        }
        offsetV *= side;

        float size = 0;
        if (isHorizontal) {
            size = Mathf.Abs(p1.x - p2.x) / len;
        } else {
            size = Mathf.Abs(p1.y - p2.y) / len;
        }

        b = ramka.bounds;
        ramka.transform.localScale = new Vector3(1, size, 1);

        if (isHorizontal){
            offsetV *= b.extents.y;
        } else {
            offsetV *= b.extents.x;
        }

        ramka.transform.position = (Vector3.Lerp(p1, p2, 0.5f) + offsetV) + extraOffset;
    }

    void SetOrnament(Transform ornament, Vector3 pos, Vector3 extraOffset = default(Vector3)) {
        ornament.position = pos + extraOffset;
    }

    public void SetAllRamki(Vector3[] corners) {
        if (corners == null || corners.Length != 4) {
            Debug.LogError("corners == null || corners.Length != 4");
            return;
        }

        SetRamka(ramka_L, corners[0], corners[1], false, -1);
        SetRamka(ramka_T, corners[1], corners[2], true, 1);
        SetRamka(ramka_R, corners[2], corners[3], false, 1);
        // The bottom border gets an extra 0.2-unit upward shift, and each ornament gets its own
        // fixed offset from its corner.
        SetRamka(ramka_B, corners[0], corners[3], true, -1, Vector3.up * 0.2f);
        
        SetOrnament(ornament_LB, corners[0], new Vector3(-0.15f, -0.15f, 0));
        SetOrnament(ornament_LT, corners[1], new Vector3(-0.28f, 0.28f, 0));
        SetOrnament(ornament_RT, corners[2], new Vector3(0.28f, 0.28f, 0));
        SetOrnament(ornament_RB, corners[3], new Vector3(0.28f, -0.1f, 0));

    }
}
