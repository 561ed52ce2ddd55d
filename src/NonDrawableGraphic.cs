using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A Graphic with an empty mesh and no dirty marking: it can be a raycast target without drawing
/// anything.
/// </summary>
public class NonDrawableGraphic : Graphic {
	
	#region implemented abstract members of Graphic
	
	public override void SetMaterialDirty ()
	{
		return;
	}

	//Probably not necessary since the mesh doesn't even get rendered, but can't hurt
	public override void SetVerticesDirty ()
	{ 
		return;
	}
	
	//Probably not necessary since the mesh doesn't even get rendered, but can't hurt
	protected override void OnPopulateMesh (VertexHelper vh)
	{ 
		vh.Clear();
		return;
	}
	
	#endregion
}
