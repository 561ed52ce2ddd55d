/*
 * Plays the OneLine stroke-drawing game and drives its level editor. Play tests script taps and
 * strokes through Player.Run, with saved progress set by AtLevel, and check curve names and log
 * lines in the output. Two tests build shapes from curves directly and read each curve's Complete
 * flag and whether it still carries an OneLineDrawableSegment, which these tests treat as the sign
 * that a curve can be drawn next. Editor tests press tool buttons and screen points, save levels
 * by name and read the JSON written into the run's data directory.
 */
using System.IO;
using System.Linq;
using OneLine.Core.Curve;
using OneLine.Core.Data;
using OneLine.Core.Game;
using UnityEngine;
using Xunit;

public class OneLineTests
{
    const string Menu = "Canvas/OneLineMenuViewController/Menu/";
    const string Game = "Canvas/OneLineGameViewController/Game/";
    const string Shape = "OneLineGameModeController/OneLineGameModeMain/OneLineDrawableShapeController";

    // Screen points (192 px a world unit, origin at 540 960) of level 2: a triangle A B C with a tail C D.
    const string AtoBtoC = "down 252 768\nmove 320 768\nmove 540 768\nmove 828 768\nmove 770 864\nmove 540 1248\n";
    /// <summary>
    /// C is world (0, 1.5) and D is (0, 3), since 960 + 1.5 * 192 = 1248 and 960 + 3 * 192 = 1536,
    /// so this stroke rises straight from C to D.
    /// </summary>
    const string CtoD = "move 540 1306\nmove 540 1536\n";
    /// <summary>
    /// (482, 1152) is world (-0.3, 1), which lies on the line from C down to A.
    /// </summary>
    const string DtoCtoA = "down 540 1536\nmove 540 1450\nmove 540 1248\nmove 482 1152\nmove 252 768\n";

    static string AtLevel(int index)
    {
        // The stored index is zero-based: index 1 shows LEVEL 2.
        string dir = Player.NewDataDir();
        File.WriteAllText(Path.Combine(dir, "PlayerPrefs.json"), "{\"OL_SDATA_LEVEL\": {\"int\": " + index + "}}");
        return dir;
    }

    [Fact]
    public void MenuPlaysTheSavedLevelAndBackReturnsToThePicker()
    {
        // Level 2 is the triangle and tail as four straight curves numbered 0 to 3, with no
        // spline.
        var run = Player.Run($"show {Menu}label (level num)\nclick {Menu}button (play)\nshow {Shape}", "OneLine", AtLevel(1));
        Assert.Contains("\"LEVEL 2\"", run.Output);
        Assert.Contains("OneLineLinearCurve_3", run.Output);
        Assert.DoesNotContain("OneLineCubicBezierSpline", run.Output);

        var back = Player.Run($"click {Menu}button (back)\nscene", "OneLine");
        Assert.Contains("> scene\nSelectGame", back.Output);
    }

    [Fact]
    public void TracingEveryCurveWinsAndNextSavesAndPlaysTheNextLevel()
    {
        // Level 1 from default data: a straight stroke from world (-1.5, 0) to (0, 0), then an
        // arch over to (1.5, 0). The show in the middle catches the finished straight curve with
        // its renderer, and releasing at the end completes the spline and the level.
        var run = Player.Run($"click {Menu}button (play)\ndown 252 960\nmove 300 960\nmove 400 960\nmove 540 960\n" +
            $"show {Shape}\nmove 612 1068\nmove 684 1104\nmove 756 1068\nmove 828 960\nup\nshow Canvas\n" +
            $"click Canvas/OneLineGameViewController/Win/button (next)\nshow {Shape}", "OneLine");
        Assert.Contains("OnDrawableSegmentComplete(OneLineLinearCurve_1)", run.Output);
        Assert.Contains("  OneLineLinearCurve_1\n    OneLineCurveRenderer\n", run.Output);
        Assert.Contains("OnDrawableSegmentComplete(OneLineCubicBezierSpline_0)", run.Output);
        Assert.Contains("label (complete) \"COMPLETE\"", run.Output);
        // After next, the shape is level 2's and OL_SDATA_LEVEL is saved as 1.
        Assert.Contains("OneLineLinearCurve_3", run.Output.Substring(run.Output.IndexOf("button (next)\n>")));
        Assert.Contains("\"OL_SDATA_LEVEL\": {\n    \"int\": 1", run.Prefs.Replace("\r", ""));
    }

