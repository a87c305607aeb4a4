/*
 * A right click on the minimap orders the selected units to the matching point of the ground:
 * a move, or an attack-move while LeftAlt is held.
 */
using UnityEngine;

public class MiniMap : MonoBehaviour {

    public Click clikref;

    void Update()
    {
        if (clikref == null || !Input.GetMouseButtonDown(1))
            return;

        RectTransform rect = GetComponent<RectTransform>();
        Vector3 local = Input.mousePosition - rect.position;
        float u = local.x / rect.sizeDelta.x + 0.5f;
        float v = local.y / rect.sizeDelta.y + 0.5f;
        if (u < 0 || u > 1 || v < 0 || v > 1)
            return;

        Bounds ground = GameObject.FindGameObjectWithTag("Ground").GetComponent<Collider>().bounds;
        Vector3 pos = new Vector3(ground.min.x + u * ground.size.x, ground.max.y, ground.min.z + v * ground.size.z);

        if (Input.GetKey(KeyCode.LeftAlt))
            clikref.ClickAtkMoveOrder(pos);
        else
            clikref.ClickMoveOrder(pos);
    }
}
