/*
 * Runs a one-stroke drawing puzzle over a fixed set of curves. Create links curves whose endpoints
 * lie within 0.1 units as neighbours, gives every curve a drawable segment and builds a faint
 * preview of the shape. Drawing is driven by events from those segments. Beginning one discards
 * every other candidate; completing one marks its curve done, records a history frame and offers
 * new segments on the incomplete neighbours at its far end; ending a stroke early rolls back to
 * the newest frame, or does a full reset. Potentials, CurveHistory and the current segment, curve
 * and direction are shared by these handlers and by Undo, ResetFrom and Reset, and each segment's
 * three handlers are unsubscribed before it is destroyed.
 */
using System.Collections.Generic;
using System.Linq;
using OneLine.Core.Curve;
using OneLine.Utils;
using UnityEngine;

namespace OneLine.Core.Game
{
	/// <summary>
	/// Meant to be built through Create, which sets Curves, Potentials and CurveHistory; every
	/// handler below reads them.
	/// </summary>
	public class OneLineDrawableShapeController : MonoBehaviour
	{
		public delegate void OneLineDrawableShapeControllerEvent(OneLineDrawableShapeController controller);

		
		/// <summary>
		/// shape complete event
		/// </summary>
		public OneLineDrawableShapeControllerEvent OnShapeComplete { get; set; }


		/// <summary>
		/// shape failed event
		/// </summary>
		public OneLineDrawableShapeControllerEvent OnShapeFailed { get; set; }

		/// <summary>
		/// the curves that need to be drawn to complete a shape
		/// </summary>
		public OneLineCurve[] Curves { get; private set; }


		/// <summary>
		/// current line being drawn
		/// </summary>
		OneLineCurve CurrentCurve { get; set; }


		/// <summary>
		/// the current segment that is being drawn
		/// </summary>
		OneLineDrawableSegment CurrentSegment { get; set; }


		/// <summary>
		/// the previous curve drawn in the sequence
		/// </summary>
		OneLineCurve PreviousCurve { get; set; }


		/// <summary>
		/// all potential curves that can form a valid shape
		/// </summary>
		List<OneLineCurve> Potentials { get; set; }


		/// <summary>
		/// history curves
		/// </summary>
		List<OneLineDrawableShapeControllerHistoryFrame> CurveHistory { get; set; }

		/// <summary>
		/// the drawing direction
		/// 
		/// -1: backwards
		/// 0: none
		/// 1: forwards
		/// </summary>
		int Direction { get; set; }

		/// <summary>
		/// creates a OneLineDrawableShapeController that control the drawing of the the shape consisting of the provided curves
		/// </summary>
		/// <param name="curves"></param>
		/// <returns></returns>
		public static OneLineDrawableShapeController Create(OneLineCurve[] curves)
		{
			// The controller gets its own GameObject at the origin, and each curve is reparented
			// under it below.
			OneLineDrawableShapeController obj = GameObjectUtils.Create(
												nameof(OneLineDrawableShapeController),
												Vector3.zero).AddComponent<OneLineDrawableShapeController>();

			obj.Curves = curves;

			obj.Potentials = new List<OneLineCurve>();
			obj.CurveHistory = new List<OneLineDrawableShapeControllerHistoryFrame>();
			foreach (OneLineCurve curve in obj.Curves)
			{
				curve.transform.SetParent(obj.transform);

				// Potentials grows by one per curve, so the suffix is the curve's index in Curves:
				// the third curve gets "_2". CreateHistoryFrame and ResetFrom tell curves apart by
				// name.
				curve.name += "_" + obj.Potentials.Count;

				/// find potential neighbours...
				foreach (OneLineCurve oneLineCurve in obj.Curves)
				{
					if (oneLineCurve == curve)
					{
						continue;
					}

					/// if the endpoints are within 0.1f of each other, they are neighbours
					if (Vector3.Distance(curve.Evaluate(0.0f), oneLineCurve.Evaluate(0.0f)) <= 0.1f)
					{
						// End 0 is t = 0 and end 1 is t = 1, and both of the other curve's ends
						// are tested against each end of this curve. If both ends of the other
						// curve lie near the same end of this one, AddNeighbour is called twice
						// for that side.
						curve.AddNeighbour(0, oneLineCurve);
					}

					if (Vector3.Distance(curve.Evaluate(0.0f), oneLineCurve.Evaluate(1.0f)) <= 0.1f)
					{
						curve.AddNeighbour(0, oneLineCurve);
					}

					if (Vector3.Distance(curve.Evaluate(1.0f), oneLineCurve.Evaluate(0.0f)) <= 0.1f)
					{
						curve.AddNeighbour(1, oneLineCurve);
					}

					if (Vector3.Distance(curve.Evaluate(1.0f), oneLineCurve.Evaluate(1.0f)) <= 0.1f)
					{
						curve.AddNeighbour(1, oneLineCurve);
					}
				}
				
				// When the curve raises this event with an old and a new segment, the handler
				// unhooks and destroys the old one.
				curve.OnDuplicateDrawerComponentAdded += obj.OnDuplicateDrawerComponentAdded;
				
				// Every curve starts with an unconnected segment, so the first stroke may begin on
				// any curve; the first Begin then strips the others.
				OneLineDrawableSegment drawer = curve.AddDrawableSegment("init");
				
				drawer.OnDrawBegin += obj.OnDrawableSegmentBegin;
				drawer.OnDrawComplete += obj.OnDrawableSegmentComplete;
				drawer.OnDrawEnd += obj.OnDrawableSegmentEnd;

				obj.Potentials.Add(curve);
				curve.DEBUG_COLOR = new Color(1.0f, 1.0f, 1.0f, 0.5f);
			}

			obj.CreatePreview();

			return obj;
		}

