/*
 * Runs the level editor as a game mode: once loaded it builds the editor view, the editor tools
 * and two world-space canvases, then answers tool and view events to create, move, split, remove,
 * save and load curves. Every editable point is a OneLineEditorControlPoint kept in ControlPoints.
 * Each point holds references that pair a curve with the index the point fills in that curve, and
 * those references are the only link from points to curves, so every operation keeps them in step
 * with the curves. OnControlPointMoved pushes a point's new position into each curve it references
 * and re-renders that curve. Selection state in SelectedCurve and SelectedControlPoint decides
 * which tool buttons are enabled. LevelToLevelData and the load handler convert between this scene
 * state and OneLineLevelData.
 */
namespace OneLine.Core.Editor
{
    using OneLine.Core.Curve;
    using OneLine.Core.Data;
    using OneLine.Core.Editor.Tools;
    using OneLine.Core.Game;
    using OneLine.Core.UI;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// The controller passed to OnGameModeLoaded supplies the editor view controller that every
    /// view in this class is created from and unloaded through.
    /// </summary>
    public class OneLineEditor : OneLineGameMode
    {
        // Singleton
        private static OneLineEditor mInstance = null;
        /// <summary>
        /// Lazily resolved singleton: the first read searches the scene and caches the result. It
        /// stays null while no OneLineEditor exists, and later reads search again until one is
        /// found.
        /// </summary>
        public static OneLineEditor Instance
        {
            get 
            {
                if (mInstance == null)
                    mInstance = FindObjectOfType<OneLineEditor>();
                return mInstance; 
            }
        }

        private OneLineEditorView EditorView { get; set; }

        private OneLineEditorSettingsView EditorSettingsView { get; set; }

        private OneLineEditorViewController ViewController { get; set; }

        private OneLineGameModeController GameModeController { get; set; }

        private OneLineCurve m_SelectedCurve = null;
        /// <summary>
        /// Selecting a curve first restores the previous curve's name and deselected color, then
        /// marks the new one. The new value is dereferenced at once, so it must be a curve with an
        /// editor curve renderer among its children.
        /// </summary>
        public OneLineCurve SelectedCurve
        {
            get { return m_SelectedCurve; }
            private set 
            {
                if(m_SelectedCurve != null)
                {
                    m_SelectedCurve.transform.name = "OneLineCurve";
                    m_SelectedCurve.gameObject.GetComponentInChildren<OneLineEditorCurveRenderer>().SetDeselectedColor();
                }

                m_SelectedCurve = value;
                m_SelectedCurve.transform.name = "OneLineCurve (selected)";
                m_SelectedCurve.gameObject.GetComponentInChildren<OneLineEditorCurveRenderer>().SetSelectedColor();
            }
        }

        public OneLineEditorTool[] EditorTools { get; private set; }

        private OneLineEditorTool ActiveEditorTool { get; set; } 

        private List<OneLineEditorControlPoint> m_ControlPoints = null;
        /// <summary>
        /// Created on first read, so callers never see null. This list is the set of points the
        /// editor tracks, and lookups such as GetControlPointsForCurve search only this list.
        /// </summary>
        public List<OneLineEditorControlPoint> ControlPoints 
        {
            get 
            {
                if (m_ControlPoints == null)
                    m_ControlPoints = new List<OneLineEditorControlPoint>();
                return m_ControlPoints;
            }
        }

        /// <summary>
        /// Set by OnControlPointSelected and by the add-point handler, and read-only outside this
        /// class.
        /// </summary>
        public OneLineEditorControlPoint SelectedControlPoint { get; private set; }

        [SerializeField]
        private OneLineEditorControlPoint m_PrefabControlPoint = null;

        private Canvas ControlPointCanvas { get; set; }

        private Canvas TemplateCanvas { get; set; }

        /// <summary>
        /// Orthographic camera sizes from the widest to the closest view, indexed by ZoomIndex.
        /// Control points are scaled by entry divided by the first entry so they keep their screen
        /// size. For example, index 8 gives 1 / 5 = 0.2 and index 0 gives 1.
        /// </summary>
        private float[] ZoomLookup = new float[9] { 5,4.5f,4,3.5f,3,2.5f,2,1.5f,1 };

        /// <summary>
        /// Starts at 0, the widest view, and the zoom handler clamps it to 0..8.
        /// </summary>
        private int ZoomIndex { get; set; }

        /// <summary>
        /// Current line width and alpha shared by the curve renderers. The settings handlers update
        /// them, split renderers and newly created curves copy them, and LevelToLevelData saves
        /// them.
        /// </summary>
        private float m_LineRenderingWidth = .1f;
        private float m_LineRenderingAlpha = 1f;

        /// <summary>
        /// Null until a template image is configured or loaded. The load handler destroys it and
        /// resets it to null when a level names no loadable template.
        /// </summary>
        private OneLineEditorTemplateRenderer EditorTemplateRenderer { get; set; }

        /// <summary>
        /// The order matters here. The editor view is created before the tools because tool
        /// registration talks to its buttons. The canvases are found before the tools because the
        /// add, spline and line tools are given ControlPointCanvas. SetTool comes last because
        /// GetTool searches EditorTools.
        /// </summary>
        public override void OnGameModeLoaded(OneLineGameModeController controller)
        {
            GameModeController = controller;
            ViewController = controller.EditorViewController;
            EditorView = ViewController.CreateView<OneLineEditorView>();
            EditorView.OnToolBarItemSelected += OnEditorViewToolBarItemSelected;
            EditorView.OnZoomInput += OnEditorViewZoomInput;
            EditorView.GetChild<Button>("button (settings)").onClick.AddListener(delegate 
            {
                CreateEditorSettingsViewInstance();
            });
            EditorView.GetChild<Button>("button (save)").onClick.AddListener(delegate 
            {
                CreateSaveViewInstance();
            });
            EditorView.GetChild<Button>("button (load)").onClick.AddListener(delegate
            {
                CreateLoadViewInstance();
            });
            EditorView.GetChild<Button>("button (clear)").onClick.AddListener(delegate 
            {
                ClearEditor();
            });
            EditorView.GetChild<Button>("button (exit)").onClick.AddListener(delegate 
            {
                ExitEditor();
            });

            // These object names must exist in the scene: GameObject.Find returns null otherwise,
            // and the GetComponent call then throws.
            ControlPointCanvas = GameObject.Find("canvas (editor) (world space) (controlpoints)").GetComponent<Canvas>();
            TemplateCanvas = GameObject.Find("canvas (editor) (world space) (template)").GetComponent<Canvas>();
            CreateEditorToolInstances();
            // Starts in the select tool. CreateEditorToolInstances has already disabled the tools
            // that need a selection, and they stay disabled until a curve or point is selected.
            SetTool(GetTool<OneLineEditorSelectTool>());
        }

        /// <summary>
        /// Opens a save view that is handed this editor. Its close event is the only place where
        /// the handler is removed and the view unloaded.
        /// </summary>
        private void CreateSaveViewInstance()
        {
            var view = ViewController.CreateView<OneLineEditorSaveView>();
            view.OnCloseButtonPress += OnSaveViewCloseButtonPress;
            view.Editor = this;
        }
        private void OnSaveViewCloseButtonPress(OneLineEditorSaveView view)
        {
            view.OnCloseButtonPress -= OnSaveViewCloseButtonPress;
            ViewController.UnloadView(view);
        }

