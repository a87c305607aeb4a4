/*
 * Draws the drag-selection rectangle while the left button is held. The press stores a world
 * anchor, which is the hit point under the pointer or the ray origin if nothing is hit. Each held
 * frame projects the anchor back to screen space so the box stays pinned to the world as the
 * camera moves, and a release hides it.
 */
using UnityEngine;

public class SelectBox : MonoBehaviour
{

    [SerializeField]
    private RectTransform selectSquareImage;
    public Vector3 startPos;
    public Vector3 endPos;

    // Use this for initialization
    void Start()
    {

        selectSquareImage.gameObject.SetActive(false);

    }

    // Update is called once per frame
    void Update()
    {

        RaycastHit hit;

        if (Input.GetMouseButtonDown(0))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                startPos = hit.point;
            }
            else
            {
                startPos = Camera.main.ScreenPointToRay(Input.mousePosition).origin;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            selectSquareImage.gameObject.SetActive(false);
        }

        if (Input.GetMouseButton(0))
        {
            if (!selectSquareImage.gameObject.activeInHierarchy)
            {
                selectSquareImage.gameObject.SetActive(true);
            }

            endPos = Input.mousePosition;

            Vector3 startScreenPos = Camera.main.WorldToScreenPoint(startPos);
            startScreenPos.z = 0;

            // The image is centred between anchor and pointer and sized by their absolute
            // differences; anchor (100,200) and pointer (300,50) give centre (200,125) and size
            // 200 by 150.
            Vector3 squareStartpos = (startScreenPos + endPos) / 2f;

            selectSquareImage.position = squareStartpos;

            float width = Mathf.Abs(startScreenPos.x - endPos.x);
            float height = Mathf.Abs(startScreenPos.y - endPos.y);

            selectSquareImage.sizeDelta = new Vector2(width, height);

        }
    }
}