		void OnDuplicateDrawerComponentAdded(OneLineCurve curve, OneLineDrawableSegment drawerOld, OneLineDrawableSegment drawerNew)
		{
			/// remove the events of the previous "drawer", which is the one that is being removed...
			drawerOld.OnDrawBegin -= this.OnDrawableSegmentBegin;
			drawerOld.OnDrawEnd -= this.OnDrawableSegmentEnd;
			drawerOld.OnDrawComplete -= this.OnDrawableSegmentComplete;

			Destroy(drawerOld);

			Debug.Log($"{curve.name}.OnDuplicateDrawerComponentAdded()", curve.gameObject);
			// Debug.Break pauses play mode in the editor so the duplicate can be inspected.
			Debug.Break();
		}

		[ContextMenu("DEBUG_CreatePreview")]
		void CreatePreview()
		{
			Color color = new Color(1.0f, 1.0f, 1.0f, 0.3f);

			// The type check is exact, so subclasses of these curve types are not previewed.
			var cubics = Curves.Where(x => x.GetType() == typeof(OneLineCubicBezierSpline));
			var linears = Curves.Where(x => x.GetType() == typeof(OneLineLinearCurve));

			Transform trans = GameObjectUtils.Create(
													"preview",
													transform.position,
													transform).transform;

			// A spline with a Next is drawn in one line with its Next, sampling each at t steps of
			// 0.02 (about 51 points each). A spline with only a Previous gets no renderer here and
			// shows up only as another spline's Next. Each AddPoint resends every stored point, so
			// the cost grows with the square of the sample count.
			foreach (OneLineCubicBezierSpline curve in cubics.Where(x => x.Next != null))
			{
				OneLinePreviewCurveRenderer renderer = OneLinePreviewCurveRenderer.Create(color, 0.15f);
				renderer.transform.SetParent(transform);
				renderer.name = "OneLineCurveRenderer (preview)";

				// The final parent is the preview root, so all preview lines sit under one child
				// of the controller.
				renderer.transform.SetParent(trans);

				for (float t = 0.0f; t <= 1.0f; t += 0.02f)
				{
					renderer.AddPoint(curve.Evaluate(t));
				}

				for (float t = 0.0f; t <= 1.0f; t += 0.02f)
				{
					renderer.AddPoint(curve.Next.Evaluate(t));
				}
			}

			foreach (OneLineCubicBezierSpline curve in cubics.Where(x => x.Next == null && x.Previous == null))
			{
				OneLinePreviewCurveRenderer renderer = OneLinePreviewCurveRenderer.Create(color, 0.15f);
				renderer.transform.SetParent(transform);
				renderer.name = "OneLineCurveRenderer (preview)";

				renderer.transform.SetParent(trans);

				// Strict < here, unlike the loop above, so t = 1 itself is never sampled.
				for (float t = 0.0f; t < 1.0f; t += 0.02f)
				{
					renderer.AddPoint(curve.Evaluate(t));
				}
			}

			foreach (OneLineLinearCurve curve in linears)
			{
				// Straight curves need only their two endpoints and use half the spline width,
				// matching the width OnDrawableSegmentBegin gives a drawn linear segment.
				OneLinePreviewCurveRenderer renderer = OneLinePreviewCurveRenderer.Create(color, 0.075f);
				renderer.transform.SetParent(transform);
				renderer.name = "OneLineCurveRenderer (preview)";

				renderer.transform.SetParent(trans);
				renderer.AddPoint(curve.Evaluate(0.0f));
				renderer.AddPoint(curve.Evaluate(1.0f));
			}
		}