    [Fact]
    public void DeadEndFailsUntilUndoOrRetryAndLettingGoResetsTheStroke()
    {
        // A to B to C to D is a dead end, because D has no other curve and C to A is undrawn, so
        // the later stroke from C to A must not complete curve 2. Undo then takes back curve 3 and
        // retry resets all curves. Letting go partway along A to B logs ResetFrom for curve 0, and
        // the last stroke from there through B to C completes the shape.
        var run = Player.Run($"click {Menu}button (play)\n{AtoBtoC}{CtoD}up\ndown 540 1248\nmove 482 1152\nmove 252 768\nup\n" +
            $"click {Game}button (hint)\nclick {Game}button (undo)\nshow {Shape}\nclick {Game}button (retry)\n" +
            $"{DtoCtoA}move 320 768\nup\ndown 320 768\nmove 540 768\nmove 828 768\nmove 770 864\nmove 540 1248\nup\nshow Canvas", "OneLine", AtLevel(1));
        string failed = run.Output.Substring(0, run.Output.IndexOf("> click " + Game + "button (hint)"));
        Assert.DoesNotContain("OneLineLinearCurve_2)", failed);
        Assert.Contains("> click " + Game + "button (hint)\nHint\n", run.Output);
        Assert.Contains("undo OneLineLinearCurve_3", run.Output);
        Assert.Contains("  OneLineLinearCurve_1\n    OneLineCurveRenderer\n  OneLineLinearCurve_2\n  OneLineLinearCurve_3\n  preview", run.Output);
        Assert.Contains("reset all curves", run.Output);
        Assert.Contains("ResetFrom(OneLineLinearCurve_0)", run.Output);
        Assert.Contains("label (complete) \"COMPLETE\"", run.Output);
    }

    [Fact]
    public void NextAfterTheLastLevelPlaysItAgain()
    {
        // Level index 2 is the last level: the stroke runs from (-1, -2) right to (1, -2), up to
        // (1, 0), over an arch to (-1, 0) and back down. Next logs that level 3 isn't available,
        // shows a shape with a spline, and leaves OL_SDATA_LEVEL at 2.
        var run = Player.Run($"click {Menu}button (play)\ndown 348 576\nmove 400 576\nmove 732 576\nmove 732 650\nmove 732 960\n" +
            "move 692 1098\nmove 540 1176\nmove 388 1098\nmove 348 960\nmove 348 900\nmove 348 576\nup\n" +
            $"click Canvas/OneLineGameViewController/Win/button (next)\nshow {Shape}", "OneLine", AtLevel(2));
        Assert.Contains("level 3 isn't available", run.Output);
        Assert.Contains("OneLineCubicBezierSpline_0", run.Output.Substring(run.Output.IndexOf("isn't available")));
        Assert.Contains("\"int\": 2", run.Prefs);
    }

    [Fact]
    public void CubicBezierEvaluatesAndItsSplitHalvesMeet()
    {
        Vector3 p0 = new Vector3(0, 0), p1 = new Vector3(0, 2), p2 = new Vector3(2, 2), p3 = new Vector3(2, 0);
        Assert.Equal(p0, CubicBezier.Evaluate(p0, p1, p2, p3, 0));
        Assert.Equal(p3, CubicBezier.Evaluate(p0, p1, p2, p3, 1));
        // At t = 0.5 the weights are 1/8, 3/8, 3/8 and 1/8, so x = 3/8 * 2 + 1/8 * 2 = 1 and y =
        // 3/8 * 2 + 3/8 * 2 = 1.5.
        Assert.Equal(new Vector3(1, 1.5f), CubicBezier.Evaluate(p0, p1, p2, p3, 0.5f));

        // SplitLeft returns the half from p0 to the point at t. SplitRight takes the points from
        // the p3 end with the same t and returns the other half starting at p3, so both halves end
        // on the split point.
        var left = CubicBezier.SplitLeft(p0, p1, p2, p3, 0.3f);
        var right = CubicBezier.SplitRight(p3, p2, p1, p0, 0.3f);
        Vector3 split = CubicBezier.Evaluate(p0, p1, p2, p3, 0.3f);
        Assert.Equal(p0, left[0]);
        Assert.Equal(split, left[3]);
        Assert.Equal(split, right[3]);
        Assert.Equal(p3, right[0]);
        // Each half is the curve with its own parameter: t 0.15 lies halfway along the left half
        // (0.3 * 0.5), and t 0.65 halfway along the right half (0.3 + 0.7 * 0.5), read from the
        // split point toward p3. Unity's Vector3 == tolerates the tiny float error that
        // Assert.Equal would not.
        Assert.True(CubicBezier.Evaluate(p0, p1, p2, p3, 0.15f) == CubicBezier.Evaluate(left[0], left[1], left[2], left[3], 0.5f));
        Assert.True(CubicBezier.Evaluate(p0, p1, p2, p3, 0.65f) == CubicBezier.Evaluate(right[3], right[2], right[1], right[0], 0.5f));
    }