        /// <summary>
        /// Opens a load view. A chosen level arrives through OnLevelSelectedToLoad, and closing the
        /// view removes both handlers.
        /// </summary>
        private void CreateLoadViewInstance()
        {
            var view = ViewController.CreateView<OneLineEditorLoadView>();
            view.OnCloseButtonPress += OnLoadViewCloseButtonPress;
            view.OnLevelSelectedToLoad += OnLevelSelectedToLoad;
        }

        /// <summary>
        /// Rebuilds the scene from a level asset. The asset text is parsed as JSON into
        /// OneLineLevelData, and each spline is rebuilt with one editor point per anchor. The
        /// splines are then chained, lines are attached to points found by position, and the
        /// template and line settings are reapplied.
        /// </summary>
        private void OnLevelSelectedToLoad(TextAsset input)
        {
            // clear editor to ensure everything is disposed
            ClearEditor();

            // load input into level data
            OneLineLevelData level = JsonUtility.FromJson<OneLineLevelData>(input.ToString());
            // Kept in the same order as level.Splines, so the saved SplineNext and SplinePrevious
            // indices can be resolved against it.
            List<OneLineCubicBezierSpline> newSplines = new List<OneLineCubicBezierSpline>();
            foreach(OneLineSplineData spline in level.Splines)
            {
                // create spline
                OneLineCubicBezierSpline newSpline = OneLineCubicBezierSpline.Create();
                newSplines.Add(newSpline);
                // HandlesLeft and HandlesRight are read with the anchor index, so each must hold
                // at least as many entries as Anchors.
                for(int i = 0; i < spline.Anchors.Count; i++)
                {
                    Vector3 anchor = spline.Anchors[i];
                    // The editor point is created at the anchor under the control-point canvas,
                    // and its handles are copied from the saved data.
                    OneLineEditorControlPoint controlpoint = Instantiate(m_PrefabControlPoint, anchor, Quaternion.identity, ControlPointCanvas.transform).GetComponent<OneLineEditorControlPoint>();
                    controlpoint.HandleLeft = spline.HandlesLeft[i];
                    controlpoint.HandleRight = spline.HandlesRight[i];
                    // Scaled for the current zoom; for example, ZoomIndex 4 gives 3 / 5 = 0.6.
                    controlpoint.SetScale(ZoomLookup[ZoomIndex] / ZoomLookup[0]);

                    // The spline gets its own control point from the same saved values, appended
                    // in anchor order, so editor point i and spline index i describe the same
                    // anchor.
                    newSpline.Add(OneLineCubicBezierSplineControlPoint.Create(anchor, spline.HandlesLeft[i], spline.HandlesRight[i]));
                    controlpoint.OnDeselected();
                    // This reference pairs the point with the spline at index i, which is how a
                    // later drag updates spline.ControlPoints[i].
                    controlpoint.RegisterCurve(newSpline, i);
                    controlpoint.OnControlPointMoved += OnControlPointMoved;
                    ControlPoints.Add(controlpoint);
                }
                // Each spline gets a renderer and is selected in turn, so the last loaded spline
                // ends up as SelectedCurve.
                OneLineEditorCurveRenderer.Create(newSpline, .1f, 12);
                OnSplineSelected(newSpline);
            }

            // chain the splines as saved, once every spline exists
            for (int i = 0; i < newSplines.Count; i++)
            {
                // Chaining waits until every spline exists because an index may point forward, and
                // -1 means no neighbour. For example, SplineNext 2 on spline 0 links
                // newSplines[0].Next to newSplines[2].
                if (level.Splines[i].SplineNext >= 0) newSplines[i].Next = newSplines[level.Splines[i].SplineNext];
                if (level.Splines[i].SplinePrevious >= 0) newSplines[i].Previous = newSplines[level.Splines[i].SplinePrevious];
            }

            // load lines into level
            foreach (OneLineLineData line in level.Lines)
            {
                // determine control point to draw between
                OneLineEditorControlPoint P0 = null;
                // Endpoints are matched by anchor position within 0.1 units. When several points
                // match, the last one in ControlPoints wins, because the scan does not stop at a
                // match.
                OneLineEditorControlPoint P1 = null;
                foreach(OneLineEditorControlPoint cp in ControlPoints)
                {
                    if(Vector3.Distance(cp.Anchor, line.P0) <= .1f)
                    {
                        P0 = cp;
                    }
                    if(Vector3.Distance(cp.Anchor, line.P1) <= .1f)
                    {
                        P1 = cp;
                    }
                }

                // skip the line if control points can't be found
                if(P0 == null || P1 == null)
                {
                    // At this stage only points rebuilt from splines are in ControlPoints. A line
                    // whose ends do not lie within 0.1 of spline anchors is therefore logged and
                    // skipped.
                    Debug.LogError("can't create line, no control points found that match the linedata");
                    continue;
                }

                // The line is built from the matched anchors, not the saved coordinates, so a
                // small offset within the tolerance is snapped onto the points.
                OneLineLinearCurve newcurve = OneLineLinearCurve.Create(P0.Anchor, P1.Anchor);
                OneLineEditorCurveRenderer.Create(newcurve, .1f, 12);
                // Indices 0 and 1 tell UpdateLine which end, P0 or P1, follows each point.
                P0.RegisterCurve(newcurve, 0);
                P1.RegisterCurve(newcurve, 1);
            }

            // attempt to load in template image
            var template = Resources.Load<Texture2D>("Templates/" + level.LevelEditorData.TemplateName);
            // A loaded texture becomes a sprite with its pivot at the centre. The sprite is named
            // after the texture so LevelToLevelData can save that name again.
            if(template != null)
            {
                Sprite newtemplatesprite = Sprite.Create(template, new Rect(0, 0, template.width, template.height), Vector2.one * .5f);
                newtemplatesprite.name = template.name;
                OnEditorSettingsViewImageConfigured(newtemplatesprite, level.LevelEditorData.TemplateScale, level.LevelEditorData.TemplateAlpha);
            }
            else if (EditorTemplateRenderer != null)
            {
                // a level without a template drops the one shown before
                Destroy(EditorTemplateRenderer.gameObject);
                EditorTemplateRenderer = null;
            }

            // set line rendering defaults
            OnEditorSettingsViewLineAlphaConfigured(level.LevelEditorData.LineAlpha);
            // Applying these through the settings handlers both stores them and pushes them to
            // every curve renderer found in the scene.
            OnEditorSettingsViewLineWidthConfigured(level.LevelEditorData.LineWidth);
        }

        private void OnLoadViewCloseButtonPress(OneLineEditorLoadView view)
        {
            view.OnCloseButtonPress -= OnLoadViewCloseButtonPress;
            view.OnLevelSelectedToLoad -= OnLevelSelectedToLoad;
            ViewController.UnloadView(view);
        }

