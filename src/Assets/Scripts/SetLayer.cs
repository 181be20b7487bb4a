/*
 * Applies the configured sorting layer name and order to this object's MeshRenderer on start.
 */
using UnityEngine;

public class SetLayer : MonoBehaviour
{
    public int LayerId;
    public string LayerName = string.Empty;

    void Start()
    {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = LayerName;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = LayerId;
    }
}