    [Fact]
    public void ShapeControllerFindsNeighboursFailsAtADeadEndUndoesAndCompletes()
    {
        PlaySession.Start("OneLine");
        // These are level 2's A, B, C and D in world units.
        var a = new Vector3(-1.5f, -1); var b = new Vector3(1.5f, -1); var c = new Vector3(0, 1.5f); var d = new Vector3(0, 3);
        OneLineCurve[] curves = { OneLineLinearCurve.Create(a, b), OneLineLinearCurve.Create(b, c), OneLineLinearCurve.Create(c, a), OneLineLinearCurve.Create(c, d) };
        var shape = OneLineDrawableShapeController.Create(curves);
        int failed = 0, complete = 0;
        shape.OnShapeFailed += s => failed++;
        shape.OnShapeComplete += s => complete++;
        // The tail C to D starts at C, where B to C and C to A also meet, and ends at D, where no
        // other curve does.
        Assert.Equal(new[] { curves[1], curves[2] }, curves[3].NeighboursStart);
        Assert.Empty(curves[3].NeighboursEnd);

        // The dead-end stroke fails once, leaves C to A undone and leaves no curve on offer.
        PlaySession.Run(AtoBtoC + CtoD + "up");
        Assert.Equal(1, failed);
        Assert.Equal(new[] { true, true, false, true }, curves.Select(x => x.Complete));
        Assert.All(curves, x => Assert.Null(x.GetComponent<OneLineDrawableSegment>()));

        // Undo takes back C to D, and after a short wait both C to A and C to D are offered again
        // from C.
        shape.Undo();
        PlaySession.Run("wait 0.1");
        Assert.Equal(new[] { true, true, false, false }, curves.Select(x => x.Complete));
        Assert.NotNull(curves[2].GetComponent<OneLineDrawableSegment>());
        Assert.NotNull(curves[3].GetComponent<OneLineDrawableSegment>());

        shape.Reset();
        // Only D to C drawn since the reset: undo starts over with every curve open.
        PlaySession.Run("down 540 1536\nmove 540 1450\nmove 540 1248\nup");
        shape.Undo();
        PlaySession.Run("wait 0.1");
        Assert.All(curves, x => Assert.False(x.Complete));
        Assert.All(curves, x => Assert.NotNull(x.GetComponent<OneLineDrawableSegment>()));
        // From D through C to A, then along A to B and up to C: every curve is done, with one
        // completion and no new failure.
        PlaySession.Run(DtoCtoA + "move 320 768\nmove 828 768\nmove 770 864\nmove 540 1248\nup");
        Assert.Equal(1, complete);
        Assert.Equal(1, failed);
        Assert.All(curves, x => Assert.True(x.Complete));
    }

