/*
 * Two static helpers: an in-place Fisher-Yates shuffle on any IList using Unity's Random, and a
 * check whether the mouse is over anything the EventSystem raycasters hit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public static class Utils
{
    public static void Shuffle<T>(this IList<T> list)
    {
        int n = list.Count;
        while (n > 1)
        {
            n--;
            // Random.Range with ints excludes n + 1, so k runs from 0 to n and the current element
            // can stay in place.
            int k = Random.Range(0, n + 1);
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }
    }

    public static bool IsPointerOverUiObject()
    {

        PointerEventData eventDataCurrentPosition = new PointerEventData(EventSystem.current) { position = new Vector2(Input.mousePosition.x, Input.mousePosition.y) };
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);
        return results.Count > 0;
    }
}
