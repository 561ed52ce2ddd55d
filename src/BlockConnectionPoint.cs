/*
 * Ties a joint to the tile it must touch and its paired joint.
 */
using UnityEngine;

public class BlockConnectionPoint : MonoBehaviour
{
	public GameObject Target;
	public BlockConnectionPoint Symmetrical;
}