    [Fact]
    public void LettingGoOfAStrokeReoffersTheOtherCurvesFromTheLastCompletedOne()
    {
        PlaySession.Start("OneLine");
        // A tail X to P, then a line and an arch both from P to Q.
        Vector3 x = new Vector3(-2, 0), p = new Vector3(-1, 0), q = new Vector3(1, 0);
        OneLineCurve line = OneLineLinearCurve.Create(p, q);
        OneLineCurve arch = OneLineCubicBezierSpline.Create(new[] { OneLineCubicBezierSplineControlPoint.Create(p, p, p + Vector3.up * 1.5f),
            OneLineCubicBezierSplineControlPoint.Create(q, q + Vector3.up * 1.5f, q) });
        OneLineDrawableShapeController.Create(new[] { OneLineLinearCurve.Create(x, p), line, arch });

        // X to P, up the arch and let go there, then the line from Q: Q doesn't touch the tail.
        PlaySession.Run("down 156 960\nmove 190 960\nmove 270 960\nmove 348 960\nmove 359 1038\nmove 431 1141\nup\n" +
            "down 732 960\nmove 700 960\nmove 540 960\nmove 348 960\nup");
        Assert.True(arch.GetComponent<OneLineDrawableSegment>() != null);
        Assert.False(line.Complete);
    }

    // ---- the level editor: world point (x, y) is screen (540 + 192x, 960 + 192y) until zoomed or panned ----
    const string E = "Canvas/OneLineEditorViewController/";
    static string Tool(string name) => $"click {E}Editor/button (tool) {name}\n";
    static string Click(int x, int y) => $"down {x} {y}\nup\n";
    static string Save(string name) => $"click {E}Editor/button (save)\ntype {E}Save/input field (name) {name}\nclick {E}Save/button (save)\nclick {E}Save/button (close)\n";
    /// <summary>
    /// Gives a spline with anchors at world (-1, 0) and (1, 0). Because the add tool stays active,
    /// a further click appends an anchor: Click(732, 1152) adds (1, 1).
    /// </summary>
    static readonly string SplineAcross = Tool("(create bezier spline)") + Click(348, 960) + Click(732, 960);

    static PlayerRun Editor(string commands) => Player.Run($"click {Menu}button (editor)\n" + commands, "OneLine");

    static OneLineLevelData Saved(PlayerRun run, string name) =>
        JsonUtility.FromJson<OneLineLevelData>(File.ReadAllText(Path.Combine(run.DataDir, "Assets/One Line/Resources/Levels", name + ".json")));

    /// <summary>
    /// Compares only x and y, within 0.02 world units, under four screen pixels at 192 per unit.
    /// </summary>
    static void Near(float x, float y, Vector3 v) => Assert.True(Mathf.Abs(v.x - x) < 0.02f && Mathf.Abs(v.y - y) < 0.02f, $"({x}, {y}) != {v}");

    [Fact]
    public void EditorOpensFromTheMenuAndExitsBackToIt()
    {
        var run = Editor($"show {E}Editor/button (tool) (add point)\nclick {E}Editor/button (exit)\nshow Canvas");
        Assert.Contains("button (tool) (add point) (off)", run.Output);
        Assert.Contains("  OneLineEditorViewController\n  OneLineMenuViewController\n    Menu\n", run.Output);
    }

    [Fact]
    public void EditorCreatesSplinesAddsAndDragsPointsAndHandlesInEachTangentMode()
    {
        // The select drag moves anchor 1 by the distance from the first move to the last, not from
        // the press: (780 - 750, 1000 - 980) = (30, 20) px, or (0.156, 0.104). The press at (858,
        // 980) is world (1.656, 0.104), where the right handle is taken from, and its drag adds
        // (30, 40) px, giving (1.812, 0.312).
        var run = Editor(SplineAcross + Click(732, 1152) + Tool("(select)") + "down 732 960\nmove 750 980\nmove 780 1000\nup\n" +
            "down 858 980\nmove 870 1000\nmove 900 1040\nup\n" + Save("mirrored") +
            Tool("(set tangent) (aligned)") + "down 888 1020\nmove 900 1040\nmove 940 1040\nup\n" + Save("aligned") +
            Tool("(set tangent) (broken)") + "down 928 1040\nmove 940 1060\nmove 960 1100\nup\n" + Save("broken"));
        var mirrored = Saved(run, "mirrored").Splines.Single();
        Assert.Equal(3, mirrored.Anchors.Count);
        Near(1, 1, mirrored.Anchors[2]);
        Near(1.156f, 0.104f, mirrored.Anchors[1]);
        Near(1.812f, 0.312f, mirrored.HandlesRight[1]);
        // Exactly opposite about the point, which stands away from the origin.
        Assert.True((mirrored.HandlesLeft[1] + mirrored.HandlesRight[1] - 2 * mirrored.Anchors[1]).magnitude < 0.001f);

        var aligned = Saved(run, "aligned").Splines.Single();
        // Aligned mode moves the right handle 40 px (0.208) in x; the left handle stays opposite
        // it and keeps its length.
        Vector3 anchor = aligned.Anchors[1], left = aligned.HandlesLeft[1] - anchor, right = aligned.HandlesRight[1] - anchor;
        Assert.True(Vector3.Dot(left.normalized, right.normalized) < -0.99f);
        Assert.Equal((mirrored.HandlesLeft[1] - anchor).magnitude, left.magnitude, 3);
        Assert.NotEqual(mirrored.HandlesRight[1], aligned.HandlesRight[1]);

        var broken = Saved(run, "broken").Splines.Single();
        // Broken mode shifts only the right handle, by (20, 40) px = (0.104, 0.208); the left
        // handle keeps its aligned place.
        Near(aligned.HandlesLeft[1].x, aligned.HandlesLeft[1].y, broken.HandlesLeft[1]);
        Near(aligned.HandlesRight[1].x + 0.104f, aligned.HandlesRight[1].y + 0.208f, broken.HandlesRight[1]);
    }