        /// <summary>
        /// creates an instance of the editor settings view
        /// and configure it to allow for editor modifications
        /// </summary>
        private void CreateEditorSettingsViewInstance()
        {
            // The new view is prefilled with the current template and, when a curve is selected,
            // with that curve renderer's start width and alpha. Its controls therefore start from
            // what is on screen.
            EditorSettingsView = ViewController.CreateView<OneLineEditorSettingsView>();

            // ensure we know what the settings view has been tweaked to
            if (EditorTemplateRenderer != null)
            {
                EditorSettingsView.SetImageDefaults(EditorTemplateRenderer.TemplateRenderer.sprite,
                                                    EditorTemplateRenderer.transform.localScale.x,
                                                    EditorTemplateRenderer.TemplateRenderer.color.a);
            }
            if (SelectedCurve != null)
            {
                EditorSettingsView.SetLineRenderingDefaults(SelectedCurve.GetComponentInChildren<OneLineEditorCurveRenderer>().LineRenderer.startWidth,
                                                            SelectedCurve.GetComponentInChildren<OneLineEditorCurveRenderer>().LineAlpha);
            }

            // correct sibling index and register events
            EditorSettingsView.transform.SetAsLastSibling();
            // These subscriptions are removed in OnEditorSettingsViewCloseButtonPress.
            // EditorSettingsView holds only the latest instance, so that handler unsubscribes from
            // and unloads that one.
            EditorSettingsView.OnCloseButtonPress += OnEditorSettingsViewCloseButtonPress;
            EditorSettingsView.OnImageConfigured += OnEditorSettingsViewImageConfigured;
            EditorSettingsView.OnLineWidthConfigured += OnEditorSettingsViewLineWidthConfigured;
            EditorSettingsView.OnLineAlphaConfigured += OnEditorSettingsViewLineAlphaConfigured;

            // prevent accidental movement
            SetTool(GetTool<OneLineEditorSelectTool>());
        }

        /// <summary>
        /// Plain wrapper over m_LineRenderingWidth, read when new renderers are styled and when
        /// saving.
        /// </summary>
        private float LineRenderingWidth
        {
            get { return m_LineRenderingWidth; }
            set { m_LineRenderingWidth = value; }
        }
        /// <summary>
        /// Stores the width and applies it to the renderer under every OneLineCurve that
        /// FindObjectsOfType returns. By default that call skips inactive objects.
        /// </summary>
        private void OnEditorSettingsViewLineWidthConfigured(float input)
        {
            LineRenderingWidth = input;
            OneLineCurve[] curves = FindObjectsOfType<OneLineCurve>();
            foreach(OneLineCurve curve in curves)
            {
                curve.GetComponentInChildren<OneLineEditorCurveRenderer>().SetWidth(LineRenderingWidth);
            }
        }

        private float LineRenderingAlpha
        {
            get { return m_LineRenderingAlpha; }
            set { m_LineRenderingAlpha = value; }
        }
        /// <summary>
        /// Stores the alpha and applies it to every curve renderer found. Each renderer is then
        /// recolored as deselected, and the selected curve is recolored as selected, so the
        /// highlight survives the alpha change.
        /// </summary>
        private void OnEditorSettingsViewLineAlphaConfigured(float input)
        {
            LineRenderingAlpha = input;
            OneLineCurve[] curves = FindObjectsOfType<OneLineCurve>();
            foreach (OneLineCurve curve in curves)
            {
                curve.GetComponentInChildren<OneLineEditorCurveRenderer>().SetAlpha(LineRenderingAlpha);
                curve.GetComponentInChildren<OneLineEditorCurveRenderer>().SetDeselectedColor();
                if(curve == SelectedCurve)
                {
                    curve.GetComponentInChildren<OneLineEditorCurveRenderer>().SetSelectedColor();
                }
            }
        }

        /// <summary>
        /// The first call creates the template renderer on TemplateCanvas. Later calls reuse it and
        /// only change its image, scale and alpha.
        /// </summary>
        private void OnEditorSettingsViewImageConfigured(Sprite image, float scale, float alpha)
        {
            if (EditorTemplateRenderer == null)
            {
                EditorTemplateRenderer = OneLineEditorTemplateRenderer.Create(TemplateCanvas, image, scale, alpha);
            }
            else
            {
                EditorTemplateRenderer.SetImage(image);
                EditorTemplateRenderer.SetScale(scale);
                EditorTemplateRenderer.SetAlpha(alpha);
            }
        }

        /// <summary>
        /// Undoes the four subscriptions made in CreateEditorSettingsViewInstance before the view
        /// is unloaded.
        /// </summary>
        private void OnEditorSettingsViewCloseButtonPress()
        {
            EditorSettingsView.OnCloseButtonPress -= OnEditorSettingsViewCloseButtonPress;
            EditorSettingsView.OnImageConfigured -= OnEditorSettingsViewImageConfigured;
            EditorSettingsView.OnLineWidthConfigured -= OnEditorSettingsViewLineWidthConfigured;
            EditorSettingsView.OnLineAlphaConfigured -= OnEditorSettingsViewLineAlphaConfigured;
            ViewController.UnloadView(EditorSettingsView);
        }

        /// <summary>
        /// The direction is added to ZoomIndex and the result clamped. A positive step moves toward
        /// smaller orthographic sizes, which is a closer view. For example, index 8 plus 1 is
        /// clamped back to 8, so the size stays 1.
        /// </summary>
        private void OnEditorViewZoomInput(int direction)
        {
            ZoomIndex += direction;
            if (ZoomIndex <= 0)
            {
                ZoomIndex = 0;
            }
            if (ZoomIndex >= ZoomLookup.Length - 1)
            {
                ZoomIndex = ZoomLookup.Length - 1;
            }

            // Every tracked point is rescaled by size / 5, which keeps its on-screen size steady
            // as the camera zooms.
            Camera.main.orthographicSize = ZoomLookup[ZoomIndex];
            foreach(OneLineEditorControlPoint cp in ControlPoints)
            {
                cp.SetScale(ZoomLookup[ZoomIndex] / ZoomLookup[0]);
            }
        }

        /// <summary>
        /// Only the toolbar and zoom handlers are removed here; ExitEditor unloads the editor view
        /// itself.
        /// </summary>
        public override void OnGameModeUnloaded()
        {
            // unregister from events
            EditorView.OnToolBarItemSelected -= OnEditorViewToolBarItemSelected;
            EditorView.OnZoomInput -= OnEditorViewZoomInput;
        }

