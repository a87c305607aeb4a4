/*
 * Holds three cursor textures and switches the system cursor to white, green or red when asked,
 * using a shared hotSpot and cursorMode; callers choose the colour.
 */
using UnityEngine;

public class Cursor_Change : MonoBehaviour
{
    [SerializeField]
    private LayerMask clickAbleLayer;
    public Texture2D cursorWhite;
    public Texture2D cursorGreen;
    public Texture2D cursorRed;
    public CursorMode cursorMode;
    public Vector2 hotSpot = Vector2.zero;
    // Use this for initialization
    void Start()
    {
    }
  

    // Update is called once per frame
    void Update()
    {
    }

    public void SetWhite()
    {

        Cursor.SetCursor(cursorWhite, hotSpot, cursorMode);
        
    }

    public void SetGreen()
    {

        Cursor.SetCursor(cursorGreen, hotSpot, cursorMode);
        
    }

    public void SetRed()
    {

        Cursor.SetCursor(cursorRed, hotSpot, cursorMode);
        
    }
}