		void OnDrawableSegmentBegin(OneLineDrawableSegment segment)
		{
			// Complete and CreateHistoryFrame read Direction from here, and End reads
			// CurrentSegment.
			CurrentSegment = segment;
			CurrentCurve = CurrentSegment.Curve;
			Direction = segment.InputDirection;

			if (segment.Curve.GetType() == typeof(OneLineLinearCurve))
			{
				segment.CurveRenderer.SetWidth(0.075f);
			}

			// Iterates over a copy because Potentials is changed inside the loop; removing items
			// during a foreach over the same list would throw.
			var potentials = new List<OneLineCurve>(Potentials);
			foreach (OneLineCurve curve in potentials)
			{
				if (curve == segment.Curve)
				{
					continue;
				}

				// Once a stroke starts, every other candidate is dropped and its drawer destroyed,
				// leaving the started curve as the only target.
				Potentials.Remove(curve);
				OneLineDrawableSegment drawer = curve.GetComponent<OneLineDrawableSegment>();

				if (drawer != null && drawer != segment)
				{
					drawer.OnDrawBegin -= this.OnDrawableSegmentBegin;
					drawer.OnDrawComplete -= this.OnDrawableSegmentComplete;
					drawer.OnDrawEnd -= this.OnDrawableSegmentEnd;

					Destroy(drawer);
				}
			}
			
			// An unconnected segment keeps its Begin handler; a continued one drops it here, and
			// ResetFrom subscribes it again when drawing restarts from it.
			if (segment.Previous == null)
			{
				return;
			}

			segment.OnDrawBegin -= this.OnDrawableSegmentBegin;
		}

		void OnDrawableSegmentEnd(OneLineDrawableSegment segment)
		{
			// isFirst stays true only while no curve is complete, meaning the stroke ended on the
			// first curve, so there is nothing to keep and everything restarts.
			bool isFirst = true;
			foreach (OneLineCurve curve in Curves)
			{
				if (curve.Complete)
				{
					isFirst = false;
					break;
				}
			}

			if (isFirst)
			{
				Reset();
				return;
			}

			if (CurrentSegment == null)
			{
				Debug.LogError("no segment currently active");
				return;
			}
			// Otherwise rolls back to the newest history frame. This uses CurrentSegment, set by
			// the last Begin, rather than the segment argument.
			ResetFrom(CurrentSegment);
		}