        /// <summary>
        /// Creates each tool once and wires its events to the handlers in this class. The tools are
        /// stored in EditorTools and bound to toolbar buttons by object name.
        /// </summary>
        private void CreateEditorToolInstances()
        {
            // create EditorTool instances
            var selectTool = OneLineEditorSelectTool.Create();
            selectTool.OnControlPointSelected += OnControlPointSelected;
            selectTool.OnSplineSelected += OnSplineSelected;

            var panTool = OneLineEditorPanTool.Create();

            var addTool = OneLineEditorAddPointTool.Create(m_PrefabControlPoint, ControlPointCanvas);
            addTool.OnControlPointCreated += OnAddToolCreateControlPoint;

            var removeTool = OneLineEditorRemovePointTool.Create();
            removeTool.OnControlPointSelected += OnRemoveToolSelectControlPoint;
            removeTool.OnSplineSelected += OnRemoveToolSelectSpline;

            var mergeTool = OneLineEditorAlignPointsTool.Create();
            mergeTool.OnSelectedControlPointForMerger += OnMergeToolSelectControlPointsForMerge;

            var splitTool = OneLineEditorSplitSplineTool.Create();
            splitTool.OnSplineToolSelectSplineForSplit += OnSplineToolSelectSplineForSplit;

            var createSpline = OneLineEditorCreateSplineTool.Create(m_PrefabControlPoint, ControlPointCanvas);
            createSpline.OnSplineCreated += OnSplineToolCreateSpline;

            var createLinearLine = OneLineEditorCreateLinearLineTool.Create(m_PrefabControlPoint, ControlPointCanvas);
            createLinearLine.OnLinearCurveCreated += OnLineToolCreateLinearCurve;

            var tangentModeMirrored = OneLineEditorSetTangentModeMirroredTool.Create();
            var tangentModeAligned = OneLineEditorSetTangentModeAlignedTool.Create();
            var tangentModeBroken = OneLineEditorSetTangentModeBrokenTool.Create();

            // place editor tools in EditorTools array
            EditorTools = new OneLineEditorTool[] { panTool, selectTool, addTool, mergeTool, splitTool, removeTool, createSpline, createLinearLine, tangentModeMirrored, tangentModeAligned, tangentModeBroken };
            // The order of EditorTools is also the search order of GetTool, which returns the
            // first tool with a matching component.
            EditorView.RegisterToolWithButton(panTool, "button (tool) (pan)");
            EditorView.RegisterToolWithButton(selectTool, "button (tool) (select)");
            EditorView.RegisterToolWithButton(addTool, "button (tool) (add point)");
            EditorView.RegisterToolWithButton(removeTool, "button (tool) (remove point)");
            EditorView.RegisterToolWithButton(createSpline, "button (tool) (create bezier spline)");
            EditorView.RegisterToolWithButton(createLinearLine, "button (tool) (create linear curve)");
            EditorView.RegisterToolWithButton(tangentModeMirrored, "button (tool) (set tangent) (mirrored)");
            EditorView.RegisterToolWithButton(tangentModeAligned, "button (tool) (set tangent) (aligned)");
            EditorView.RegisterToolWithButton(tangentModeBroken, "button (tool) (set tangent) (broken)");
            EditorView.RegisterToolWithButton(mergeTool, "button (tool) (align points)");
            EditorView.RegisterToolWithButton(splitTool, "button (tool) (split spline)");

            // disable tools by default
            EditorView.DisableToolButton(GetTool<OneLineEditorAddPointTool>());
            // Tools that act on a selection stay disabled until OnSplineSelected or
            // OnControlPointSelected enables them. Pan, select and the two create tools remain
            // available.
            EditorView.DisableToolButton(GetTool<OneLineEditorRemovePointTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeMirroredTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeBrokenTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeAlignedTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorAlignPointsTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSplitSplineTool>());
        }

        /// <summary>
        /// Toolbar buttons route here, and SetTool ignores a repeat of the active tool.
        /// </summary>
        private void OnEditorViewToolBarItemSelected(OneLineEditorTool tool)
        {
            // attempt to switch tool
            SetTool(tool);
        }

        /// <summary>
        /// Moves P0 exactly onto P1. P0 is selected first, then the move is reported through
        /// OnControlPointMoved, which writes the new anchor into every curve P0 belongs to. After
        /// that the curve is reselected and the select tool restored.
        /// </summary>
        private void OnMergeToolSelectControlPointsForMerge(OneLineEditorControlPoint P0, OneLineEditorControlPoint P1)
        {
            // select p0 to allow for instant manipulation
            OnControlPointSelected(P0);

            // move p0 on top of p1
            P0.transform.position = P1.transform.position;

            // update p0 and curve 
            OnControlPointMoved(P0);

            // reselect curve (p0 will take the transformation from being moved on top of p1) 
            OnSplineSelected(GetCurveFromControlPoint<OneLineCurve>(P0));

            // switch back to select mode
            EditorView.SelectEditorTool(GetTool<OneLineEditorSelectTool>());
        }

        /// <summary>
        /// Replaces a spline with two splines split at t. The old editor points are removed,
        /// SplitLeft and SplitRight build the halves, and the chain links move onto them. New
        /// editor points are then created for the halves, and the old spline is deactivated.
        /// </summary>
        private void OnSplineToolSelectSplineForSplit(OneLineCubicBezierSpline spline, float t)
        {
            // switch back to select mode for safety
            EditorView.SelectEditorTool(GetTool<OneLineEditorSelectTool>());

            // remove control points associated with the curve being split and the curve itself
            List<OneLineEditorControlPoint> stalecontrolpoints = GetControlPointsForCurve(spline);
            // Points are unsubscribed and removed from the list before Destroy. Unity defers the
            // actual destruction to the end of the frame, so their Anchor and references can still
            // be read below when the new points take them over.
            foreach (OneLineEditorControlPoint staleControlPoint in stalecontrolpoints)
            {
                staleControlPoint.OnControlPointMoved -= OnControlPointMoved;
                ControlPoints.Remove(staleControlPoint);
                Destroy(staleControlPoint.gameObject);
            }

            // split the spline at t into a left and a right part
            OneLineCubicBezierSpline lspline = spline.SplitLeft(t);
            OneLineCubicBezierSpline rspline = spline.SplitRight(t);

            // update spline heirarchy
            if (spline.Next != null)
            {
                // Outer neighbours are relinked: the old Next now follows rspline, the old
                // Previous now leads into lspline, and below the two halves link to each other.
                spline.Next.Previous = rspline;
                rspline.Next = spline.Next;
            }
            if (spline.Previous != null)
            {
                spline.Previous.Next = lspline;
                lspline.Previous = spline.Previous;
            }
            lspline.Next = rspline;
            rspline.Previous = lspline;

            // create control points for both new splines
            List<OneLineCubicBezierSplineControlPoint> controlpoints = new List<OneLineCubicBezierSplineControlPoint>();
            // The halves' control points are walked as one sequence. The first point of rspline is
            // the split point that also ends lspline, so it gets no new editor point.
            controlpoints.AddRange(lspline.ControlPoints);
            controlpoints.AddRange(rspline.ControlPoints);

            // attach the proper splines to control points
            int j = 0;
            // j indexes into the current half and ts is that half. For example, with halves of 3
            // and 3 points, i 0..2 create points for lspline indices 0..2. At i 3 the last created
            // point tp is registered as rspline index 0 and j becomes 1. Then i 4 and 5 create
            // rspline indices 1 and 2, giving five editor points for six spline points.
            OneLineCubicBezierSpline ts = lspline;
            OneLineEditorControlPoint tp = ControlPoints.FirstOrDefault();
            for (int i = 0; i < controlpoints.Count; i++)
            {
                if (i >= lspline.ControlPoints.Count && ts == lspline)
                {
                    ts = rspline;
                    // The shared point's right handle is taken from rspline's first left handle,
                    // and the point is then registered a second time as rspline index 0.
                    tp.HandleRight = rspline.ControlPoints[0].HandleLeft;
                    tp.RegisterCurve(rspline, 0);
                    j = 1;
                    continue;
                }

                // Each new point copies its anchor and handles from the current half at index j.
                OneLineEditorControlPoint controlpoint = Instantiate(m_PrefabControlPoint.gameObject, ts.ControlPoints[j].Anchor, Quaternion.identity, ControlPointCanvas.transform).GetComponent<OneLineEditorControlPoint>();
                controlpoint.HandleLeft = ts.ControlPoints[j].HandleLeft;
                controlpoint.HandleRight = ts.ControlPoints[j].HandleRight;
                controlpoint.RegisterCurve(ts, j);
                // the new point takes over the other curves (lines, chained splines) its old point ended
                foreach (OneLineEditorControlPoint stale in stalecontrolpoints)
                    if (stale.Anchor == controlpoint.Anchor)
                        foreach (OneLineEditorControlPointReference cpr in stale.ControlPointReferences)
                            if (cpr.Curve != spline) controlpoint.RegisterCurve(cpr.Curve, cpr.ControlPointIndex);
                // Subscribed like every other tracked point, so later drags update whichever half
                // the point belongs to.
                controlpoint.OnControlPointMoved += OnControlPointMoved;
                // New points start in the Broken handle mode, which OnControlPointSelected shows
                // by highlighting that tangent button.
                controlpoint.HandlePositioningBehaviour = OneLineEditorControlPoint.HandlePositionBehaviour.Broken;
                controlpoint.SetScale(ZoomLookup[ZoomIndex] / ZoomLookup[0]);
                tp = controlpoint;
                j++;
                ControlPoints.Add(controlpoint);
            }

            // re-instantiate spline renderers
            OneLineEditorCurveRenderer lcurverenderer = OneLineEditorCurveRenderer.Create(lspline, .1f, 12);
            lcurverenderer.SetWidth(LineRenderingWidth);
            lcurverenderer.SetAlpha(LineRenderingAlpha);
            OneLineEditorCurveRenderer rcurverenderer = OneLineEditorCurveRenderer.Create(rspline, .1f, 12);
            rcurverenderer.SetWidth(LineRenderingWidth);
            rcurverenderer.SetAlpha(LineRenderingAlpha);

            // select new curves
            OnSplineSelected(lspline);
            OnSplineSelected(rspline);

            // deactivate old curve
            spline.gameObject.SetActive(false);
        }

