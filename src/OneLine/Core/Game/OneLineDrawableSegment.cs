using OneLine.Core.Curve;
using UnityEngine;

namespace OneLine.Core.Game
{
	/// <summary>
	/// Lets the player draw the curve it sits on. While the pointer is held it begins at either
	/// end of the curve (a continued segment only at an end it shares with Previous) once the
	/// pointer has moved onto the curve, then follows the pointer along it: complete when the far
	/// end is reached, ended when the pointer is let go before that.
	/// </summary>
	public class OneLineDrawableSegment : MonoBehaviour
	{
		public delegate void OneLineDrawableSegmentEvent(OneLineDrawableSegment segment);

		public OneLineDrawableSegmentEvent OnDrawBegin;
		public OneLineDrawableSegmentEvent OnDrawComplete;
		public OneLineDrawableSegmentEvent OnDrawEnd;

		/// <summary>
		/// how far (world units) the pointer may be from the curve
		/// </summary>
		const float INPUT_RANGE = 0.3f;

		/// <summary>
		/// a stroke begins once the pointer is on the curve within this part of it from an end
		/// </summary>
		const float BEGIN_WINDOW = 0.3f;

		/// <summary>
		/// ends closer than this touch, as the shape controller finds neighbours
		/// </summary>
		const float JOINT_RANGE = 0.1f;

		/// <summary>
		/// drawn part at which the curve counts as complete (closest points are sampled in 0.01 steps)
		/// </summary>
		const float COMPLETE = 0.98f;

		const float RENDER_STEP = 0.02f;

		/// <summary>
		/// the segment being drawn, so one stroke draws one segment at a time
		/// </summary>
		static OneLineDrawableSegment s_Drawing;

		public OneLineCurve Curve { get; private set; }

		/// <summary>
		/// 1: drawn from the start (t = 0), -1: drawn from the end (t = 1)
		/// </summary>
		public int InputDirection { get; private set; }

		/// <summary>
		/// the completed curve this segment continues from; null for a new stroke
		/// </summary>
		public OneLineCurve Previous { get; private set; }

		public OneLineCurveRenderer CurveRenderer { get; private set; }

		bool Drawing { get; set; }

		/// <summary>
		/// drawn part of the curve, 0..1 from the end the stroke began at
		/// </summary>
		float Progress { get; set; }

		void Awake()
		{
			Curve = GetComponent<OneLineCurve>();

			foreach (OneLineDrawableSegment other in GetComponents<OneLineDrawableSegment>())
			{
				if (other != this)
				{
					Curve.OnDuplicateDrawerComponentAdded?.Invoke(Curve, other, this);
				}
			}
		}

		public void SetContinued(OneLineCurve previous, int direction)
		{
			Previous = previous;
		}

		void Update()
		{
			Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
			pointer.z = 0.0f;

			if (!Drawing)
			{
				TryBegin(pointer);
				return;
			}

			if (!Input.GetMouseButton(0))
			{
				StopDrawing();
				OnDrawEnd?.Invoke(this);
				return;
			}

			Follow(pointer);
		}

		void TryBegin(Vector3 pointer)
		{
			if (!Input.GetMouseButton(0) || (s_Drawing != null && s_Drawing != this))
			{
				return;
			}

			if (!Curve.GetClosestPoint(pointer, INPUT_RANGE, out float t))
			{
				return;
			}

			int direction = 0;
			if (t > 0.0f && t <= BEGIN_WINDOW && CanStartAt(0.0f))
			{
				direction = 1;
			}
			else if (t < 1.0f && t >= 1.0f - BEGIN_WINDOW && CanStartAt(1.0f))
			{
				direction = -1;
			}

			if (direction == 0)
			{
				return;
			}

			InputDirection = direction;
			Progress = 0.0f;
			Drawing = true;
			s_Drawing = this;

			CurveRenderer = OneLineCurveRenderer.Create(Color.white, 0.15f);
			CurveRenderer.transform.SetParent(transform);
			CurveRenderer.AddPoint(EvaluateDrawn(0.0f));

			OnDrawBegin?.Invoke(this);

			Follow(pointer);
		}

		bool CanStartAt(float t)
		{
			if (Previous == null)
			{
				return true;
			}

			Vector3 end = Curve.Evaluate(t);
			return Vector3.Distance(end, Previous.Evaluate(0.0f)) <= JOINT_RANGE
				|| Vector3.Distance(end, Previous.Evaluate(1.0f)) <= JOINT_RANGE;
		}

		void Follow(Vector3 pointer)
		{
			// Off the curve the drawing waits for the pointer to come back.
			if (!Curve.GetClosestPoint(pointer, INPUT_RANGE, out float t))
			{
				return;
			}

			float drawn = InputDirection == 1 ? t : 1.0f - t;
			if (drawn <= Progress)
			{
				return;
			}

			for (float p = Progress + RENDER_STEP; p < drawn; p += RENDER_STEP)
			{
				CurveRenderer.AddPoint(EvaluateDrawn(p));
			}
			Progress = drawn;

			if (Progress < COMPLETE)
			{
				CurveRenderer.AddPoint(EvaluateDrawn(Progress));
				return;
			}

			CurveRenderer.AddPoint(EvaluateDrawn(1.0f));
			StopDrawing();
			OnDrawComplete?.Invoke(this);
		}

		Vector3 EvaluateDrawn(float drawn)
		{
			return Curve.Evaluate(InputDirection == 1 ? drawn : 1.0f - drawn);
		}

		void StopDrawing()
		{
			Drawing = false;
			if (s_Drawing == this)
			{
				s_Drawing = null;
			}
		}

		void OnDestroy()
		{
			StopDrawing();
		}
	}
}