		void OnDrawableSegmentComplete(OneLineDrawableSegment segment)
		{
			Debug.Log($"<color=green>OnDrawableSegmentComplete({segment.name})</color>", segment.gameObject);

			segment.Curve.Complete = true;
			// CurrentCurve was set at Begin from this segment's curve, so PreviousCurve becomes
			// the curve just finished. CreateHistoryFrame reads it on the next line, so this order
			// is needed.
			PreviousCurve = CurrentCurve;

			CreateHistoryFrame(segment);
			// Direction 1 continues from the t = 1 end; 0 and -1 both continue from t = 0. Where
			// is lazy, so Count() and the loop below each evaluate it again.
			IEnumerable<OneLineCurve> neighbours = Direction == 1 ? segment.Curve.NeighboursEnd : segment.Curve.NeighboursStart;

			neighbours = neighbours.Where(x => !x.Complete);

			// With no incomplete neighbour the stroke cannot go on. It counts as success only if
			// every curve is complete; reaching a dead end with a curve still undrawn raises
			// OnShapeFailed.
			if (neighbours.Count() <= 0)
			{
				if (ShapeSuccessfullyComplete())
				{
					BroadcastOneLineDrawableShapeControllerEvent(OnShapeComplete);
				}
				else
				{
					BroadcastOneLineDrawableShapeControllerEvent(OnShapeFailed);
				}

				RemoveAllDrawerComponents();
				return;
			}

			// Each incomplete neighbour gets a segment continued from this curve in the same
			// direction, and these become the only candidates. For example, after A is finished
			// forwards with B and C at its t = 1 end, B and C get segments continued from A.
			Potentials = new List<OneLineCurve>();
			foreach (OneLineCurve curve in neighbours)
			{
				if (curve.Complete)
				{
					continue;
				}

				Potentials.Add(curve);
				OneLineDrawableSegment newSegment = curve.AddDrawableSegment("previous segment complete");

				newSegment.SetContinued(segment.Curve, Direction);

				newSegment.OnDrawBegin += this.OnDrawableSegmentBegin;
				newSegment.OnDrawEnd += this.OnDrawableSegmentEnd;
				newSegment.OnDrawComplete += this.OnDrawableSegmentComplete;
			}

			segment.OnDrawComplete -= this.OnDrawableSegmentComplete;
			segment.OnDrawEnd -= this.OnDrawableSegmentEnd;
			segment.OnDrawBegin -= this.OnDrawableSegmentBegin;

			// The finished segment is unhooked and destroyed so the completed curve cannot be
			// drawn again.
			Destroy(segment);
		}

		void CreateHistoryFrame(OneLineDrawableSegment segment)
		{
			/// check if the curve to add to history already exists
			/// this is an edgecase scenario that occurs for shapes that contain down tos and have the tendency to backflip on themself
			foreach (OneLineDrawableShapeControllerHistoryFrame frame in CurveHistory)
			{
				// Compares by name, which Create suffixed with each curve's index. A curve already
				// in history adds no second frame.
				if (frame.Curve.name == segment.Curve.name)
				{
					return;	/// if so, just return from the method, this iteration doesn't exists and isn't neccecary
				}
			}

			CurveHistory.Add(new OneLineDrawableShapeControllerHistoryFrame
			{
				Curve = segment.Curve,
				Direction = Direction,
				Potentials = new List<OneLineCurve>()
			});

			// PreviousCurve must already be set. The frame stores the incomplete neighbours at the
			// end the stroke left through, the same set Complete offers, and Undo and ResetFrom
			// rebuild candidates from it.
			var potentials = Direction == 1 ? PreviousCurve.NeighboursEnd : PreviousCurve.NeighboursStart;
			foreach (OneLineCurve potential in potentials)
			{
				if (potential.Complete)
				{
					continue;
				}

				/// add the potential curves from the PREVIOUS frame...
				CurveHistory[CurveHistory.Count - 1].Potentials.Add(potential);
			}
		}

