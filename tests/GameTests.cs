/*
 * Plays whole games with xUnit. Open builds a difficulty-0 scene and steps zero-length frames
 * until MainCamera reports setup finished. Each test then moves nodes or the mouse and checks
 * texts, PlayerPrefs, node links, lines and colours. The scene, PlayerPrefs and MainCamera flags
 * are static, so tests reset what they depend on.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GameTests {
    static StringGenerator Open (string style) {
        StringGenerator knot = Program.Open(0, style);
        // The i == 0 case runs one frame even if setupFinished is still true from an earlier test,
        // since MainCamera.Start resets it only during that frame. The loop stops after 5000
        // frames.
        for (int i = 0; i < 5000 && (i == 0 || !MainCamera.setupFinished); i++) Player.Frame(0);
        return knot;
    }

    static string Text (string name) => GameObject.Find(name).GetComponent<Text>().text;

    static void Untie (List<GameObject> nodes) {
        // Nodes .15 apart are within .2 only of their neighbours, so MainCamera.Untie sees every
        // node as untied after one frame.
        for (int i = 0; i < nodes.Count; i++) nodes[i].transform.position = new Vector3(i * .15f, 0, 0);
        Player.Frame(1);
    }

    [Fact]
    public void HeadphonesGrowASecondCurve () {
        StringGenerator knot = Open("HEADPHONES");
        // The length divided by the .25 node spacing gives the index of the node expected at .66
        // of the curve. The loop below expects that node to link back to index (int)(count * .66)
        // and every other node to the one before it.
        float count = knot.curveList[0].GetComponent<BezierCurve>().length / .25f;
        Assert.True(MainCamera.generationFinished && knot.curveList.Count == 2);
        Assert.Equal(knot.curveList[0].GetComponent<BezierCurve>().GetPointAt(.66f), knot.nodeList[(int)count].transform.position);
        for (int i = 1; i < knot.nodeList.Count; i++)
            Assert.Same(knot.nodeList[i == (int)count ? (int)(count * .66) : i - 1], MainCamera.NodeScript(knot.nodeList[i]).previousNode);
    }

    [Fact]
    public void OvertimeLastsWhileANodeIsHeld () {
        GameObject node = Open("NODE").nodeList[0];
        PlayerPrefs.SetInt("TimedScore", 3);
        // The camera sits at the origin with size 5 on 600 pixels, so one world unit is 60 pixels
        // and (400, 300) is the centre; this puts the mouse on the node.
        Input.mousePosition = node.transform.position * 60 + new Vector3(400, 300, 0);
        Input.buttonDown = true;
        Player.Frame(60);
        // This maps to world y = (840 - 300) / 60 = 9, the height asserted below.
        Input.mousePosition = new Vector3(400, 840, 0);
        Player.Frame(.5f);
        Assert.Equal(("+0.50", 9f), (Text("TimerText"), node.transform.position.y));
        Input.buttonDown = false;
        // After release, two zero-length frames are expected to end the game, with TimedScore 3
        // becoming the difficulty-0 high score.
        Player.Frame(0);
        Player.Frame(0);
        Assert.Equal(("Time's up! Score 3, 0s left", 3), (Text("WinText"), PlayerPrefs.GetInt("TimedHighScore_0")));
    }

    [Fact]
    public void KnotInARowIsUntied () {
        PlayerPrefs.SetInt("TimedScore", 0);
        PlayerPrefs.SetFloat("TimeLeft", 0);
        Untie(Open("NODE").nodeList);
        Assert.Equal("Untied! Score 1, 60s left", Text("WinText"));
    }

    [Fact]
    public void PrideLinesAndRainbow () {
        List<GameObject> nodes = Open("PRIDE").nodeList;
        Color Colour (GameObject node) => node.GetComponent<SpriteRenderer>().color;
        LineRenderer line = GameObject.Find("line1").GetComponent<LineRenderer>();
        Assert.Equal((nodes[1].transform.position, nodes[0].transform.position, Colour(nodes[1]), Colour(nodes[0])), (line.GetPosition(0), line.GetPosition(1), line.startColor, line.endColor));
        Untie(nodes);
        Color[] colours = nodes.Select(Colour).ToArray();
        // After untying, every colour must be one of the six untied keys, and there must be at
        // least two distinct colours.
        Assert.True(colours.All(MainCamera.NodeScript(nodes[0]).untiedColor.colors.Contains) && colours.Distinct().Count() > 1);
    }
}
