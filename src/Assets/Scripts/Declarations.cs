/*
 * Shared global values: the cell speed with its base value, the dimmed tint for other gems'
 * selection, a stencil ID for reflections, and the language name strings.
 */
using UnityEngine;

public class Declarations
{
    public static float CELL_SPEED = 20f;
    public static float CELL_SPEED_BASE = 20f;
    public static Color GEM_OTHER_SEL = new Color(0.3f, 0.3f, 0.3f, 1f);

    public static int STENCIL_ID_REFLECTION = 5;

    /******************************************************************/

    public const string English = "English";
    public const string Polish = "Polish";
    public const string German = "German";
    public const string Russin = "Russian";
    public const string French = "French";
    public const string Spanish = "Spanish";
}