		public void Undo()
		{
			Debug.Log("Undo");

			if (CurveHistory.Count <= 0)
			{
				Debug.Log("can't undo, no history available");
				return;
			}

			/// if the stack is only one, we're back at the start, so just reset entirely
			if (CurveHistory.Count - 1 <= 0)
			{
				// With one frame, the only completed curve is the first, so undoing it equals a
				// full reset.
				Reset();
				return;
			}

			/// deactivate the last curve...
			OneLineDrawableShapeControllerHistoryFrame frame = CurveHistory[CurveHistory.Count - 1];
			// Pops the newest frame: its curve becomes drawable again and its drawn renderer is
			// hidden, not destroyed.
			frame.Curve.Complete = false;
			Debug.Log($"<color=yellow>undo {frame.Curve.name}</color>", frame.Curve.gameObject);

			OneLineCurveRenderer rend = frame.Curve.gameObject.GetComponentInChildren<OneLineCurveRenderer>();
			if (rend != null)
			{
				rend.gameObject.SetActive(false);
			}

			/// remove the last history frame...
			CurveHistory.RemoveAt(CurveHistory.Count - 1);

			// Every drawer on the curves is removed before the candidates are rebuilt, so none
			// from the undone step stays active.
			foreach (OneLineCurve curve in Curves)
			{
				OneLineDrawableSegment drawer = curve.GetComponent<OneLineDrawableSegment>();
				if (drawer == null)
				{
					continue;
				}

				drawer.OnDrawBegin -= this.OnDrawableSegmentBegin;
				drawer.OnDrawComplete -= this.OnDrawableSegmentComplete;
				drawer.OnDrawEnd -= this.OnDrawableSegmentEnd;

				Destroy(drawer);
			}

			// The undone curve gets a segment without SetContinued, while the candidates below
			// continue from the frame's curve.
			CurrentSegment = frame.Curve.AddDrawableSegment("undo source");
			if (CurrentSegment != null)
			{
				CurrentSegment.OnDrawBegin += this.OnDrawableSegmentBegin;
				CurrentSegment.OnDrawComplete += this.OnDrawableSegmentComplete;
				CurrentSegment.OnDrawEnd += this.OnDrawableSegmentEnd;
			}


			// The new top frame holds the candidates offered after its curve was finished. With
			// history A, B, undoing B leaves frame A, whose far-end neighbours, B included, become
			// Potentials again.
			OneLineDrawableShapeControllerHistoryFrame currentHistoryFrame = CurveHistory[CurveHistory.Count - 1];

			Potentials = new List<OneLineCurve>();
			foreach (OneLineCurve curve in currentHistoryFrame.Potentials)
			{
				Potentials.Add(curve);

				/// if this curve is either complete or equal to the CurrentSegment.Curve
				/// skip instantiating the drawer again...
				if (curve.Complete || curve == CurrentSegment.Curve)
				{
					continue;
				}

				OneLineDrawableSegment newSegment = curve.AddDrawableSegment("undo potential");

				if (newSegment != null)
				{
					newSegment.SetContinued(currentHistoryFrame.Curve, currentHistoryFrame.Direction);

					newSegment.OnDrawBegin += this.OnDrawableSegmentBegin;
					newSegment.OnDrawEnd += this.OnDrawableSegmentEnd;
					newSegment.OnDrawComplete += this.OnDrawableSegmentComplete;
				}
			}
		}



		void OnDrawGizmos()
		{
			// Potentials is null until Create has run.
			if (Potentials == null)
			{
				return;
			}

			Gizmos.color = Color.magenta;
			foreach (OneLineCurve curve in Potentials)
			{
				// Marks both ends of each candidate with a magenta circle of radius 0.3.
				GizmoUtils.DrawCircle2D(curve.Evaluate(0.0f), 0.3f);
				GizmoUtils.DrawCircle2D(curve.Evaluate(1.0f), 0.3f);
			}
		}

		public void ResetFrom(OneLineDrawableSegment start)
		{
			Debug.Log($"ResetFrom({start.name})", start.gameObject);
			// Removes the drawn line under CurrentCurve, the curve whose stroke was abandoned; the
			// log in the else branch names start.Curve instead.
			OneLineCurveRenderer renderer = CurrentCurve.GetComponentInChildren<OneLineCurveRenderer>();
			
			if (renderer != null)
			{
				Destroy(renderer.gameObject);
			}
			else
			{
				Debug.Log($"<color=red>{start.Curve.name} doesn't have a curve renderer", start.Curve.gameObject);
			}

			// Started here, the segment is the place to redraw from. The lines open before it get
			// new drawers that continue from the last completed curve.
			start.OnDrawBegin += this.OnDrawableSegmentBegin;

			// FindObjectsOfType returns every active OneLineDrawableSegment in the scene, not only
			// those on Curves, and all except start are destroyed.
			var drawers = FindObjectsOfType<OneLineDrawableSegment>();
			foreach (OneLineDrawableSegment drawer in drawers)
			{
				if (drawer == start)
				{
					continue;
				}

				drawer.OnDrawBegin -= this.OnDrawableSegmentBegin;
				drawer.OnDrawComplete -= this.OnDrawableSegmentComplete;
				drawer.OnDrawEnd -= this.OnDrawableSegmentEnd;

				Destroy(drawer);
			}

			// Reset also removes start's drawer, so without history nothing of start survives.
			if (CurveHistory.Count <= 0)
			{
				/// no history exists, completely restart...
				Reset();
				return;
			}

			Potentials.Clear();

			// Candidates come from the newest frame, as in Undo. A curve whose name matches start
			// is skipped, and each new segment continues from that frame's curve and direction.
			var current = CurveHistory[CurveHistory.Count - 1].Potentials;
			foreach (OneLineCurve curve in current)
			{
				Potentials.Add(curve);

				if (curve.Complete || curve.name == start.name)
				{
					continue;
				}

				OneLineDrawableSegment newSegment = curve.AddDrawableSegment($"reset from {start.name}");

				newSegment.SetContinued(CurveHistory[CurveHistory.Count - 1].Curve, CurveHistory[CurveHistory.Count - 1].Direction);

				newSegment.OnDrawBegin += this.OnDrawableSegmentBegin;
				newSegment.OnDrawEnd += this.OnDrawableSegmentEnd;
				newSegment.OnDrawComplete += this.OnDrawableSegmentComplete;
			}
		}

