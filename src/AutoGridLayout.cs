using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode, AddComponentMenu("Layout/Auto Grid Layout Group", 152)]
public class AutoGridLayout : GridLayoutGroup 
{
	[SerializeField]
	bool m_IsColumn;

	[SerializeField]
	public int m_Column = 1;

	[SerializeField]
	public int m_Row = 1;

	/// <summary>
	/// Column mode fixes the column count, row mode the row count; the other comes from the child
	/// count. For example, 10 children and 3 columns give 4 rows, and cell width is (width −
	/// 2·spacing.x − padding) / 3. With no children the other count is 1.
	/// </summary>
	public override void CalculateLayoutInputHorizontal() 
	{
		base.CalculateLayoutInputHorizontal();

		float columns = -1;
		float rows = -1;
		if (m_IsColumn) 
		{		
			columns = m_Column;
			// Non-positive counts are treated as 1.
			if(columns <= 0)
				columns = 1;
			rows = Mathf.Max(1, Mathf.CeilToInt(transform.childCount / columns));
		} 
		else 
		{
			rows = m_Row;
			if(rows <= 0)
				rows = 1;
			columns = Mathf.Max(1, Mathf.CeilToInt(transform.childCount / rows));
		}

		var newSizeHeight = rectTransform.rect.height - ((rows - 1) * spacing.y) - (padding.top + padding.bottom);
		var newSizeWidth = rectTransform.rect.width - ((columns - 1) * spacing.x) - (padding.right + padding.left);
		var newSize = new Vector2(newSizeWidth / columns, newSizeHeight / rows);
		cellSize = newSize;
	}
}
