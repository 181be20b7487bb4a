/*
 * Holds the layer index used for gems, as a static field.
 */
using UnityEngine;

public class GAMELayers
{

    public static int L_GEMS = 20;
}
