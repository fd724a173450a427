/*
 * Runs the play loop. Start resets the shared static flags and has the StringGenerator on the same
 * object build the knot. Update then waits until generation is done and every node sleeps, and
 * only then lets the player drag a node and checks whether the knot is untied. Other scripts read
 * these flags, and Node.ResetDrag clears dragging.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainCamera : MonoBehaviour {
    public GameObject[] prefabs;
    public static bool setupFinished, generationFinished, gameover, dragging, untied, paused;
    public static int frame;

    private List<GameObject> nodes;
    private GameObject heldNode;

    void Start () {
        setupFinished = generationFinished = gameover = dragging = untied = paused = false;
        frame = 0;
        GetComponent<StringGenerator>().NewKnot(PlayerPrefs.GetInt("NodeType"), prefabs);
        nodes = GetComponent<StringGenerator>().nodeList;
    }

    void Update () {
        // The |= latches, so once setup is finished, later node movement never turns it off.
        setupFinished |= generationFinished && nodes.TrueForAll(node => NodeScript(node).sleeping);
        if (setupFinished && !gameover) {
            Drag();
            if (!untied) Untie();
        }
        frame++;
    }

    private void Drag () {
        Vector3 mouse = GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition);
        if (Input.GetMouseButton(0) && !dragging) {
            // Picks the first node within .25 world units of the mouse in x and y. If there is
            // none, heldNode is null and dragging stays false.
            heldNode = nodes.Find(node => Near(node.transform.position, mouse, .25f));
            if (heldNode) NodeScript(heldNode).drag = dragging = true;
        }
        // Keeps the node's own z, so only x and y follow the mouse.
        if (dragging) heldNode.transform.position = new Vector3(mouse.x, mouse.y, heldNode.transform.position.z);
    }

    //untied: no node but its neighbours lies over it
    private void Untie () {
        foreach (GameObject node in nodes) {
            Node script = NodeScript(node);
            // A node counts as untied when every other node is .2 or more away in x and y, or is
            // its predecessor or successor. In a row .15 apart, neighbours are closer but allowed,
            // and the nodes two places away are .3 off.
            script.untied = nodes.TrueForAll(other => !Near(other.transform.position, node.transform.position, .2f) || other == node || other == script.previousNode || NodeScript(other).previousNode == node);
        }
        if (nodes.TrueForAll(node => NodeScript(node).untied)) {
            // Setting untied stops Update from calling Untie again, so the score rises once per
            // knot.
            untied = true;
            PlayerPrefs.SetInt("TimedScore", PlayerPrefs.GetInt("TimedScore") + 1);
            EventManager.TriggerEvent("untied");
            WinText((int)PlayerPrefs.GetFloat("TimeLeft"), PlayerPrefs.GetInt("TimedScore"), 1);
        }
    }

    private static bool Near (Vector3 a, Vector3 b, float distance) => new Vector3(a.x - b.x, a.y - b.y, 0).magnitude < distance;

    public void WinText (int timeLeft, int score, int outcome) {
        // Outcome 2 reads "Time's up!", and any other value reads "Untied!".
        GameObject.Find("WinText").GetComponent<Text>().text = (outcome == 2 ? "Time's up!" : "Untied!") + " Score " + score + ", " + timeLeft + "s left";
    }

    public static Node NodeScript (GameObject node) => node.GetComponent<Node>();
    public static Color ColorPicker (float r, float g, float b, float a) => new Color(r / 255f, g / 255f, b / 255f, a);
}
