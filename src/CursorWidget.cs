/*
 * Draws a software cursor as an NGUI sprite that follows the mouse. Every frame the panel depth is
 * forced to 10001, the sprite is hidden while the mouse is off screen, and otherwise it is moved
 * to the mouse. SetCursor swaps the sprite image and resizes it to its pixel size.
 */
using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class CursorWidget : MonoBehaviour
{
    [SerializeField] private UIPanel target;
    [SerializeField] private UISprite cursor;
    private UIRoot root;
    /// <summary>
    /// Static, so every instance writes to the same flag; it holds the visibility from the latest
    /// Update.
    /// </summary>
    public static bool isActive;
    
    private void Awake()
    {
        if (target == null)
            target = gameObject.GetComponent<UIPanel>();
        if (cursor == null)
            cursor = gameObject.GetComponentInChildren<UISprite>();
    }

    public UIAtlas CursorAtlas
    {
        get { return cursor.atlas; }
    }

    public GameObject Cursor
    {
        get { return cursor.gameObject; }
    }

    // Update is called once per frame
    void Update()
    {
        // An active sprite object is switched off first. The checks below switch it back on
        // whenever the mouse is inside the screen.
        if (Cursor.activeSelf)
            Cursor.SetActive(false);

        target.depth = 10001;

        isActive = CheckCursorVisible();
        if (isActive && !cursor.gameObject.activeSelf)
            NGUITools.SetActive(cursor.gameObject, true);
        if (!isActive && cursor.gameObject.activeSelf)
            NGUITools.SetActive(cursor.gameObject, false);

        if (isActive)
        {
            // Converts mouse pixels, which start at the bottom-left, to coordinates centred on the
            // screen. On a 1280x720 screen the mouse at (640,360) gives (0,0). The halves use
            // integer division.
            cursor.transform.localPosition = new Vector3(Input.mousePosition.x - Screen.width / 2,
                                                  Input.mousePosition.y - Screen.height / 2);
        }
    }

    private bool CheckCursorVisible()
    {
        var pointX = Input.mousePosition.x;
        var pointY = Input.mousePosition.y;

        // The edges count as inside, so x equal to 0 or to Screen.width is still visible.
        return !(pointX < 0 || pointX > Screen.width || pointY < 0 || pointY > Screen.height);
    }

    public void SetCursor(string _spriteName)
    {
        cursor.spriteName = _spriteName;
        cursor.MakePixelPerfect();
    }

    /// <summary>
    /// Reactivates the sprite object when the widget is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        Cursor.SetActive(true);
    }
}