        /// <summary>
        /// Removes the tapped point. For a line, the line is deleted and endpoints left without any
        /// curve are dropped. For a spline, the matching entry is removed and the remaining points
        /// are re-indexed. In both cases the tapped point is then removed from the list and
        /// destroyed immediately.
        /// </summary>
        private void OnRemoveToolSelectControlPoint(OneLineEditorControlPoint controlpoint)
        {
            // it is a line
            OneLineLinearCurve curve = GetCurveFromControlPoint<OneLineLinearCurve>(controlpoint);
            if (curve != null)
            {
                // remove curve association with any control points
                List<OneLineEditorControlPoint> controlpoints = GetControlPointsForCurve(curve);
                foreach (OneLineEditorControlPoint cp in controlpoints)
                {
                    cp.RemoveCurve(curve);
                    // remove control points when they're not part of any curve
                    if (cp.ControlPointReferences.Count <= 0)
                    {
                        // Such points are deactivated and untracked rather than destroyed; the
                        // tapped point itself is destroyed at the end.
                        cp.gameObject.SetActive(false);
                        ControlPoints.Remove(cp);
                    }
                }

                // remove the curve itself
                DestroyImmediate(curve.gameObject);
            }
            // it is a spline
            else
            {
                OneLineCubicBezierSpline spline = GetCurveFromControlPoint<OneLineCubicBezierSpline>(controlpoint);
                if (spline == null)
                {
                    Debug.LogError("no spline associated with control point", controlpoint.gameObject);
                    return;
                }
                // A spline keeps at least two points: with two or fewer the call returns and
                // nothing is removed.
                if (spline.ControlPoints.Count <= 2)
                    return;

                // remove curve association with any control points
                List<OneLineEditorControlPoint> controlpoints = GetControlPointsForCurve(spline);
                // The index is the point's position in the list from GetControlPointsForCurve,
                // which follows ControlPoints order. Every point is unregistered from the spline
                // here and registered again below.
                int splinecontrolpointindex = 0;
                for (int i = 0; i < controlpoints.Count; i++)
                {
                    controlpoints[i].RemoveCurve(spline);
                    if (controlpoints[i] == controlpoint)
                        splinecontrolpointindex = i;
                }

                // remove the spline's control point
                OnSplineSelected(spline);
                // The preceding OnSplineSelected call makes the spline SelectedCurve, so Remove
                // and the renderer refresh act on it.
                SelectedCurve.Remove(splinecontrolpointindex);
                SelectedCurve.gameObject.GetComponentInChildren<OneLineEditorCurveRenderer>().UpdateSplineRenderer();

                // return curve association to all relevant control points
                splinecontrolpointindex = 0;
                // The remaining points are re-registered with consecutive indices to match the
                // shortened list. For example, points A, B, C, D with C removed become A 0, B 1, D
                // 2.
                for (int i = 0; i < controlpoints.Count; i++)
                {
                    if (controlpoints[i] == controlpoint)
                        continue;
                    controlpoints[i].RegisterCurve(spline, splinecontrolpointindex++);
                }
            }

            // The spline branch only reaches this step when the spline had more than two points.
            ControlPoints.Remove(controlpoint);
            DestroyImmediate(controlpoint.gameObject);
        }

        /// <summary>
        /// Deletes a whole spline with its editor points. For each point, the first linear curve
        /// found through its references is detached from its other endpoints and destroyed.
        /// </summary>
        private void OnRemoveToolSelectSpline(OneLineCubicBezierSpline spline)
        {
            // get control points
            List<OneLineEditorControlPoint> controlpoints = GetControlPointsForCurve(spline);
            foreach (OneLineEditorControlPoint cp in controlpoints)
            {
                // verify if anything else uses the given control point
                OneLineLinearCurve linkedcurve = GetCurveFromControlPoint<OneLineLinearCurve>(cp);
                // Uses Unity's object-to-bool conversion, so a missing or destroyed curve counts
                // as false.
                if (linkedcurve)
                {
                    // it has linked curves, ensure they are no longer linked to this control point
                    foreach(OneLineEditorControlPoint ocp in GetControlPointsForCurve(linkedcurve))
                    {
                        if (ocp == cp)
                            continue;
                        ocp.RemoveCurve(linkedcurve);
                    }
                    DestroyImmediate(linkedcurve.gameObject);
                }

                // destroy the used control points for the given spline
                ControlPoints.Remove(cp);
                // Each point leaves ControlPoints before it is destroyed, so later lookups never
                // reach it.
                DestroyImmediate(cp.gameObject);
            }

            // destroy the curve
            DestroyImmediate(spline.gameObject);
        }

