/*
 * Abstract MonoBehaviour base that spline control point components derive from.
 */
using UnityEngine;

namespace OneLine.Core.Curve
{
    public abstract class OneLineControlPoint : MonoBehaviour
    {
        protected OneLineControlPoint() { }
    }
}