    [Fact]
    public void EditorDrawsLinesAlignsPointsSplitsSplinesAndRemovesPointsLinesAndSplines()
    {
        // Adds (1, 1), draws a line from (-1, -1) to (1, -1), moves the line's end onto the anchor
        // at (1, 0), and splits the spline at (0, 0). Remove point then takes off (1, 1), and
        // removing (-1, -1) takes the whole line. The click at (-0.5, 0), between points on the
        // left spline, removes that spline.
        var run = Editor(SplineAcross + Click(732, 1152) + Tool("(create linear curve)") + Click(348, 768) + Click(732, 768) +
            Tool("(align points)") + Click(732, 768) + Click(732, 960) + Tool("(split spline)") + Click(540, 960) + Save("split") +
            Tool("(remove point)") + Click(732, 1152) + Click(348, 768) + Save("removed") + Click(444, 960) + Save("spline removed"));
        var split = Saved(run, "split");
        Near(1, 0, split.Lines.Single().P1);
        Near(-1, -1, split.Lines.Single().P0);
        Assert.Equal(2, split.Splines.Count);
        Assert.Contains(split.Splines, s => s.Anchors.Count == 2 && s.Anchors[0] == new Vector3(-1, 0) && s.Anchors[1] == new Vector3(0, 0));
        Assert.Contains(split.Splines, s => s.Anchors.Count == 3 && s.Anchors[0] == new Vector3(0, 0));

        var removed = Saved(run, "removed");
        Assert.Empty(removed.Lines);
        Assert.Contains(removed.Splines, s => s.Anchors.Count == 2 && s.Anchors[0] == new Vector3(0, 0) && s.Anchors[1] == new Vector3(1, 0));
        Near(0, 0, Saved(run, "spline removed").Splines.Single().Anchors[0]);
    }

    [Fact]
    public void EditorPansAndZoomsWithinItsSteps()
    {
        // Zoom out and then in twice nets one step in: clicks at 348 and 732, ±1 unzoomed, land at
        // ±0.8, and the 100 px pan moves both by -0.278.
        var run = Editor($"click {E}Editor/button (zoom out)\nclick {E}Editor/button (zoom in)\nclick {E}Editor/button (zoom in)\n" +
            Tool("(pan)") + "down 540 960\nmove 640 960\nup\n" + SplineAcross +
            // Save is tapped with the add tool still active, as the new spline leaves it.
            $"click {E}Editor/button (save)\ntype {E}Save/input field (name) view\ndown {E}Save/button (save)\nup\n");
        var spline = Saved(run, "view").Splines.Single();
        Near(-0.8f - 0.278f, 0, spline.Anchors[0]);
        Near(0.8f - 0.278f, 0, spline.Anchors[1]);
    }