        /// <summary>
        /// Adopts the two points of a newly created spline. They are tracked, registered as indices
        /// 0 and 1, subscribed to moves and scaled to the zoom. P1 becomes the active point, the
        /// current line settings are applied, and the add tool is chosen next.
        /// </summary>
        private void OnSplineToolCreateSpline(OneLineEditorCreateSplineTool tool, OneLineCubicBezierSpline spline, OneLineEditorControlPoint P0, OneLineEditorControlPoint P1)
        {
            // add to list of control points
            ControlPoints.Add(P0);
            ControlPoints.Add(P1);

            // register points to spline
            P0.RegisterCurve(spline, 0);
            P1.RegisterCurve(spline, 1);

            // register to control point event
            P0.OnControlPointMoved += OnControlPointMoved;
            P1.OnControlPointMoved += OnControlPointMoved;

            // sync scale
            P0.SetScale(ZoomLookup[ZoomIndex] / ZoomLookup[0]);
            P1.SetScale(ZoomLookup[ZoomIndex] / ZoomLookup[0]);

            // select self
            OnSplineSelected(spline);
            // Selecting P1 after the spline makes it SelectedControlPoint and enables the tangent
            // buttons.
            OnControlPointSelected(P1);

            // apply rendering settings
            spline.GetComponentInChildren<OneLineEditorCurveRenderer>().SetAlpha(LineRenderingAlpha);
            spline.GetComponentInChildren<OneLineEditorCurveRenderer>().SetSelectedColor();
            spline.GetComponentInChildren<OneLineEditorCurveRenderer>().SetWidth(LineRenderingWidth);

            // switch back to add tool for quick successive additions
            EditorView.SelectEditorTool(GetTool<OneLineEditorAddPointTool>());
        }

        /// <summary>
        /// Adopts a new line. Its endpoints may be existing points, so only untracked ones are
        /// added and subscribed, and each endpoint is then registered at index 0 or 1.
        /// </summary>
        private void OnLineToolCreateLinearCurve(OneLineLinearCurve curve, OneLineEditorControlPoint P0, OneLineEditorControlPoint P1)
        {
            if(!ControlPoints.Contains(P0))
                OnLineToolCreateControlPoint(P0);
            if(!ControlPoints.Contains(P1))
                OnLineToolCreateControlPoint(P1);
            
            // register points to spline
            P0.RegisterCurve(curve, 0);
            P1.RegisterCurve(curve, 1);

            // ensure properly colored and sized
            curve.GetComponentInChildren<OneLineEditorCurveRenderer>().SetAlpha(LineRenderingAlpha);
            curve.GetComponentInChildren<OneLineEditorCurveRenderer>().SetDeselectedColor();
            curve.GetComponentInChildren<OneLineEditorCurveRenderer>().SetWidth(LineRenderingWidth);

            // mark it as selected
            OnSplineSelected(curve);
            // The line becomes SelectedCurve first. Selecting P1 then reselects the first curve
            // referenced by P1, which for a reused point is an earlier curve.
            OnControlPointSelected(P1);

            EditorView.SelectEditorTool(GetTool<OneLineEditorSelectTool>());
        }

        /// <summary>
        /// Tracks a point created by the line tool and subscribes to its moves. It is not
        /// registered to any curve here.
        /// </summary>
        private void OnLineToolCreateControlPoint(OneLineEditorControlPoint controlpoint)
        {
            // add to list of control points
            ControlPoints.Add(controlpoint);

            // register to control point event
            controlpoint.OnControlPointMoved += OnControlPointMoved;
        }

        /// <summary>
        /// used to correctly zero out a selected curve and establish
        /// a new a set of spline information; incluiding control point
        /// color and movement constraints
        /// </summary>
        /// <param name="selected"> selected spline for new information population </param>
        public void OnSplineSelected(OneLineCurve selected)
        {
            // low effort check
            if (SelectedCurve != null)
            {
                // The previous curve's points are reset, moved to the end of their sibling order
                // and renamed inactive. This runs even when the new selection is null.
                foreach (OneLineEditorControlPoint controlpoint in GetControlPointsForCurve(SelectedCurve))
                {
                    // color control points properly
                    controlpoint.OnDeselected();
                    controlpoint.transform.SetAsLastSibling();
                    controlpoint.transform.name = "OneLineEditorControlPoint (inactive)";
                }
            }
            // A null selection leaves SelectedCurve and the tool buttons as they were.
            if (selected == null)
            {
                Debug.Log("no curve selected");
                return;
            }

            // set new curve instance and grab associated control points
            SelectedCurve = selected;
            // The new curve's points are also shown deselected; only OnControlPointSelected marks
            // a single point as selected.
            foreach (OneLineEditorControlPoint controlpoint in GetControlPointsForCurve(SelectedCurve))
            {
                // color control points properly
                controlpoint.OnDeselected();
                controlpoint.transform.name = "OneLineEditorControlPoint (active)";
            }

            // allow tool button selection
            EditorView.EnableToolButton(GetTool<OneLineEditorAddPointTool>());
            EditorView.EnableToolButton(GetTool<OneLineEditorRemovePointTool>());
            EditorView.EnableToolButton(GetTool<OneLineEditorAlignPointsTool>());
            EditorView.EnableToolButton(GetTool<OneLineEditorSplitSplineTool>());

            // disable tool button selection (done to prevent code reaching blind spots)
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeMirroredTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeBrokenTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeAlignedTool>());
        }

        /// <summary>
        /// used to correctly zero out a selected controlpoint and selected
        /// a new control point through state change; including color,
        /// movement constraints
        /// </summary>
        /// <param name="selected"> desired controlpoint to select </param>
        private void OnControlPointSelected(OneLineEditorControlPoint selected)
        {
            // Nothing happens while no points are tracked.
            if (ControlPoints == null || ControlPoints.Count <= 0)
                return;
            // Every tracked point is shown deselected first, so at most one point appears
            // selected.
            foreach (OneLineEditorControlPoint c in ControlPoints)
            {
                c.OnDeselected(); // force deselect all control points in the sequence
            }
            // The first curve the point references becomes the selected curve. This runs before
            // the tangent buttons are enabled, because OnSplineSelected disables them.
            OnSplineSelected(GetCurveFromControlPoint<OneLineCurve>(selected));

            SelectedControlPoint = selected;
            SelectedControlPoint.OnSelected(); // mark control point as selected

            // allow tool button selection
            EditorView.EnableToolButton(GetTool<OneLineEditorSetTangentModeMirroredTool>());
            EditorView.EnableToolButton(GetTool<OneLineEditorSetTangentModeBrokenTool>());
            EditorView.EnableToolButton(GetTool<OneLineEditorSetTangentModeAlignedTool>());

            // reset and update coloring of tool buttons
            EditorView.SetToolButtonColor(GetTool<OneLineEditorSetTangentModeBrokenTool>(), Color.white);
            EditorView.SetToolButtonColor(GetTool<OneLineEditorSetTangentModeAlignedTool>(), Color.white);
            EditorView.SetToolButtonColor(GetTool<OneLineEditorSetTangentModeMirroredTool>(), Color.white);
            // All three buttons are reset to white first, then the button matching the point's
            // handle mode is highlighted in yellow.
            if (selected.HandlePositioningBehaviour == OneLineEditorControlPoint.HandlePositionBehaviour.Broken)
            {
                EditorView.SetToolButtonColor(GetTool<OneLineEditorSetTangentModeBrokenTool>(), Color.yellow);
            }
            if (selected.HandlePositioningBehaviour == OneLineEditorControlPoint.HandlePositionBehaviour.Aligned)
            {
                EditorView.SetToolButtonColor(GetTool<OneLineEditorSetTangentModeAlignedTool>(), Color.yellow);
            }
            if (selected.HandlePositioningBehaviour == OneLineEditorControlPoint.HandlePositionBehaviour.Mirrored)
            {
                EditorView.SetToolButtonColor(GetTool<OneLineEditorSetTangentModeMirroredTool>(), Color.yellow);
            }
        }