		public void Reset()
		{
			Debug.Log("reset all curves");

			// Full restart: history is cleared, and every curve is marked incomplete and given a
			// fresh unconnected segment, as in Create.
			RemoveAllDrawerComponents();
			Potentials = new List<OneLineCurve>();
			CurveHistory.Clear();

			foreach (OneLineCurve curve in Curves)
			{
				curve.Complete = false;

				OneLineDrawableSegment newSegment = curve.AddDrawableSegment("reset all");

				newSegment.OnDrawBegin += this.OnDrawableSegmentBegin;
				newSegment.OnDrawComplete += this.OnDrawableSegmentComplete;
				newSegment.OnDrawEnd += this.OnDrawableSegmentEnd;

				Potentials.Add(curve);
			}

			// Only OneLineCurveRenderer objects are destroyed. The preview lines use
			// OneLinePreviewCurveRenderer, which is a different type, so they remain.
			OneLineCurveRenderer[] renderers = FindObjectsOfType<OneLineCurveRenderer>();
			foreach (OneLineCurveRenderer renderer in renderers)
			{
				Destroy(renderer.gameObject);
			}
		}

		void RemoveAllDrawerComponents()
		{
			foreach (OneLineCurve curve in Curves)
			{
				// GetComponent returns one drawer per curve, so a second drawer on the same object
				// would be left in place.
				OneLineDrawableSegment drawer = curve.gameObject.GetComponent<OneLineDrawableSegment>();
				if (drawer != null)
				{
					drawer.OnDrawBegin -= this.OnDrawableSegmentBegin;
					drawer.OnDrawComplete -= this.OnDrawableSegmentComplete;
					drawer.OnDrawEnd -= this.OnDrawableSegmentEnd;

					Destroy(drawer);
				}
			}
		}

		bool ShapeSuccessfullyComplete()
		{
			// True only when every curve is complete; an empty Curves array counts as complete.
			foreach (OneLineCurve curve in Curves)
			{
				if (!curve.Complete)
				{
					return false;
				}
			}

			return true;
		}

		void OnDisable()
		{}

		void BroadcastOneLineDrawableShapeControllerEvent(OneLineDrawableShapeControllerEvent evnt)
		{
			/// remove the drawable segments if this is a complete event, this prevents players from modifying shape...
			if (evnt == this.OnShapeComplete)
			{
				// On completion the drawers are only unhooked so the finished shape cannot change;
				// the caller destroys them afterwards. Delegate equality compares invocation
				// lists, so a failed event with the same handlers, or with both events null, also
				// takes this branch.
				foreach (OneLineCurve curve in Curves)
				{
					OneLineDrawableSegment drawer = curve.gameObject.GetComponent<OneLineDrawableSegment>();
					if (drawer != null)
					{
						drawer.OnDrawBegin -= this.OnDrawableSegmentBegin;
						drawer.OnDrawComplete -= this.OnDrawableSegmentComplete;
						drawer.OnDrawEnd -= this.OnDrawableSegmentEnd;
					}
				}
			}

			// Nothing is raised when no handler is assigned.
			evnt?.Invoke(this);
		}
	}
}
