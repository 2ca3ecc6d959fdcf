/*
 * Places two child end markers at given world points and draws a LineRenderer between them; the
 * most recently started instance is reachable through the static instance property.
 */
using UnityEngine;

public class DragHandleController : MonoBehaviour
{
    Animator animator;
    LineRenderer lr;
    GameObject extremite1;
    GameObject extremite2;

    float rayon = 0.7f;

    // Use this for initialization
    void Start()
    {
        instance = this;
        animator = GetComponent<Animator>();
        lr = GetComponent<LineRenderer>();
        extremite1 = transform.FindChild("extrémité 1").gameObject;
        extremite2 = transform.FindChild("extrémité 2").gameObject;
    }

    public void UpdateHandlePositions(Vector3 pos1, Vector3 pos2)
    {
        Vector3 position1;
        Vector3 position2;

        position1 = gameObject.transform.InverseTransformPoint(pos1);
        // Both markers are forced to local z = -30 whatever depth the input points have.
        position1.z = -30;
        extremite1.transform.localPosition = position1;

        position2 = gameObject.transform.InverseTransformPoint(pos2);
        position2.z = -30;
        extremite2.transform.localPosition = position2;

        lr.SetPosition(0, transform.TransformPoint(position1));
        // The line stops 0.7 world units short of the second marker, measured toward the first; if
        // they are closer than that it ends on the first marker.
        lr.SetPosition(1, Vector3.MoveTowards(transform.TransformPoint(position2), transform.TransformPoint(position1), rayon));
    }

    public void SetBool(string name, bool value)
    {
        animator.SetBool(name, value);
    }

    public static DragHandleController instance
    {
        get;
        private set;
    }
}
