/*
 * Abstract base for curves parameterised on 0..1, whose subclasses supply Evaluate,
 * GetClosestPoint and Remove. This class keeps links to a Previous and a Next curve, lists of the
 * curves touching its start and its end, a Complete flag, and a delegate for drawable-segment
 * events.
 */
using OneLine.Core.Game;
using System.Collections.Generic;
using UnityEngine;

namespace OneLine.Core.Curve
{
    public abstract class OneLineCurve : MonoBehaviour
    {
        public delegate void OneLineCurveEvent(OneLineCurve curve);
        public delegate void OneLineCurveEvent<T>(OneLineCurve curve, T input);
        public delegate void OneLineCurveEvent<T, U>(OneLineCurve curve, T inputA, U inputB);
        /// <summary>
        /// Public delegate field called with this curve and two drawable segments.
        /// </summary>
        public OneLineCurveEvent<OneLineDrawableSegment, OneLineDrawableSegment> OnDuplicateDrawerComponentAdded;

        private bool mComplete;
        public bool Complete { get { return mComplete; } set { mComplete = value; } }
        public OneLineCurve Previous;
        public OneLineCurve Next;

        public abstract Vector3 Evaluate(float t);
        public abstract bool GetClosestPoint(Vector3 point, float range, out float t);
        public abstract void Remove(int index);
        protected List<OneLineCurve> m_NeighboursStart = new List<OneLineCurve>();
        protected List<OneLineCurve> m_NeighboursEnd = new List<OneLineCurve>();

        public Color DEBUG_COLOR = Color.white;

        protected OneLineCurve() { }

        /// <summary>
        /// ToArray returns a copy, so callers cannot change the neighbour lists through these
        /// properties.
        /// </summary>
        public virtual OneLineCurve[] NeighboursStart { get { return m_NeighboursStart.ToArray(); } }
        public virtual OneLineCurve[] NeighboursEnd { get { return m_NeighboursEnd.ToArray(); } }
        /// <summary>
        /// t picks the end: 0 adds to the start list, 1 adds to the end list, and any other value
        /// is ignored; duplicates are not checked.
        /// </summary>
        public virtual void AddNeighbour(int t, OneLineCurve curve)
        {
            if (t == 0)
            {
                m_NeighboursStart.Add(curve);
            }
            if (t == 1)
            {
                m_NeighboursEnd.Add(curve);
            }
        }

        public OneLineDrawableSegment AddDrawableSegment(string debug)
        {
            // Each call adds another OneLineDrawableSegment component to this GameObject.
            return gameObject.AddComponent<OneLineDrawableSegment>();
        }

        private void BroadcastOneLineCurveEvent(OneLineCurveEvent evnt)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot lead to a null invocation.
            var tmpEvent = evnt;
            if (tmpEvent != null)
            {
                tmpEvent(this);
            }
        }

        private void BroadcastOneLineCurveEvent<T>(OneLineCurveEvent<T> evnt, T input)
        {
            var tmpEvent = evnt;
            if (tmpEvent != null)
            {
                tmpEvent(this, input);
            }
        }

        private void BroadcastOneLineCurveEvent<T, U>(OneLineCurveEvent<T, U> evnt, T inputA, U inputB)
        {
            var tmpEvent = evnt;
            if (tmpEvent != null)
            {
                tmpEvent(this, inputA, inputB);
            }
        }
    }
}
