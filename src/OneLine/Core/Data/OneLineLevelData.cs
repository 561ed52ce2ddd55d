/*
 * Serializable shapes that JsonUtility fills from a level's JSON text: cubic Bezier splines given
 * as anchors with left and right handles plus links to neighbouring splines, straight line
 * segments, and editor display settings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OneLine.Core.Data
{
	[Serializable]
	public class OneLineLevelData
	{
		public OneLineLevelEditorData LevelEditorData;

		public List<OneLineSplineData> Splines = new List<OneLineSplineData>();

		public List<OneLineLineData> Lines = new List<OneLineLineData>();
	}

	[Serializable]
	public class OneLineSplineData
	{
		/// <summary>
		/// Index into the level's Splines list; GenerateLevel treats a negative value as no
		/// neighbour.
		/// </summary>
		public int SplinePrevious;

		public int SplineNext;

		/// <summary>
		/// HandlesLeft and HandlesRight are read at the same index as each anchor, so they need at
		/// least as many entries as Anchors.
		/// </summary>
		public List<Vector3> Anchors = new List<Vector3>();

		public List<Vector3> HandlesLeft = new List<Vector3>();

		public List<Vector3> HandlesRight = new List<Vector3>();
	}

	[Serializable]
	public class OneLineLineData
	{
		public Vector3 P0;

		public Vector3 P1;
	}

	[Serializable]
	public class OneLineLevelEditorData
	{
		public float TemplateScale;

		public float TemplateAlpha;

		public string TemplateName;

		public float LineWidth;

		public float LineAlpha;
	}
}
