/*
 * Shelf book widget holding the layout data that BookShelf.AddNewBookOnShelf reads: width and
 * height in widget units, offsetPos added to the placed position, and rotChance compared with
 * Random.value to decide a tilt. A click opens the ghost window for ghost books and the preview
 * window otherwise.
 */
using UnityEngine;

public class BookBase : MonoBehaviour {
    public BookType type;
    public GameObject bookCover;
    public UILabel title;

    [HideInInspector]
    public float angle;
    [HideInInspector]
    public BookInfo bookInfo;
    [HideInInspector]
    public bool isGhost;
    public bool isVolume;
    [HideInInspector]
    public GameObject ghost;

    public int width = 60;
    public int height = 380;
    public Vector3 offsetPos  = Vector3.zero;
    public float rotChance = 0.5f;

    public virtual void OnClick() {
        if(isGhost) {
            BookShelf.Instance.uiRamkaGhost.FillRamka(this);
            BookShelf.Instance.uiRamkaGhost.OpenWindow();
        }
        else {
            BookShelf.Instance.uiRamkaBookPreview.FillRamka(this);
            BookShelf.Instance.uiRamkaBookPreview.OpenWindow();
        }
    }

    /// <summary>
    /// A book that is not itself a ghost destroys its linked ghost object when disabled.
    /// </summary>
    public virtual void OnDisable() {
        if(ghost && !isGhost) {
            Destroy(ghost);
        }        
    }
}
