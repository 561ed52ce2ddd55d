/*
 * Drives the SelectGame scene with Player.Run command scripts and checks the printed tree and
 * saved PlayerPrefs: the game list and coin count at start, the analytics event and home scene
 * that follow a game button, and a VR cursor click. Each Player.Run returns its output, its prefs
 * text and the data folder it used. The last test instead starts a PlaySession and sends trigger
 * messages to the cursor itself.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SelectGameTests
{
    [Fact]
    public void StartShowsOneButtonPerGameAndSavedCoins()
    {
        var first = Player.Run("show Canvas");
        Assert.Contains("Coins : 300\"", first.Output);
        foreach (var game in new[] { "PackWords", "Bonza", "Bubbles", "Snake", "LinkTwo", "OddOneOut", "OneLine", "WordStacks" })
            Assert.Contains("DisplayName <" + game + "Name>", first.Output);
        Assert.Contains("\n    4\n      GameButton1(Clone)", first.Output);
        // Carriage returns are stripped so the check holds with either line ending in the prefs
        // file.
        Assert.Contains("\"Coins\": {\n    \"int\": 300", first.Prefs.Replace("\r", ""));

        // Rewriting the saved prefs in the same folder before a second run shows that the coin
        // label is read from PlayerPrefs.
        File.WriteAllText(Path.Combine(first.DataDir, "PlayerPrefs.json"), first.Prefs.Replace("300", "120"));
        var second = Player.Run("show Canvas/Coins", dataDir: first.DataDir);
        Assert.Contains("Coins \"Coins : 120\"", second.Output);
    }

    [Fact]
    public void PickingAGameSendsItsEventAndOpensItsScene()
    {
        var run = Player.Run("click Canvas/Games/1/GameButton2(Clone)\nscene");
        Assert.Contains("DevToDev event: Bonza", run.Output);
        Assert.Contains("> scene\nBonzaHome", run.Output);
    }

    [Fact]
    public void VRCursorClickGoesToTheColliderItIsStillIn()
    {
        PlaySession.Start();
        var cursor = new GameObject("Cursor").AddComponent<UnityEngine.UI.Extensions.VRCursor>().gameObject;
        var pressed = new List<string>();
        Collider Target(string name)
        {
            var target = new GameObject(name);
            target.AddComponent<Button>().onClick.AddListener(() => pressed.Add(name));
            return target.AddComponent<Collider>();
        }
        Collider a = Target("A"), b = Target("B");
        // As the physics engine reports them: into A, into B, out of A while still in B.
        cursor.SendMessage("OnTriggerEnter", a);
        cursor.SendMessage("OnTriggerEnter", b);
        cursor.SendMessage("OnTriggerExit", a);
        PlaySession.Run("down 5 5\nup");
        Assert.Contains("B", pressed);
        Assert.DoesNotContain("A", pressed);
    }
}