        /// <summary>
        /// Appends a new point to the end of the selected spline. If the selected curve is a line,
        /// a message is logged and the point is left untracked.
        /// </summary>
        private void OnAddToolCreateControlPoint(OneLineEditorAddPointTool tool, OneLineEditorControlPoint point)
        {
            // cast to appropriate curve type
            OneLineCubicBezierSpline curve = CastCurve<OneLineCubicBezierSpline>(SelectedCurve);
            if (curve == null)
            {
                Debug.Log("can't add points to a line");
                return;
            }

            // register to events
            point.OnControlPointMoved += OnControlPointMoved;

            // cache instances
            ControlPoints.Add(point);
            // The point becomes the selected point and is scaled for the zoom before it is
            // registered and selected below.
            SelectedControlPoint = point;
            SelectedControlPoint.SetScale(ZoomLookup[ZoomIndex] / ZoomLookup[0]);

            // register points to spline
            point.RegisterCurve(SelectedCurve, curve.ControlPoints.Count);

            // ensure newly added point is correctly visualized as selected
            OnControlPointSelected(point);

            EditorView.EnableToolButton(GetTool<OneLineEditorSetTangentModeMirroredTool>());
            EditorView.EnableToolButton(GetTool<OneLineEditorSetTangentModeBrokenTool>());
            EditorView.EnableToolButton(GetTool<OneLineEditorSetTangentModeAlignedTool>());

            // add anchor to spline
            curve.Add(OneLineCubicBezierSplineControlPoint.Create(point.Anchor, point.HandleLeft, point.HandleRight));
            // The point was registered at the old count, read before this Add grew the spline. For
            // example, index 3 for a spline that had 3 points is the slot the Add just filled, and
            // the renderer is then refreshed to include it.
            SelectedCurve.transform.GetComponentInChildren<OneLineEditorCurveRenderer>().UpdateSplineRenderer();
        }

        /// <summary>
        /// used to move a controlpoint and update the curve
        /// information associated with it to avoid artifacting
        /// </summary>
        private void OnControlPointMoved(OneLineEditorControlPoint point)
        {
            // A moved point is selected first. Each curve it belongs to is then updated at the
            // point's stored index, so a point shared by several curves updates all of them.
            OnControlPointSelected(point);
            foreach (OneLineEditorControlPointReference cp in point.ControlPointReferences)
            {
                // Each referenced curve is checked for both component types, so a spline and a
                // line ending at the same point are both updated.
                OneLineCubicBezierSpline spline = cp.Curve.GetComponent<OneLineCubicBezierSpline>();
                if (spline != null)
                {
                    UpdateSpline(spline, point, cp.ControlPointIndex);
                }

                OneLineLinearCurve linear = cp.Curve.GetComponent<OneLineLinearCurve>();
                if (linear != null)
                {
                    UpdateLine(linear, point, cp.ControlPointIndex);
                }
            }
        }

        /// <summary>
        /// updates the position of the specified spline
        /// updates controlpoint position accordingly
        /// </summary>
        /// <param name="spline"> spline to reassign control point values to </param>
        /// <param name="controlpoint"> controlpoint reference to copy information from </param>
        /// <param name="pointindex"> index in spline to be changed </param>
        private void UpdateSpline(OneLineCubicBezierSpline spline, OneLineEditorControlPoint controlpoint, int pointindex)
        {
            // Copies the editor point's anchor and both handles onto the spline control point at
            // pointindex through its transforms, then re-renders the spline.
            spline.ControlPoints[pointindex].TransformAnchor.position = controlpoint.Anchor;
            spline.ControlPoints[pointindex].TransformHandleLeft.position = controlpoint.HandleLeft;
            spline.ControlPoints[pointindex].TransformHandleRight.position = controlpoint.HandleRight;
            spline.transform.GetComponentInChildren<OneLineEditorCurveRenderer>().UpdateSplineRenderer();
        }

        /// <summary>
        /// updates the position of the specified line
        /// updates controlpoint position accordingly
        /// </summary>
        /// <param name="curve"> line to reassign control point values to </param>
        /// <param name="controlpoint"> controlpoint reference to copy information from </param>
        /// <param name="pointindex"> index in line to be changed </param>
        private void UpdateLine(OneLineLinearCurve curve, OneLineEditorControlPoint controlpoint, int pointindex)
        {
            // Index 0 moves P0 and index 1 moves P1; any other index only re-renders.
            if (pointindex == 0)
                curve.P0 = controlpoint.Anchor;
            if (pointindex == 1)
                curve.P1 = controlpoint.Anchor;
            curve.transform.GetComponentInChildren<OneLineEditorCurveRenderer>().UpdateSplineRenderer();
        }

        /// <summary>
        /// sets editor state to specified tool
        /// </summary>
        /// <param name="tool"> tool to switch editor state to </param>
        public void SetTool(OneLineEditorTool tool)
        {
            // Choosing the active tool again does nothing, so repeated clicks do not deactivate
            // and reactivate it.
            if (ActiveEditorTool == tool)
                return;

            if (ActiveEditorTool != null)
            {
                ActiveEditorTool.OnToolBecameInactive();
            }

            ActiveEditorTool = tool;
            // The old tool is told it became inactive before the new one is activated with this
            // editor and the editor view.
            ActiveEditorTool.OnToolBecameActive(this, EditorView);
        }

        /// <summary>
        /// get the first tool of a specified type
        /// will throw an exception if no tool of given type exists
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public T GetTool<T>() where T : OneLineEditorTool
        {
            // Throws NullReferenceException when no tool in EditorTools has a component of type T.
            int index = GetToolIndex<T>();
            if (index >= 0)
            {
                return EditorTools[index].GetComponent<T>();
            }
            else
            {
                throw new System.NullReferenceException("no tool of given type available");
            }
        }

