using UnityEngine;

public class MovableItem : MonoBehaviour
{
    public GameObject model;
    public float verticalAmplitude;
    public float verticalSpeed;
    public float circularSpeed;

    // The object that moves: the one SetParentObject gave, else this item's own.
    Transform parentObject;

    bool isFixed;
    bool isDragging;

    // Phase of the vertical bob, in degrees.
    float verticalPhase;

    public void SetParentObject(Transform parent)
    {
        parentObject = parent;
    }

    public void Initialize()
    {
        if (!parentObject)
        {
            parentObject = transform;
        }

        TerrainManager.instance.SetCell(gameObject, Mathf.Floor(parentObject.position.x), Mathf.Floor(parentObject.position.z));
    }

    void Update()
    {
        if (!isFixed)
        {
            // The hover is added as a change to the model's pose, so that other code moving the
            // same model is not overridden.
            float lastOffset = verticalAmplitude * Mathf.Sin(verticalPhase * Mathf.Deg2Rad);
            verticalPhase += verticalSpeed * Time.deltaTime;

            Vector3 position = model.transform.localPosition;
            position.y += verticalAmplitude * Mathf.Sin(verticalPhase * Mathf.Deg2Rad) - lastOffset;
            model.transform.localPosition = position;

            Vector3 angles = model.transform.localEulerAngles;
            angles.y += circularSpeed * Time.deltaTime;
            model.transform.localEulerAngles = angles;
        }
    }

    void OnMouseDown()
    {
        if (!isFixed)
        {
            isDragging = true;
            DragHandleController.instance.SetBool("Visible", true);
        }
    }

    void OnMouseDrag()
    {
        if (isDragging)
        {
            DragHandleController.instance.UpdateHandlePositions(parentObject.position, MouseWorldPoint());
        }
    }

    void OnMouseUp()
    {
        if (isDragging)
        {
            isDragging = false;
            DragHandleController.instance.SetBool("Visible", false);

            Vector3 target = MouseWorldPoint();
            float x = Mathf.Floor(target.x);
            float z = Mathf.Floor(target.z);

            // A cell that holds anything, this item included, leaves it where it was.
            if (!TerrainManager.instance.GetCell(x, z))
            {
                TerrainManager.instance.SetCell(null, Mathf.Floor(parentObject.position.x), Mathf.Floor(parentObject.position.z));
                parentObject.position = new Vector3(x + .5f, parentObject.position.y, z + .5f);
                TerrainManager.instance.SetCell(gameObject, x, z);
                gameObject.SendMessage("OnMoved");
            }
        }
    }

    public void FixPosition(bool b)
    {
        isFixed = b;
    }

    Vector3 MouseWorldPoint()
    {
        return Camera.main.ScreenToWorldPoint(Input.mousePosition);
    }
}
