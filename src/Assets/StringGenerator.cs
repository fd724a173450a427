/*
 * Builds a random knot of string nodes for the saved difficulty. NewKnot clears the shared lists
 * and shapes one random Bézier curve, or two for the headphone style, from a template object. It
 * then starts a coroutine that walks each curve in order and places evenly spaced node objects,
 * one per frame. Each node is linked to the node before it, the last node on each curve is marked
 * as an end, and each node gets a white two-point LineRenderer child.
 * MainCamera.generationFinished is set once every curve is done.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StringGenerator : MonoBehaviour {
    public List<GameObject> nodeList;
    /// <summary>
    /// Running count used to number and name nodes; it is not reset between curves, so names stay
    /// unique across both curves of a headphone knot.
    /// </summary>
    public int nodeCount;
    public List<GameObject> curveList;
	
    /// <summary>
    /// Index of the main-curve node that the headphone branch hangs from; stays 0 for other styles.
    /// </summary>
    private int branchNode;
    private float[] nodeSpace;
    private int difficulty;

    private GameObject bezier;

    public void NewKnot (int nodeType, GameObject[] prefabs) {
        nodeCount = 0;

        curveList = new List<GameObject>();
        branchNode = 0;
        nodeList = new List<GameObject>();

        // Anchor-point count for the main curve is the difficulty's curve value times the style's
        // length factor, truncated, e.g. 20 × 0.8 gives 16.
        difficulty = (int)(DifficultyDropdown.DifficultyScale(PlayerPrefs.GetInt("Difficulty"))["curves"] * LengthModifier(nodeType));
        bezier = RandomCurve(Vector3.zero, difficulty);

        if (nodeType == Node.Style("HEADPHONES")) {
            //grow second curve for headphones
            int localDifficulty = (int)Mathf.Round(DifficultyDropdown.DifficultyScale(PlayerPrefs.GetInt("Difficulty"))["curves"] * LengthModifier(nodeType) * .4f);
            // The branch uses 40% of that count, rounded and raised to at least 2, e.g. 3 × 0.4
            // rounds to 1 and becomes 2.
            if (localDifficulty < 2) localDifficulty = 2;
            Headphones.earbudCount = 0;
            // The branch starts two thirds along the main curve; RandomCurve appends it to
            // curveList, so it is laid out after the main curve.
            RandomCurve(bezier.GetComponent<BezierCurve>().GetPointAt(.66f).Value, localDifficulty);
            float nodeSpace = DifficultyDropdown.DifficultyScale(PlayerPrefs.GetInt("Difficulty"))["nodeSpacing"];
            // Approximates which node sits at that two-thirds point, e.g. length 30 and spacing 2
            // give (int)(15 × 0.66) = node 9.
            branchNode = (int)(bezier.GetComponent<BezierCurve>().length / nodeSpace * .66);
        }
        StartCoroutine(GenerateString(curveList, nodeType, prefabs, branchNode));
    }

    //creates random curves, to spawn possible placements of the string nodes
    private GameObject RandomCurve (Vector3 startPoint, int pointsCount) {
        float handleScale = 3f;
        // Spread of random anchors around the start grows with difficulty, e.g. a curve value of
        // 60 allows up to 2 units on each axis.
        float diffy = DifficultyDropdown.DifficultyScale(PlayerPrefs.GetInt("Difficulty"))["curves"] / 30f;

        // Clones the scene's template curve and strips its first four anchors so only random
        // points remain; the indexing needs the template to hold at least four.
        GameObject curveObj = Instantiate(GameObject.Find("BezierCurveTemp"), Vector3.zero, Quaternion.identity);

        BezierCurve curve = curveObj.GetComponent<BezierCurve>();
        BezierPoint[] points = curve.GetAnchorPoints();
        for (int t = 0; t < 4; t++) {
            curve.RemovePoint(points[t]);
        }

        for (int i = 0; i < pointsCount; i++) {
            BezierPoint point;
            //first point is always the start location
            if (i == 0) {
                point = curve.AddPointAt(startPoint);
            } else {
                point = curve.AddPointAt(new Vector3(UnityEngine.Random.Range(diffy, -diffy), UnityEngine.Random.Range(diffy, -diffy), UnityEngine.Random.Range(diffy, -diffy)) + startPoint);
            }
            // Random handle offsets within 3 units per axis give each anchor its own bend.
            point.handle1 = new Vector3(UnityEngine.Random.Range(handleScale, -handleScale), UnityEngine.Random.Range(handleScale, -handleScale), UnityEngine.Random.Range(handleScale, -handleScale));
        }
	
		curveList.Add (curveObj);
		return curveObj;
    }

    private IEnumerator GenerateString (List<GameObject> curveList, int nodeType, GameObject[] prefabs, int branchNode) {
        for (int n = 0; n < curveList.Count; n++) {

            float nodeSpace = DifficultyDropdown.DifficultyScale(PlayerPrefs.GetInt("Difficulty"))["nodeSpacing"];
            BezierCurve bezier = curveList[n].GetComponent<BezierCurve>();
            float curveLength = bezier.length;
            // Truncated, so a 31-unit curve with spacing 2 gets 15 nodes, and a curve shorter than
            // one spacing gets none.
            int expectedNumberOfNodes = (int)(curveLength / nodeSpace); 
		
            GameObject previousNode = null;
            GameObject nodePrefab = prefabs[nodeType];
            for (int i = 0; i < expectedNumberOfNodes; i++) {

                // Fractions run from 0 up to (n−1)/n, so the last node sits just short of the
                // curve's end.
                Vector3? loc = bezier.GetPointAt((float)i / expectedNumberOfNodes);
                if (loc == null) {
                    // With no point at this fraction, the previous node is made the curve's end
                    // instead.
                    MainCamera.NodeScript (previousNode).EndNode ();
                    yield return null;
                }
                else {
                    GameObject node = Instantiate(nodePrefab, (Vector3)loc, Quaternion.identity);
                    node.name = "node" + nodeCount;
                    MainCamera.NodeScript (node).NodeNumber = nodeCount;

                    //looks for the first node of the headphones
                    if (nodeType == Node.Style("HEADPHONES") && n == 1 && i == 0) {
                        // The branch's first node looks up its main-curve parent by name; it
                        // exists by now because the main curve finishes before the branch starts.
                        node.GetComponent<Headphones>().previousNode = GameObject.Find("node" + branchNode);
                    }
                    if (previousNode) {
                            MainCamera.NodeScript (node).PreviousNode = previousNode;
                    }
                    if (i == expectedNumberOfNodes - 1) {
                            MainCamera.NodeScript (node).EndNode();
                    }

                    GameObject lineObject = new GameObject("line" + nodeCount);
                    LineRenderer line = lineObject.AddComponent<LineRenderer>();
                    line.transform.parent = node.transform;
                    line.startWidth = .4f;
                    line.endWidth = .4f;
                    line.material = new Material(Shader.Find("Sprites/Default"));
                    line.startColor = Color.white;
                    line.endColor = Color.white;
                    line.numPositions = 2;

                    nodeList.Add(node);
                    previousNode = node;
                    nodeCount++;
                    // Yielding after each node spreads creation over frames, one node per frame.
                    yield return null;
                }
            }
        }
        MainCamera.generationFinished = true;
    }

    /// <summary>
    /// Styles 2 and 5 get curves 80% as long; every other style keeps full length.
    /// </summary>
    private float LengthModifier (int nodeType) {
        switch (nodeType) {
            case (2): {
                return .8f;
            }
            case (5): {
                return .8f;
            }
            default: {
                return 1f;
            }
        }
    }
}
