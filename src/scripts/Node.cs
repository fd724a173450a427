/*
 * Base script for a knot node. Each frame it marks the node sleeping if it has not moved since the
 * last frame, clears the drag flags when the mouse button is up, and then records the position for
 * the next comparison. Subclasses use the protected helpers to draw the line named after their
 * number, add up distance moved and grow their scale.
 */
using System;
using UnityEngine;

public class Node : MonoBehaviour {
    public Gradient untiedColor;
    public Gradient tiedColor;
    public GameObject previousNode;
    public bool untied;
    public bool drag;
    public bool sleeping;
    public bool endNode;
    public float distance;

    protected SpriteRenderer spriteRenderer;
    protected int nodeNumber;
    protected Vector3 lastPosition;
    protected bool lastUntied;
    //the depth that the curve's handles reach
    protected float zMax = 3f;
    protected float zMin = -3f;

    public int NodeNumber { get => nodeNumber; set => nodeNumber = value; }
    public GameObject PreviousNode { get => previousNode; set => previousNode = value; }

    //index into MainCamera.prefabs
    public static int Style (string name) {
        // Names must be upper case: any other spelling gives -1, which Program.Main rejects.
        return Array.IndexOf(new[] { "NODE", "PRIDE", "HEADPHONES" }, name);
    }

    void Start () {
        spriteRenderer = GetComponent<SpriteRenderer>();
        lastPosition = transform.position;
    }

    void Update () {
        // StopJiggle must run before lastPosition is overwritten, or every node would look asleep.
        StopJiggle();
        ResetDrag();
        lastPosition = transform.position;
    }

    public void EndNode () {
        endNode = true;
    }

    protected void DrawLine (Vector3 start, Vector3 end, Color startColor, Color endColor) {
        // Needs an object named "line" plus nodeNumber, such as "line1". If there is none, Find
        // gives null and GetComponent throws.
        LineRenderer line = GameObject.Find("line" + nodeNumber).GetComponent<LineRenderer>();
        line.SetPosition(0, start);
        line.SetPosition(1, end);
        line.startColor = startColor;
        line.endColor = endColor;
    }

    protected bool Moved () {
        return (transform.position - lastPosition).magnitude > 0;
    }

    protected void IncrementDistance () {
        // Measures from the position recorded in the last Update, so it counts this frame's move
        // only when called before Update records the new one.
        distance += (transform.position - lastPosition).magnitude;
    }

    protected void ScaleIncrease (bool instant, Transform target) {
        if (target == null) target = transform;
        // Grows by .1 per call up to 1. For example, .35 becomes .45 and .95 becomes 1.
        float scale = instant ? 1f : Math.Min(target.localScale.x + .1f, 1f);
        target.localScale = new Vector3(scale, scale, scale);
    }

    protected void StopJiggle () {
        sleeping = !Moved();
    }

    protected void ResetDrag () {
        // Releasing the button clears the global MainCamera.dragging as well, so whichever node
        // runs first ends the drag.
        if (!Input.GetMouseButton(0)) {
            drag = false;
            MainCamera.dragging = false;
        }
    }
}
