//The start: plays Unity's part for the game's scene, and no more.
using System;
using UnityEngine;
using UnityEngine.UI;

public class Program {
    /// <summary>
    /// Builds the objects that the game's scripts look up by name and stores the difficulty and
    /// style index in PlayerPrefs for MainCamera.Start to read. It returns the camera's
    /// StringGenerator, and no script runs until the first Player.Frame.
    /// </summary>
    public static StringGenerator Open (int difficulty, string style) {
        // Find returns the first match in the scene, so objects left from an earlier call, as each
        // test makes, would shadow the new ones.
        Player.scene.Clear();
        PlayerPrefs.SetInt("Difficulty", difficulty);
        PlayerPrefs.SetInt("NodeType", Node.Style(style));
        foreach (string text in new[] { "TimerText", "ScoreText", "OvertimeText", "WinText" }) new GameObject(text).AddComponent<Text>();
        BezierCurve curve = new GameObject("BezierCurveTemp").AddComponent<BezierCurve>();
        for (int i = 0; i < 4; i++) curve.AddPointAt(Vector3.zero);
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>();
        // The prefabs follow the order in which Node.Style numbers the names, so the stored
        // NodeType index points among them.
        camera.AddComponent<MainCamera>().prefabs = new[] { Prefab<Node>(), Prefab<Pride>(), Prefab<Headphones>() };
        new GameObject("Timer").AddComponent<Timer>();
        return camera.AddComponent<StringGenerator>();
    }

    /// <summary>
    /// The template is left inactive so Player.Frame never runs its scripts. Its tied keys go from
    /// white to grey, and its untied keys are a six-colour rainbow.
    /// </summary>
    static GameObject Prefab<T> () where T : Node, new() {
        GameObject prefab = new GameObject(typeof(T).Name);
        prefab.AddComponent<SpriteRenderer>();
        T node = prefab.AddComponent<T>();
        node.tiedColor = new Gradient { colors = new[] { Color.white, new Color(.4f, .4f, .4f, 1) } };
        node.untiedColor = new Gradient { colors = new[] { new Color(1, 0, 0, 1), new Color(1, .5f, 0, 1), new Color(1, 1, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1), new Color(.5f, 0, 1, 1) } };
        prefab.SetActive(false);
        return prefab;
    }

    public static void Main (string[] args) {
        // Any argument count other than two gives -1, and the || below then stops before args[1]
        // is read. For example, "2 NODE" gives difficulty 2.
        int difficulty = Array.IndexOf(new[] { "0", "1", "2" }, args.Length == 2 ? args[0] : "");
        if (difficulty < 0 || Node.Style(args[1]) < 0) {
            Console.WriteLine("usage: dotnet run -- 0|1|2 NODE|PRIDE|HEADPHONES");
            return;
        }
        StringGenerator knot = Open(difficulty, args[1]);
        while (!MainCamera.gameover) Player.Frame(1 / 60f);
        Console.WriteLine(knot.nodeList.Count + " nodes on " + knot.curveList.Count + " curves. " + GameObject.Find("WinText").GetComponent<Text>().text + ", high score " + PlayerPrefs.GetInt("TimedHighScore_" + difficulty));
    }
}