        /// <summary>
        /// get index of first instance of specified tool type
        /// </summary>
        /// <typeparam name="T"> tool type to search for </typeparam>
        public int GetToolIndex<T>() where T : OneLineEditorTool
        {
            int index = -1;
            for (int i = 0; i < EditorTools.Length; i++)
            {
                var tool = EditorTools[i];
                // GetComponent also matches subclasses of T. The loop stops at the first match in
                // EditorTools order and returns -1 when there is none.
                T indextool = tool.GetComponent<T>();
                if (indextool != null)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// retrieves all control points associated with a
        /// specified curve instance
        /// </summary>
        /// <param name="curve"> curve target to search for in control points </param>
        /// <returns>list of valid control points</returns>
        public List<OneLineEditorControlPoint> GetControlPointsForCurve(OneLineCurve curve)
        {
            // Each point is added once, even if it holds several references to the curve. The
            // result is in ControlPoints order, not in curve index order.
            List<OneLineEditorControlPoint> controlpoints = new List<OneLineEditorControlPoint>();
            foreach (OneLineEditorControlPoint cp in ControlPoints)
            {
                foreach (OneLineEditorControlPointReference cpr in cp.ControlPointReferences)
                {
                    if (cpr.Curve == curve)
                    {
                        controlpoints.Add(cp);
                        break;
                    }
                }
            }
            return controlpoints;
        }

        /// <summary>
        /// specify a controlpoint to parse for a curve instance of the given type
        /// will return the first curve found if it is present
        /// will return null if no curve instance is present
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="controlpoint"></param>
        /// <returns></returns>
        public T GetCurveFromControlPoint<T>(OneLineEditorControlPoint controlpoint) where T : OneLineCurve
        {
            T spline = null;
            // Returns the first referenced curve that has a T component. It returns null when none
            // does or when the point has no references.
            foreach (OneLineEditorControlPointReference cpr in controlpoint.ControlPointReferences)
            {
                spline = cpr.Curve.GetComponent<T>();
                if (spline != null)
                {
                    break;
                }
            }
            return spline;
        }

        /// <summary>
        /// Destroys every tracked point and every curve those points reference. It then resets to
        /// the select tool with the selection-dependent buttons disabled.
        /// </summary>
        public void ClearEditor()
        {
            // A set is used because one curve is reached through several points, and each curve
            // must be destroyed only once.
            HashSet<OneLineCurve> curves = new HashSet<OneLineCurve>();
            foreach (OneLineEditorControlPoint cp in ControlPoints)
            {
                // every curve of the point, as one point can end several lines
                foreach (OneLineEditorControlPointReference cpr in cp.ControlPointReferences)
                {
                    var spline = cpr.Curve.GetComponent<OneLineCubicBezierSpline>();
                    if (spline != null)
                    {
                        curves.Add(spline);
                    }
                    var line = cpr.Curve.GetComponent<OneLineLinearCurve>();
                    if (line != null)
                    {
                        curves.Add(line);
                    }
                }

                cp.OnControlPointMoved -= OnControlPointMoved;
                // Points are unsubscribed before Destroy, and the list is cleared afterwards so no
                // lookup reaches them.
                Destroy(cp.gameObject);
            }
            ControlPoints.Clear();
            foreach (OneLineCurve curve in curves)
            {
                Destroy(curve.gameObject);
            }
            SetTool(GetTool<OneLineEditorSelectTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorAddPointTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorRemovePointTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeMirroredTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeBrokenTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorSetTangentModeAlignedTool>());
            EditorView.DisableToolButton(GetTool<OneLineEditorAlignPointsTool>());
        }

        /// <summary>
        /// Leaves the editor only if a menu view controller exists in the scene; otherwise it logs
        /// and nothing changes. The menu view is created first, then the editor is cleared, the
        /// game mode unloaded and the editor view unloaded.
        /// </summary>
        private void ExitEditor()
        {
            var menuviewcontroller = FindObjectOfType<OneLineMenuViewController>();
            if (menuviewcontroller == null)
            {
                Debug.Log("no view controller instance found");
                return;
            }
            menuviewcontroller.CreateView<OneLineMenuView>();
            ClearEditor();
            GameModeController.Unload(this);
            ViewController.UnloadView(EditorView);
        }

        /// <summary>
        /// Collects the distinct splines and lines that tracked points reference. It converts them,
        /// together with the template and line settings, into OneLineLevelData that the load
        /// handler can read back.
        /// </summary>
        public OneLineLevelData LevelToLevelData()
        {
            // fetch unique splines and lines
            HashSet<OneLineCubicBezierSpline> splines = new HashSet<OneLineCubicBezierSpline>();
            HashSet<OneLineLinearCurve> lines = new HashSet<OneLineLinearCurve>();
            foreach (OneLineEditorControlPoint cp in ControlPoints)
            {
                // every curve of the point, as one point can end several lines
                foreach (OneLineEditorControlPointReference cpr in cp.ControlPointReferences)
                {
                    var spline = cpr.Curve.GetComponent<OneLineCubicBezierSpline>();
                    if (spline != null)
                    {
                        splines.Add(spline);
                    }
                    var line = cpr.Curve.GetComponent<OneLineLinearCurve>();
                    if (line != null)
                    {
                        lines.Add(line);
                    }
                }
            }

            // create level data
            OneLineLevelData level = new OneLineLevelData();

            // convert curves to raw data
            List<OneLineCubicBezierSpline> splinelist = splines.ToList();
            foreach (OneLineCubicBezierSpline spline in splines)
            {
                OneLineSplineData splinedata = new OneLineSplineData();

                // fetch chained splines
                splinedata.SplineNext = splinedata.SplinePrevious = -1;
                if (spline.Next != null)
                {
                    // IndexOf returns -1 when the neighbour is not among the collected splines,
                    // the same value that means no neighbour.
                    splinedata.SplineNext = splinelist.IndexOf(CastCurve<OneLineCubicBezierSpline>(spline.Next));
                }
                if (spline.Previous != null)
                {
                    splinedata.SplinePrevious = splinelist.IndexOf(CastCurve<OneLineCubicBezierSpline>(spline.Previous));
                }

                // convert spline control data to level data
                foreach (OneLineCubicBezierSplineControlPoint cp in spline.ControlPoints)
                {
                    // The three lists stay parallel, one entry per spline control point, as the
                    // load handler reads them.
                    splinedata.Anchors.Add(cp.Anchor);
                    splinedata.HandlesLeft.Add(cp.HandleLeft);
                    splinedata.HandlesRight.Add(cp.HandleRight);
                }
                level.Splines.Add(splinedata);
            }

            // convert curves to raw data
            foreach (OneLineLinearCurve line in lines)
            {
                // convert line control data to level data
                level.Lines.Add(new OneLineLineData { P0 = line.P0, P1 = line.P1 });
            }

            // convert editor information to raw data
            level.LevelEditorData = new OneLineLevelEditorData
            {
                TemplateName = EditorTemplateRenderer != null ? EditorTemplateRenderer.TemplateRenderer.sprite.name : string.Empty,
                TemplateAlpha = EditorTemplateRenderer != null ? EditorTemplateRenderer.TemplateRenderer.color.a : 1f,
                TemplateScale = EditorTemplateRenderer != null ? EditorTemplateRenderer.transform.localScale.x : 1f,
                LineAlpha = LineRenderingAlpha,
                LineWidth = LineRenderingWidth,
            };

            // Without a template the name is empty, and template alpha and scale default to 1.
            return level;
        }

        /// <summary>
        /// cast specified oneline curve towards a derived class instance
        /// </summary>
        /// <typeparam name="T">desired class to cast towards</typeparam>
        /// <param name="curve">instance to perform cast operation on</param>
        /// <returns>valid instance upon success, null upon failure</returns>
        private T CastCurve<T>(OneLineCurve curve) where T : OneLineCurve
        {
            // Looks up T on the curve's own GameObject. A failed cast is logged with that object
            // and null is returned.
            T cast = curve.gameObject.GetComponent<T>();
            if (cast == null)
            {
                Debug.Log(string.Format("can't cast curve to type ({0})", typeof(T).ToString()), curve.gameObject);
            }
            return cast;
        }
    }
}