    [Fact]
    public void EditorSettingsSetTheTemplateAndTheLines()
    {
        // Line alpha gets "x" first and 0.8 after; only 0.8 is saved. One step right shows
        // template_house.
        var run = Editor(SplineAcross + $"click {E}Editor/button (settings)\nclick {E}Settings/button (template cycle) (right)\n" +
            $"type {E}Settings/input field (template scale) 2\ntype {E}Settings/input field (template alpha) 0.5\n" +
            $"type {E}Settings/input field (line width) 0.2\ntype {E}Settings/input field (line alpha) x\ntype {E}Settings/input field (line alpha) 0.8\n" +
            $"click {E}Settings/button (close)\nshow canvas (editor) (world space) (template)\n" + Save("settings"));
        Assert.Contains("OneLineEditorTemplateRenderer <template_house>", run.Output);
        var editor = Saved(run, "settings").LevelEditorData;
        Assert.Equal(("template_house", 2f, 0.5f, 0.2f, 0.8f), (editor.TemplateName, editor.TemplateScale, editor.TemplateAlpha, editor.LineWidth, editor.LineAlpha));
    }

    [Fact]
    public void EditorSavesClearsAndLoadsALevelBackAsSaved()
    {
        // Ten steps right must land on the level saved as "level", which the name label confirms
        // before it is loaded.
        string cycle = string.Concat(Enumerable.Repeat($"click {E}Load/button (level cycle) (right)\n", 10));
        var run = Editor(SplineAcross + Click(732, 1152) + Tool("(create linear curve)") + Click(348, 960) + Click(732, 1152) + Save("level") +
            $"click {E}Editor/button (clear)\nshow canvas (editor) (world space) (controlpoints)\nclick {E}Editor/button (load)\n" +
            $"click {E}Load/button (load)\n{cycle}show {E}Load/label (current level name)\nclick {E}Load/button (load)\nclick {E}Load/button (close)\n" + Save("again"));
        // After clear, the control-point canvas lists no children, so the next prompt follows its
        // name directly.
        Assert.Contains("> show canvas (editor) (world space) (controlpoints)\ncanvas (editor) (world space) (controlpoints)\n>", run.Output);
        Assert.Contains("label (current level name) \"level\"", run.Output);
        var level = Saved(run, "level");
        Assert.Equal(3, level.Splines.Single().Anchors.Count);
        Assert.Single(level.Lines);
        // Loading must restore the level so exactly that saving it again writes identical JSON.
        Assert.Equal(JsonUtility.ToJson(level), JsonUtility.ToJson(Saved(run, "again")));
    }

    [Fact]
    public void EditorSavesAndClearsEveryLineOfATriangle()
    {
        string line = Tool("(create linear curve)");
        // Three lines meet end to end at (-1, -1), (1, -1) and (0, 1). Clear must remove every
        // curve, so the search for an OneLineCurve finds none.
        var run = Editor(line + Click(348, 768) + Click(732, 768) + line + Click(732, 768) + Click(540, 1152) + line + Click(540, 1152) + Click(348, 768) +
            Save("triangle") + $"click {E}Editor/button (clear)\nwait 0.1\nshow OneLineCurve");
        Assert.Equal(3, Saved(run, "triangle").Lines.Count);
        Assert.Contains("> show OneLineCurve\nno object", run.Output);
    }

    [Fact]
    public void EditorSplitKeepsTheLinesOnItsPointsAndLoadsTheChainBack()
    {
        string cycle = string.Concat(Enumerable.Repeat($"click {E}Load/button (level cycle) (right)\n", 10));
        // The line runs from (-1, 0) to (1, 1), the spline's two ends, and the split at (0, 0)
        // must keep it as one line.
        var run = Editor(SplineAcross + Click(732, 1152) + Tool("(create linear curve)") + Click(348, 960) + Click(732, 1152) +
            Tool("(split spline)") + Click(540, 960) + Save("split") + $"click {E}Editor/button (clear)\nclick {E}Editor/button (load)\n" +
            $"{cycle}click {E}Load/button (load)\nclick {E}Load/button (close)\n" + Save("again"));
        var split = Saved(run, "split");
        Assert.Single(split.Lines);
        // The two halves link to each other: the first is (1, -1) and the second (-1, 0), with -1
        // where there is no neighbour.
        Assert.Equal(new[] { (1, -1), (-1, 0) }, split.Splines.Select(s => (s.SplineNext, s.SplinePrevious)));
        Assert.Equal(JsonUtility.ToJson(split), JsonUtility.ToJson(Saved(run, "again")));
    }
}
